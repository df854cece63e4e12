using UnityEngine;
#if UNITY_5_0 || UNITY_3_5
#endif
using Core.Utilities;

public class SDKParent : MonoBehaviour
{
    public const string MSG_LOGIN_SUCCESS = "loginSuccess";
    public const string MSG_LOGIN_FAIL = "loginFail";

    public const string MSG_PAY_SUCCESS = "paySuccess";
    public const string MSG_PAY_FAIL = "payFail";
    public const string MSG_BIND_SUCCESS = "bindSuccess";
    public const string MSG_GET_DEVEICES_INFO_FINISH = "MSG_GET_DEVEICES_INFO_FINISH";
    GameObject exitPanel;
    protected virtual void Awake()
    {

        GameObject.DontDestroyOnLoad(this);
    }

    protected virtual void Start()
    {
        _InitPlatform();
    }


    public virtual void Init(string callBackObjectName)
    {

    }

    public void _InitPlatform()
    {
        Init(this.gameObject.name);
    }

    // 登陆调用
    public virtual void ShowLoginView()
    {
    }

    // 自动登陆
    public virtual void AutoLogin()
    {
        SDKHelper.instance.LoginFail();
    }

    public virtual void DoExit()
    {
        Application.Quit();
    }

    public virtual void LoginOut()
    {

    }

    protected void _OnMessage(string message)
    {
        SDKHelper.instance.OnMessage(message);
    }

    public virtual void LogOutCallback()
    {

    }

    public virtual string GetSDKVersionCode()
    {
        return string.Empty;
    }

    public virtual string GetAreaId()
    {
        return string.Empty;
    }

    public virtual int GetTpUid()
    {
        return 0;
    }

    public virtual string GetSDKToken()
    {
        return string.Empty;
    }

    public virtual int GetUserId()
    {
        return 0;
    }

    public virtual string GetUserName()
    {
        return string.Empty;
    }
    public virtual string GetOpenId() 
    {
        return string.Empty;
    }

    public virtual string GetSdkSign()
    {
        return string.Empty;
    }

    public virtual int GetElectricityStrength()
    {
        return 100;
    }

    public virtual int GetWifiStrength()
    {
        return 4;
    }

    public virtual int IsSupportSwitchLogin()
    {
        return 1;
    }

    public virtual void SubmitExtraData(string data, int type)
    {
    }

    public virtual void GetExitPanel()
    {
		if (!SDKHelper.showExitPanel)
		{
			SDKHelper.showExitPanel = true;
			if (exitPanel != null)
			{
				Destroy(exitPanel);
			}
			exitPanel = Core.Utilities.Resourcer.Get("MAIN", "UI_ExitPanel", Scene.instance.uiLayer2D);
		}
		else
		{
			SDKHelper.showExitPanel = false;
			if (exitPanel != null)
			{
				Destroy(exitPanel);
			}
			exitPanel = null;
		}
    }
    public virtual void Pay(string payData)
    {
        SDKHelper.instance.OnMessage(MSG_PAY_SUCCESS);
        
    }

	public virtual void SwitchAccount()
	{
		 SDKHelper.instance.OnMessage(SDKHelper.MSG_SWITCH_ACCOUNT);
	}

    public virtual bool KeyDown(KeyCode key)
    {
        return false;
    }

    public virtual void UpdateApp(string url)
    {
        Application.OpenURL(url);

    }


    public virtual float GetBatteryLevel()
    {

        return -1;
    }

    public virtual float GetSignalStrength()
    {
        return -1;
    }

    public virtual void OnSignalStrengthsChanged(string s)
    {
        
    }
	 public virtual bool hasSystemFeature(string str)
	{
		return false;
	}

	public virtual void SetUserConfig(string mAreaId, string mAreaName, string mRoleId,  string mRoleName) 
	{
		
	}
	
	public virtual string callStringMethod(string className,string methodName,string json)
	{
		Debug.Log("OnMessage:" + className+methodName+json);
		string message = "{\"exist\":\"false\"}";
		return message;
	}

    public virtual string GetPackageVersion() 
	{
		return "1";
	}
	public virtual string GetPackageInfoByKey(string key) 
	{
		return string.Empty;
	}
	public virtual void OpenStore(string url)
	{
		
		
	}

}
