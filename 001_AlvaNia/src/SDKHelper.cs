using System;

using UnityEngine;
#if UNITY_5_0 || UNITY_3_5
#endif
using System.Text.RegularExpressions;
using AlvaNia.Utils;

public class SDKHelper : MonoBehaviour
{
	public const string MSG_LOGIN_SUCCESS = "loginSuccess";
	public const string MSG_LOGIN_FAIL = "loginFail";
	public const string MSG_LOGIN_OUT = "loginOut";
	public const string MSG_Exit = "exit";

	public const string MSG_PAY_SUCCESS = "paySuccess";
	public const string MSG_PAY_FAIL = "payFail";
	public const string MSG_SWITCH_ACCOUNT = "onSwitchAccount";
	//电量改变的时候
	public const string MSG_Change_electricityStrength = "electricityChangeStrength";
	//wifi信号强度耕地那的时候
	public const string MSG_Change_wifiStrength = "wifiChangeStrength";

	//上传角色信息类型 选择服务器
	public const int TYPE_SELECT_SERVER = 1;
	//上传角色信息类型 创建角色
	public const int TYPE_CREATE_ROLE = 2;
	//上传角色信息类型 进入游戏
	public const int TYPE_ENTER_GAME = 3;
	//上传角色信息类型 角色升级
	public const int TYPE_LEVEL_UP = 4;
	//上传角色信息类型 退出游戏
	public const int TYPE_EXIT_GAME = 5;

	private Action _msgLoginSuccess = null;
	private Action _msgLoginFail = null;
	private Action _paySuccess = null;
	private Action _payFail = null;
	private Action _switchAccount = null;

	private Action _changeElectricityStrength = null;
	private Action _changeWifiStrength = null;

	public static bool showExitPanel = false;

	private Timer _timer;
	private static SDKHelper _instance;
	private SDKParent _sdkParent;

	public static SDKHelper instance
	{
		get { return _instance; }
	}

	public SDKParent sdkParent
	{
		get { return _sdkParent; }
	}

	void Awake()
	{
		if (_instance == null)
		{
			_instance = this;
			GameObject.DontDestroyOnLoad(this);
			
		}
		else
			GameObject.Destroy(this);
	}

	public void SetLoginHandler(Action loginSuccess, Action loginFail)
	{
		_msgLoginSuccess = loginSuccess;
		_msgLoginFail = loginFail;
	}

	public void SetMoblieHandler(Action changeElectricityStrength, Action changeWifiStrength)
	{
		this._changeElectricityStrength = changeElectricityStrength;
		this._changeWifiStrength = changeWifiStrength;
	}

	void Start()
	{
		_sdkParent = SDKFactory.CreateSDKHelp(GameConfig.instance.platformTag, this.gameObject);
		// Add SlowUpdate Logic
		if (Application.platform == RuntimePlatform.Android)
		{
			
			_timer = new Timer(0, 0);
			_timer.timerHandler = this.OnTimeUpdate;
		}
	}

	private void OnTimeUpdate(float deltaTime)
	{
		 if (Input.GetKeyDown(KeyCode.Escape))
		{
			if(!_sdkParent.KeyDown(  KeyCode.Escape))
			{
				GetExitPanel();
			}
			
		}
	}

	public void GetExitPanel()
	{
		_sdkParent.GetExitPanel();
	}

	public void ShowLoginView()
	{
		_sdkParent.ShowLoginView();
	}

	// 登出
	public void LogOut()
	{
		_sdkParent.LoginOut();
	}

	public void AutoLogin()
	{
		
		_sdkParent.AutoLogin();
	}

	public void OnMessage(string message)
	{
		Debug.Log("OnMessage:" + message);
		if (string.IsNullOrEmpty(message))
			return;

		string[] temps = Regex.Split(message, "::");
		if(temps.Length<=0)
		   return;
		
		switch(temps[0]){
		case MSG_LOGIN_SUCCESS:
			_LoginSuccess();
			break;
		case MSG_LOGIN_FAIL:
			_LoginFail();
			break;
		case MSG_PAY_SUCCESS:
			_PaySuccess();
			break;
		case MSG_PAY_FAIL:
			_PayFail();
			break;
		case MSG_LOGIN_OUT:
			break;
			case MSG_Change_wifiStrength:
			_ChangeWifiStrength();
			break;
			case MSG_Change_electricityStrength:
			_ChangeElectricityStrength();
			break;
			case MSG_SWITCH_ACCOUNT:
			_SwitchAccount();
			break;
			case MSG_Exit:
			_ExitNow();
			break;
		default:
			Debug.Log(temps[0]);
			break;
		}
		
	}

