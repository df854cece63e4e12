/// <summary>
/// Holds the splash's localized texts: the language, two load-error messages and tip strings.
/// </summary>
public class SplashLocalize
{
	#region public members
	public string language;
	public string loadingConfigError;
	public string loadingBundleError;
	public string[] tips;
	#endregion
}
