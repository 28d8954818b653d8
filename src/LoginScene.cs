/*
 * Drives the login screen's startup flow. Entering the scene resets login and player state, then
 * either goes straight to table loading or first runs a resource update. Splash end leads to
 * ShowLoginPanel, which only sets InitTableNextFrame. The next Update consumes that flag and
 * initializes the data tables, and the table-load-complete event then sets up networking and opens
 * the register panel.
 */
using UnityEngine;

class LoginScene : Scene
{
	#region INTERFACE
	public LoginScene(){}
	
	public override string FileName {get {return "LoginScene";}}
	public override ESceneType SceneType {get {return ESceneType.ST_Login;}}
	public override bool Ready2Load {get { return true;}}
	
	public override void EnterScene()
	{
		base.EnterScene();
		
		// A positive saved bIsReadFromLocalTables value, like USE_LOCAL_TABLE, skips the splash
		// and update events and calls the splash handler directly with a null parameter.
		int read_from_local = PlayerPrefs.GetInt("bIsReadFromLocalTables");
		Action10002.LOGIN_OKAY = false;
		if (GameDefines.USE_LOCAL_TABLE || read_from_local > 0)
		{
			HandleSplashEnd(null);
		}
		else
		{
			SystemBasis<EventManager>.Instance.RegisterEvent(EventID.EID_SplashDisplayEnd, HandleSplashEnd);
			SystemBasis<EventManager>.Instance.RegisterEvent(EventID.EID_BulletinDisplayEnd, HandleBulletinEnd);
			SystemBasis<EventManager>.Instance.RegisterEvent(EventID.EID_ResourceUpdate_Finish, HandleResourceUpdateFinish);
			// The splash-end event is sent right after its handler is registered.
			SystemBasis<EventManager>.Instance.SendEvent(EventID.EID_SplashDisplayEnd);
		}
		// These two handlers are registered on both paths, with the same false argument that
		// LeaveScene passes when unregistering them.
		SystemBasis<EventManager>.Instance.RegisterEvent(EventID.EID_ThirdPlatformLogin, NotifyThirdPlatformLogin, false);
		SystemBasis<EventManager>.Instance.RegisterEvent(EventID.EID_LoadTableComplete, LoadTableSuccess, false);
		
		Net.Instance.CloseSocket();
		SystemBasis<AchievementManager>.Instance.Release();
		PlayerData.Instance.Release();
		SystemBasis<MissionManager>.Instance.Release();
		SystemBasis<TimeEventManager>.Instance.Release();
		SystemBasis<NoticeManager>.Instance.Release();
		UI_Replays.lastRequestTime = -3600;
	}

	void NotifyThirdPlatformLogin(EventParam param)
	{
		EventParamThirdPlatformLogin paramThirdPlatformLogin = param as EventParamThirdPlatformLogin;
		//uid 长度不能小于3
		if (paramThirdPlatformLogin._uid.Length < 3) {
			return;
		}
		SystemBasis<UIFactory>.Instance.TipPanel.GetComponent<UI_Tips>().ShowThirdplatformLoginWaiting(false);
		NetManager.Instance.ReqeustThirdPlatformLoginOrRegist(paramThirdPlatformLogin._uid,
															  paramThirdPlatformLogin._platform_id,
															  paramThirdPlatformLogin._name);
	}

	void LoadTableSuccess(EventParam p) 
	{
		GameDefines._LeavePoint = 9;
		SystemBasis<UIFactory>.Instance.LoadDelay.GetComponent<UI_LoadDelay>().SetActivity( false );
		NetManager.Instance.InitNetSetting();
		NetManager.Instance.InitCallBacks();
		PlayerData.Instance.InitStages();
		SystemBasis<UIFactory>.Instance.PushGamePanel(EUIResID.UIID_Register);
	}
	
	public override void LeaveScene() {
		SystemBasis<EventManager>.Instance.UnregisterEvent(EventID.EID_ThirdPlatformLogin, NotifyThirdPlatformLogin, false);
		SystemBasis<EventManager>.Instance.UnregisterEvent(EventID.EID_LoadTableComplete, LoadTableSuccess, false);
		base.LeaveScene();
	}
	
	public override void Update () {
		base.Update();
		SystemBasis<ResourceUpdateHelper>.Instance.Update();

		if (InitTableNextFrame)
		{
			// The flag is cleared before the tables load, so each ShowLoginPanel call leads to a
			// single load.
			InitTableNextFrame = false;
			
			GameDefines._LeavePoint = 8;
			
			// When reloadTable is set, the tables are initialized with true and the flag is
			// cleared, so later loads use the plain call.
			if ( VersionInfo.reloadTable )
			{
				DateTableManager.InitDateTable( true );
				VersionInfo.reloadTable = false;
			}
			else
			{
				DateTableManager.InitDateTable();
			}
			
			// GMBox is added only when USE_GM is on and the root has no such component yet.
			if ( GameDefines.USE_GM && GameRoot.Root.GetComponent<GMBox>() == null ) {
				GameRoot.Root.gameObject.AddComponent<GMBox>();
			}	
		}
	}

	public override void LateUpdate ()
	{
		base.LateUpdate();
		SystemBasis<ResourceUpdateHelper>.Instance.LateUpdate();
	}
	
	#endregion
	
	#region IMPLEMENTATION
	private bool _init_system;
	
	private bool InitTableNextFrame;

	void HandleBulletinEnd(EventParam param)
	{
		ShowLoginPanel();
	}
	
	void HandleSplashEnd(EventParam param)
	{
		GameDefines._LeavePoint = 1;
		
		int read_from_local = PlayerPrefs.GetInt("bIsReadFromLocalTables");
		// A device without network access skips the resource update and goes straight to table
		// loading, the same as the local-table settings.
		if (GameDefines.USE_LOCAL_TABLE || read_from_local > 0 || Application.internetReachability == NetworkReachability.NotReachable)
		{
			ShowLoginPanel();
		}
		else
		{
			SystemBasis<UIFactory>.Instance.PushGamePanel(EUIResID.UIID_ResourceUpdateCabinet);
			SystemBasis<ResourceUpdateHelper>.Instance.StartUpdate();
		}
	}
	
	void ShowLoginPanel()
	{
		SystemBasis<UIFactory>.Instance.LoadDelay.GetComponent<UI_LoadDelay>().SetActivity(true);
		
		// Table loading is deferred to the next Update call instead of running inside this
		// handler.
		InitTableNextFrame = true;
	}
	
	void HandleResourceUpdateFinish(EventParam param)
	{
		SystemBasis<ResourceUpdateHelper>.Instance.Reset();
	}
	#endregion
}
