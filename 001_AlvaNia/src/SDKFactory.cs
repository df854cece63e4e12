using UnityEngine;

/// <summary>
/// 按平台创建SDK: with no SDK in use (platformData.useSdk false, or not on an Android or iPhone player) the base
/// SDKParent, else the helper of the platform tag.
/// </summary>
public class SDKFactory
{
    public static SDKParent CreateSDKHelp(PlatformDataEnum tag, GameObject go)
    {
        bool device = Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer;
        if (!GameConfig.instance.useSdk || !device)
        {
            return go.AddComponent<SDKParent>();
        }
        switch (tag)
        {
            case PlatformDataEnum.thAndRelease:
                return go.AddComponent<THSDKHelper>();
            case PlatformDataEnum.vnAndRelease:
                return go.AddComponent<VNSDKHelper>();
            case PlatformDataEnum.dorleVexAndRelease:
                return go.AddComponent<DorleVexSDKHelper>();
            case PlatformDataEnum.drataZoAndRelease:
                return go.AddComponent<DrataZoSDKHelper>();
            case PlatformDataEnum.ixdevikAndRelease:
                return go.AddComponent<IxdevikSDKHelper>();
            case PlatformDataEnum.dorleVexIOSRelease:
                return go.AddComponent<DorleVexIOSHelper>();
            default:
                return go.AddComponent<SDKParent>();
        }
    }
}
