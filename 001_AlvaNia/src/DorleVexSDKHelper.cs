using UnityEngine;
#if UNITY_5_0 || UNITY_3_5
#endif
public class DorleVexSDKHelper :AndriodSDKParent
{
    protected override void Start()
    {
        base.Start();
    }


    public override void DoExit()
    {
        javaObject.Call("exit");
    }

    public override void GetExitPanel()
    {
        DoExit();
    }

    public override void ShowLoginView()
    {
    }

    public override void LogOutCallback()
    {
    }

    public override void LoginOut()
    {
        javaObject.Call("logout");
    }

    public override void AutoLogin()
    {

        javaObject.Call("login");
    }

    public override string GetSDKVersionCode()
	{
		
		return javaObject.Call<string>("GetSDKVersionCode");
	}

	public override string GetSDKToken()
	{
		return javaObject.Call<string>("GetSDKToken");
	}

    public override int GetUserId()
    {
        return javaObject.Call<int>("GetUserId");
    }

    public override string GetUserName()
    {
        return javaObject.Call<string>("GetUserName");
    }
	
    public override int IsSupportSwitchLogin()
	{
        return  javaObject.Call<int>("IsSupportSwitchLogin");
	}
	
	public override void SubmitExtraData(string data, int type)
	{
        javaObject.Call("SubmitExtraData",data,type);
	}

	public override void Pay(string payData)
	{
       javaObject.Call("Pay",payData);
	}

	
	public override void SwitchAccount()
	{
		javaObject.Call("switchLogin");
	}



}
