using System;

/// <summary>
/// Define version.
/// </summary>
public class VersionConfig
{
	#region public members
	/// <summary>
	/// The version.
	/// </summary>
	public string version;
	/// <summary>
	/// The language.
	/// </summary>
	public string language;
	/// <summary>
	/// The os.
	/// </summary>
	public string os;
	/// <summary>
	/// The other.
	/// </summary>
	public OtherData[] other;
	#endregion

	#region private members
	private int _versionValue;
	#endregion

	#region Properties
	/// <summary>
	/// Dots are stripped and the digits parsed, so "1.2.3" becomes 123. Comparisons hold only when
	/// segment widths match, and int.Parse throws on non-digits. A result below 1 is parsed again
	/// on each read.
	/// </summary>
	public int versionValue {
		get {
			if(_versionValue < 1)
			{
				_versionValue = int.Parse(version.Replace(".", string.Empty));
			}
			return _versionValue;
		}
	}
	#endregion
}

/// <summary>
/// Other data.
/// </summary>
public class OtherData
{
	#region public members
	/// <summary>
	/// The key.
	/// </summary>
	public string key;
	/// <summary>
	/// The value.
	/// </summary>
	public string value;
	#endregion
}


/// <summary>
/// Version bundle config.
/// </summary>
public class VersionBundleConfig
{
	#region public members
	/// <summary>
	/// The version.
	/// </summary>
	public string version;
	/// <summary>
	/// The bundles.
	/// </summary>
	public VersionBundle[] bundles;
	#endregion

	#region private members
	private int _versionValue;
	#endregion

	#region Properties
	/// <summary>
	/// Same rule as VersionConfig.versionValue.
	/// </summary>
	public int versionValue {
		get {
			if(_versionValue < 1)
			{
				_versionValue = int.Parse(version.Replace(".", string.Empty));
			}
			return _versionValue;
		}
	}
	#endregion
}

/// <summary>
/// Version bundle.
/// </summary>
public class VersionBundle
{
	#region public members
	/// <summary>
	/// bundle 唯一性
	/// </summary>
	public string id;
	/// <summary>
	/// 下载源
	/// </summary>
	public string url;
	/// <summary>
	/// 由小到大
	/// </summary>
	public int level;
	/// <summary>
	/// Crc校验
	/// </summary>
	public uint crc;
	/// <summary>
	/// 文件大小
	/// </summary>
	public uint size;
	/// <summary>
	/// true 加密的资源
	/// </summary>
	public bool isEncrypted;
	#endregion
}
