/*
 * Android backend for SDKParent that forwards SDK calls to the current Unity activity through JNI.
 * Init tells the Java side which GameObject and method ("OnMessage") to send messages to. Battery
 * level comes from the kernel power-supply file. Carrier signal strength is pushed in as text
 * through OnSignalStrengthsChanged and cached, and GetSignalStrength picks a source based on
 * reachability.
 */
using System;
using System.IO;

using UnityEngine;

public class AndriodSDKParent : SDKParent
{
    private AndroidJavaObject _javaObject;
    public AndroidJavaObject javaObject
    {
        get
        {
            // The activity is looked up once and then cached. The using block disposes only the
            // UnityPlayer class handle; the activity object it returned is kept.
            if (_javaObject == null)
            {
                using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
                {
                    _javaObject = jc.GetStatic<AndroidJavaObject>("currentActivity");
                }
            }
            return _javaObject;
        }
    }

    public override void Init(string callBackObjectName)
    {
        javaObject.Call("initCallBackGameObject", callBackObjectName, "OnMessage");
    }

    #region 设备信息相关
    /// <summary>
    /// Stays -1 until the first string that parses is received.
    /// </summary>
    private int _netStrength = -1;
    public int netStrength
    {
        get
        {
            return _netStrength;
        }
    }



    public override void OnSignalStrengthsChanged(string s)
    {
        float temp = -1;
        // Text that does not parse leaves the previous value. The cast truncates, so "23.7"
        // becomes 23.
        if (float.TryParse(s, out temp))
        {
            _netStrength = (int)temp;
        }
    }

    public override float GetBatteryLevel()
    {
        try
        {
            // float.Parse allows trailing whitespace, so file text like "85\n" yields 85. If the
            // read or the parse fails, the error is logged and -1 is returned.
            string s = File.ReadAllText("/sys/class/power_supply/battery/capacity");
            Debug.LogWarning("AndriodSDKParent.GetBatteryLevel,__" + s);
            return float.Parse(s);

        }
        catch (Exception e)
        {
            Debug.Log("Failed to read battery power; " + e.Message);
        }
        return -1;
    }

    public override float GetSignalStrength()
    {
        float signalStrenght = -1;
        // Offline gives 0, mobile data gives the cached value, and Wi-Fi/LAN gives the base value
        // (-1 in SDKParent).
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            signalStrenght = 0;
        }
        else if (Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork)
        {
            signalStrenght = netStrength;
        }
        else if (Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork)
        {
            signalStrenght = base.GetSignalStrength();
        }
        Debug.LogWarning("AndriodSDKParent.GetSignalStrength,__" + signalStrenght + Application.internetReachability);
        return signalStrenght;
    }
    #endregion
}
