// Stand-in for the device's Java side: the SDK's activity that UnityPlayer.currentActivity gives, registered with the
// engine stand-in's Java bridge by the Player when it runs as an Android player. It holds the methods that the SDK
// helpers (AndriodSDKParent and its subclasses) and AndroidLog call. Its answers go back as UnitySendMessage does,
// to the method of the object named in initCallBackGameObject, here at once on the calling thread.
// Sign-in signs in the local user (the machine's user name) with a fresh token; Pay answers payFail unless a test's
// own call sets paid. The host or a test plays the device's changes through SetElectricityStrength,
// SetWifiStrength and SetCarrierSignal.
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using UnityEngine;

public class AndroidActivity
{
    public const string UnityPlayerClass = "com.unity3d.player.UnityPlayer";
    public const string ActivityClass = "com.alvania.standin.SdkActivity";
    public const string SdkVersion = "1.0";

    /// <summary>The activity registered last.</summary>
    public static AndroidActivity current { get; private set; }

    /// <summary>Billing answers paySuccess only when a test's own call sets this.</summary>
    public bool paid;
    public int channelId;
    public int brightness = -1;
    public readonly HashSet<string> features = new HashSet<string> { "android.hardware.touchscreen", "android.hardware.wifi", "android.hardware.microphone" };
    /// <summary>What SubmitExtraData got, as "type:data".</summary>
    public readonly List<string> extraData = new List<string>();

    string _callbackObject;
    string _callbackMethod;
    int _userId;
    string _userName = string.Empty;
    string _token = string.Empty;
    string _sign = string.Empty;
    string _areaId = string.Empty;
    int _electricity = 100;
    int _wifi = 4;

    public static AndroidActivity Register()
    {
        AndroidActivity activity = new AndroidActivity();
        AndroidJavaObject javaActivity = new AndroidJavaObject(ActivityClass);
        AndroidJavaObject.Register(UnityPlayerClass, (member, args) =>
        {
            if (member == "currentActivity") return javaActivity;
            throw new AndroidJavaException("no member " + member + " in " + UnityPlayerClass);
        });
        AndroidJavaObject.Register(ActivityClass, activity.Call);
        current = activity;
        return activity;
    }

    public bool signedIn { get { return _userId != 0; } }

    public void SetElectricityStrength(int percent)
    {
        _electricity = percent;
        Send("electricityChangeStrength");
    }

    public void SetWifiStrength(int level)
    {
        _wifi = level;
        Send("wifiChangeStrength");
    }

    // The carrier's signal level, as the phone state listener reports it.
    public void SetCarrierSignal(int level)
    {
        SendMessage("OnSignalStrengthsChanged", level.ToString());
    }

    object Call(string method, object[] a)
    {
        switch (method)
        {
            case "initCallBackGameObject": _callbackObject = (string)a[0]; _callbackMethod = (string)a[1]; return null;
            case "login": SignIn(); return null;
            case "logout": SignOut(); Send("loginOut"); return null;
            case "switchLogin": SignOut(); Send("onSwitchAccount"); return null;
            case "exit": Send("exit"); return null;
            case "Pay":
                Debug.Log("activity: Pay " + a[0] + (paid ? " paid" : " unpaid"));
                Send(paid ? "paySuccess" : "payFail");
                return null;
            case "GetSDKVersionCode": return SdkVersion;
            case "GetSDKToken": return _token;
            case "GetUserId":
            case "GetTpUid": return _userId;
            case "GetUserName": return _userName;
            case "GetOpenId": return signedIn ? _userId.ToString() : string.Empty;
            case "GetSdkSign": return _sign;
            case "GetAreaId": return _areaId;
            case "GetWifiStrength": return _wifi;
            case "GetElectricityStrength": return _electricity;
            case "IsSupportSwitchLogin": return 1;
            case "SubmitExtraData": extraData.Add(a[1] + ":" + a[0]); return null;
            case "SetUserConfig": _areaId = (string)a[0]; return null;
            case "hasSystemFeature": return features.Contains((string)a[0]);
            case "callStringMethod": return CallStringMethod((string)a[0], (string)a[1], (string)a[2]);
            case "GetPackageVersion": return Application.version;
            case "GetPackageInfoByKey": return PackageInfo((string)a[0]);
            case "OpenStore": Application.OpenURL((string)a[0]); return null;
            case "GetDevicesInfo": return DeviceInfo();
            case "GetNetworkState": return NetworkState();
            case "GetChannelId": return channelId;
            case "setSceneBrightness": brightness = Convert.ToInt32(a[0]); return null;
        }
        throw new AndroidJavaException("java.lang.NoSuchMethodError: " + method + " in " + ActivityClass);
    }

    void SignIn()
    {
        _userName = Environment.UserName;
        byte[] hash = SHA256.HashData(Encoding.UTF8.GetBytes(_userName));
        _userId = (BitConverter.ToInt32(hash, 0) & 0x7fffffff) | 1;
        _token = Guid.NewGuid().ToString("N");
        _sign = Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(_userId + ":" + _token))).ToLowerInvariant();
        Send("loginSuccess");
    }

    void SignOut()
    {
        _userId = 0;
        _userName = _token = _sign = string.Empty;
    }

    // Calls a static String method(String) of a Java class; {"exist":"false"} when there is no such class.
    static string CallStringMethod(string className, string methodName, string json)
    {
        try
        {
            using (AndroidJavaClass jc = new AndroidJavaClass(className))
            {
                return jc.CallStatic<string>(methodName, json);
            }
        }
        catch (AndroidJavaException)
        {
            return "{\"exist\":\"false\"}";
        }
    }

    string PackageInfo(string key)
    {
        switch (key)
        {
            case "versionName": return Application.version;
            case "packageName": return Application.bundleIdentifier;
            case "channelId": return channelId.ToString();
        }
        return string.Empty;
    }

    static string DeviceInfo()
    {
        return JsonSerializer.Serialize(new Dictionary<string, object>
        {
            { "device_model", SystemInfo.deviceModel },
            { "udid", SystemInfo.deviceUniqueIdentifier },
            { "os_name", "android" },
            { "os_ver", Environment.OSVersion.Version.ToString() },
        });
    }

    static string NetworkState()
    {
        switch (Application.internetReachability)
        {
            case NetworkReachability.ReachableViaLocalAreaNetwork: return "wifi";
            case NetworkReachability.ReachableViaCarrierDataNetwork: return "mobile";
        }
        return "none";
    }

    void Send(string message)
    {
        SendMessage(_callbackMethod, message);
    }

    // UnitySendMessage: the named object's method gets the message.
    void SendMessage(string method, string message)
    {
        GameObject target = _callbackObject == null ? null : GameObject.Find(_callbackObject);
        if (target == null)
        {
            Debug.LogWarning("activity: no callback object " + _callbackObject + " for " + message);
            return;
        }
        target.SendMessage(method, message);
    }
}
