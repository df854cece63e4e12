using System;

/// <summary>
/// 平台: one value for each SDK helper, named for the helper that SDKFactory picks for it.
/// </summary>
public enum PlatformDataEnum
{
    thAndRelease = 0,       // THSDKHelper
    vnAndRelease = 1,       // VNSDKHelper
    dorleVexAndRelease = 2, // DorleVexSDKHelper
    drataZoAndRelease = 3,  // DrataZoSDKHelper
    ixdevikAndRelease = 4,  // IxdevikSDKHelper
    dorleVexIOSRelease = 5, // DorleVexIOSHelper
}

/// <summary>
/// 平台数据: the settings of one platform. host is the platform server ("user/login", "server/server_list" and
/// the LogHelp reports go under it); webUrl and versionUrl are the CDN folders of the update files and of
/// versionData.txt (VersionMgr adds "/And/..."), the ...R forms their reserve.
/// </summary>
[Serializable]
public class PlatformData
{
    public PlatformDataEnum id;
    public int platformId;
    public bool isDebug;
    public bool useSdk;
    public string host;
    public string webUrl;
    public string webUrlR;
    public string versionUrl;
    public string versionUrlR;
}

/// <summary>
/// Every platform, one entry each. The addresses are on this machine and come from the environment:
/// ALVANIA_HOST (a URL ending in '/', default "http://127.0.0.1:8080/") is host, and its "res" and "ver" folders
/// are webUrl and versionUrl; ALVANIA_HOST_RESERVE (default ALVANIA_HOST) gives webUrlR and versionUrlR the same way.
/// </summary>
public class PlatformDataAll
{
    public static PlatformData[] all = new PlatformData[]
    {
        Create(PlatformDataEnum.thAndRelease, 1),
        Create(PlatformDataEnum.vnAndRelease, 2),
        Create(PlatformDataEnum.dorleVexAndRelease, 3),
        Create(PlatformDataEnum.drataZoAndRelease, 4),
        Create(PlatformDataEnum.ixdevikAndRelease, 5),
        Create(PlatformDataEnum.dorleVexIOSRelease, 6),
    };

    private static PlatformData Create(PlatformDataEnum id, int platformId)
    {
        string host = Environment.GetEnvironmentVariable("ALVANIA_HOST");
        if (string.IsNullOrEmpty(host))
        {
            host = "http://127.0.0.1:8080/";
        }
        string reserve = Environment.GetEnvironmentVariable("ALVANIA_HOST_RESERVE");
        if (string.IsNullOrEmpty(reserve))
        {
            reserve = host;
        }

        PlatformData data = new PlatformData();
        data.id = id;
        data.platformId = platformId;
        data.isDebug = false;
        data.useSdk = true;
        data.host = host;
        data.webUrl = host + "res";
        data.versionUrl = host + "ver";
        data.webUrlR = reserve + "res";
        data.versionUrlR = reserve + "ver";
        return data;
    }
}
