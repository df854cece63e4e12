using Core.Utilities;
using System;
using UnityEngine;

#if UNITY_EDITOR
using UnityEditor;
#endif

public class GameConfig : MonoBehaviour
{
    public bool debugFlg = false;
    public bool useLocalAssets = false;
    public int frameRate = 30;
    public Vector2 uiSize;
    public float cameraLensRotation = -45f;
    public float cameraAngle = 34f;
    public float cameraOffsetY = 1f;
    public float cameraDistance = 14f;
    public int maxPlayerCount = 30;
    public int csVersion = 0;

    public Logger.LogLevel logLevel = Logger.LogLevel.DEBUG;
    public bool useLog = true;
    [HideInInspector]
    public bool uasAppSplit = true;

    [HideInInspector]
    public bool useLight = false;
    public bool useSdkToken = false;
    public bool forAudit = false;

    public string openId = string.Empty;
    public PlatformDataEnum platformTag = PlatformDataEnum.thAndRelease;
    public bool useEncrypt = false;
    public static bool encrypt = true;
    private string _cachePath;
    private string _localAssetsPath;
    [HideInInspector]
    public int platformTagValue = 0;
    private PlatformData _platformData;
    public static string clientSecret = "YOUR_CLIENT_SECRET";

    public bool useSdk
    {
        get { return platformData.useSdk; }
        set { platformData.useSdk = value; }
    }

    public void SetLogLevel(int level)
    {
        logLevel = (Logger.LogLevel)level;
        Logger.level = logLevel;
    }

    public string webUrl
    {
        get { return instance.platformData.webUrl; }
    }

    public string loginUrl
    {
        get { return instance.platformData.host + "user/login"; }
    }

    public string serverlistUrl
    {
        get { return instance.platformData.host + "server/server_list"; }
    }

    public int platformId
    {
        get
        {
            return (int)platformData.platformId;
        }
    }

    public string cachePath
    {
        get { return _cachePath; }
    }

    public string localAssetsPath
    {
        get { return _localAssetsPath; }
    }

    public string strPlatformId
    {
        get { return platformData.platformId.ToString(); }
    }

    public string strIsDebug
    {
        get { return platformData.isDebug.ToString(); }
    }

    [SerializeField]
    public PlatformData platformData
    {
        get
        {
            if (_platformData == null)
            {
                _platformData = Array.Find(PlatformDataAll.all, delegate (PlatformData it) { return it.id == this.platformTag; });
            }
            return _platformData;
        }
        set
        {
            _platformData = value;
        }
    }

    public string host
    {
        get
        {
            return platformData.host;
        }
    }

    private static GameConfig _instance;
    public static GameConfig instance { get { return GameConfig._instance; } }

    void Awake()
    {
        csVersion = 0;
        useLight = false;
        platformTagValue = (int)platformTag;

        Logger.level = logLevel;
        Core.VersionMgr.sourcesUpdateURL = platformData.webUrl;
        Core.VersionMgr.versionFileURL = platformData.versionUrl;
        Core.VersionMgr.sourcesUpdateURLReserve = platformData.webUrlR;
        Core.VersionMgr.versionFileURLReserve = platformData.versionUrlR;
        Logger.LogWarning("versionUrl={0},webUrl={1}", platformData.versionUrl, platformData.webUrl);
        Debug.Log("encrypt = " + useEncrypt);

        AssetConst.appSplit = uasAppSplit;
        GameConfig.encrypt = useEncrypt;
        AssetConst.app_stream_lz4 = !AssetConst.appSplit || AssetConst.app_stream_lz4;

        LuaInterface.Debugger.useLog = useLog;
        Application.targetFrameRate = frameRate;
        if (GameConfig._instance == null)
        {
            GameConfig._instance = this;
            GameObject.DontDestroyOnLoad(this);
            _cachePath = Application.persistentDataPath + "/";

            switch (Application.platform)
            {
                case RuntimePlatform.Android:
                    _localAssetsPath = "jar:file://" + Application.dataPath + "!/assets/";
                    break;
                case RuntimePlatform.IPhonePlayer:
                    _localAssetsPath = "file://" + Application.dataPath + "/Raw/";
                    break;
                case RuntimePlatform.OSXEditor:
                    _localAssetsPath = "file://" + Application.dataPath + "/StreamingAssets/";
                    break;
                case RuntimePlatform.WindowsEditor:
                    _localAssetsPath = "file:///" + Application.dataPath + "/StreamingAssets/";
                    break;
                default:
                    _localAssetsPath = "file:///" + Application.dataPath + "/StreamingAssets/";
                    break;
            }
        }
        else
        {
            GameObject.Destroy(this);
        }
    }

    void Start()
    {
    }
}
