/*
 * iOS backend for SDKParent that calls native functions linked into the app ("__Internal"). Init
 * registers the callback GameObject with "OnMessage". Battery and signal readings come straight
 * from native code, with the signal source chosen by the current reachability.
 */
using System.Runtime.InteropServices;
using UnityEngine;

public class IOSSDKParent : SDKParent
{
    [DllImport("__Internal")]
    private static extern string _InitCallBackGameObject(string callBackObjectName, string callBackMethod);

    [DllImport("__Internal")]
    public static extern float GetiOSBatteryLevel();

    [DllImport("__Internal")]
    public static extern float GetStrengthSignal();

	[DllImport("__Internal")]
	public static extern float GetStrengthSignal2();

    public override void Init(string callBackObjectName)
    {
         _InitCallBackGameObject(callBackObjectName, "OnMessage");
    }

    public override float GetBatteryLevel()
    {
        // Native code returns a fraction, so 0.5 becomes 50, the same percent scale the Android
        // backend reads.
        float level = GetiOSBatteryLevel() * 100;
        return level;
    }

    public override float GetSignalStrength()
    {
        float signalStrength = -1;
        // Offline gives 0, carrier data uses GetStrengthSignal, LAN uses GetStrengthSignal2, and
        // any other state stays -1.
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            signalStrength = 0;
        }
        else if (Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork)
        {
            signalStrength = GetStrengthSignal();
        }
        else if (Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork)
        {
            signalStrength = GetStrengthSignal2();
        }
		return signalStrength;
    }
}