	public void _SwitchAccount(){
		if(_switchAccount != null){
			_switchAccount();
			_switchAccount = null;
		}else {
			if(TcpGameClientForLua.IsConnected()){
				MsgPack.MessagePackObjectDictionary msgData = new MsgPack.MessagePackObjectDictionary();
				msgData.Add("t",0);
				TcpGameClientForLua.SendMessage((int)UIProtocol.P_LEAVE_GAME_SERVER, MsgPackSerializeHelp.Serialize(msgData));
			}else{
				TcpGameClientForLua.Close();
				Engine.instance.ReStartGame();
			}
			
		}
		
	}
	public void _PaySuccess()
	{

		if (_paySuccess != null)
		{
			_paySuccess();
			
		}
	}

	public void _PayFail()
	{
		if (_payFail != null)
		{
			_payFail();
		}
	}



	private void _LogOutCallback()
	{
		_sdkParent.LogOutCallback();
	}

	private void _LoginSuccess()
	{
		Debug.Log("sdkhelper _LoginSuccess "+ _msgLoginSuccess);
		if (_msgLoginSuccess != null)
		{
			_msgLoginSuccess.Invoke();
		}
		
	}

	public void _ChangeElectricityStrength()
	{
		if (_changeElectricityStrength != null)
		{
			_changeElectricityStrength.Invoke();
		}
	}
	public void _ExitNow()
	{
		Application.Quit();
	}
	public void _ChangeWifiStrength()
	{
		if (_changeWifiStrength != null)
		{
			_changeWifiStrength.Invoke();
		}
	}
	public void LoginFail()
	{
		_LoginFail();
	}

	private void _LoginFail()
	{
		if (_msgLoginFail != null)
		{
			_msgLoginFail.Invoke();
		}
		
	}

	public void LoginOut()
	{
		_sdkParent.LoginOut();	
	}

	public void DoExit()
	{
		_sdkParent.DoExit();
	}

	public string GetSDKVersionCode()
	{
		return _sdkParent.GetSDKVersionCode();
	}

	public string GetSDKToken()
	{
		return _sdkParent.GetSDKToken();
	}
	public string GetOpenId()
	{
		return _sdkParent.GetOpenId();
	}
	public string GetSdkSign(){
		return _sdkParent.GetSdkSign();
	}
	public int GetUserId()
	{
		return _sdkParent.GetUserId();
	}
	public int GetTpUid()
	{
		return _sdkParent.GetTpUid();
	}

	public string GetAreaId()
	{
		return _sdkParent.GetAreaId();
	}

	public int GetElectricityStrength()
	{
 
		return _sdkParent.GetElectricityStrength();
	}

	public int GetWifiStrength()
	{
		return _sdkParent.GetWifiStrength();
	}
	
	public string GetUserName()
	{
		return _sdkParent.GetUserName();
	}
	
   public int IsSupportSwitchLogin()
	{

		return _sdkParent.IsSupportSwitchLogin();
	}
	
	public void SubmitExtraData(string data, int type)
	{
		_sdkParent.SubmitExtraData(data, type);
	}

	public void Pay(string payData,Action paySuccessCallBack, Action payFailCallBack)
	{
		_paySuccess = paySuccessCallBack;
		_payFail = payFailCallBack;
		_sdkParent.Pay(payData);
	}
	
	public void SwitchLogin(Action action)
	{
		_switchAccount = action;
		_sdkParent.SwitchAccount();
	}
	public void UpdateApp(string url)
	{
		if (!string.IsNullOrEmpty(url))
		{
			_sdkParent.UpdateApp(url);	
		}
	}

	public void OnSignalStrengthsChanged(string s)
	{
		_sdkParent.OnSignalStrengthsChanged(s);
	}

	public float GetBatteryLevel()
	{
		return _sdkParent.GetBatteryLevel();
	}

	public float GetSignalStrength()
	{
		return _sdkParent.GetSignalStrength();
	}

	public bool hasSystemFeature(string str)
	{
		return _sdkParent.hasSystemFeature(str);
	}

	public string callStringMethod(string className,string methodName,string json){
		return _sdkParent.callStringMethod(className,methodName,json);
	}
	public void SetUserConfig(string mAreaId, string mAreaName, string mRoleId,  string mRoleName) {
		_sdkParent.SetUserConfig(mAreaId,mAreaName,mRoleId,mRoleName);
		
		
	}

	public string GetPackageVersion()
	{
		return _sdkParent.GetPackageVersion();
	}
	 public string GetPackageInfoByKey(string key) 
	{
		return _sdkParent.GetPackageInfoByKey(key);
	}
	public void OpenStore(string url)
	{
		_sdkParent.OpenStore(url);
	}

}
