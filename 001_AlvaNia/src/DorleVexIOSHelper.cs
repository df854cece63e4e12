/*
 * iOS helper whose AutoLogin does nothing, so SDKParent's default call to SDKHelper.LoginFail is
 * skipped. Every other override just calls the base class.
 */
using UnityEngine;

public class DorleVexIOSHelper : IOSSDKParent
{
	
	public override void AutoLogin()
	{
	}

	public override string GetSDKToken()
	{
		return base.GetSDKToken();
	}

	public override string GetUserName()
	{
		return base.GetUserName();
	}

	public override int GetUserId()
	{
		return base.GetUserId();
	}

	public override void SwitchAccount()
	{
		base.SwitchAccount();
	}

	public override string GetSDKVersionCode()
	{
		return base.GetSDKVersionCode();
	}

	public override void Pay(string payData)
	{
		base.Pay(payData);
	}

	public override void UpdateApp(string url)
	{
		base.UpdateApp(url);
	}
}
