/*
 * Answers BaseLog's queries on Android by calling Java methods on the current Unity activity,
 * which the javaObject property fetches and then caches.
 */
using UnityEngine;
using JsonFx.Json;


public class AndroidLog : BaseLog
{
	private AndroidJavaObject _javaObject;
	public AndroidJavaObject javaObject {
		get {
			// The lookup runs again on each access for as long as it keeps returning null.
			if(_javaObject == null) {

				using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) 
				{
					_javaObject = jc.GetStatic<AndroidJavaObject>("currentActivity"); 
					if(_javaObject != null){
						Debug.Log(_javaObject+"");
					}else{
						Debug.Log("get static object fail ***");
					}
				}
			}

			return _javaObject;
		}
	}

	public override string GetDeviceInfo()
	{
		Debug.Log("GetDeviceInfo");
		return javaObject.Call<string>("GetDevicesInfo");
	}

	public override string GetNetWorkState()
	{
		return javaObject.Call<string>("GetNetworkState");
	}

	public override int GetChannelId()
	{
		// The channel comes from Java only when the SDK is enabled; otherwise BaseLog's LogHelp
		// value is used.
		if(GameConfig.instance.platformData.useSdk){
			int channel = javaObject.Call<int>("GetChannelId");
			Debug.Log("channelId" + channel);
			return channel;
		}else{
			return base.GetChannelId();
		}
	}

	public override void SetSceneBrightness(int br)
	{
		javaObject.Call("setSceneBrightness", br);
	}
}
