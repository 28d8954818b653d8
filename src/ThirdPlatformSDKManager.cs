/*
 * Bridges the game and native Android code. Static methods get the current activity from
 * com.unity3d.player.UnityPlayer and call a named Java method on it for login, payment, SDK setup,
 * clipboard and push. Public instance methods that take one string take the results back. Login
 * results are parsed into PlayerData and announced as EID_ThirdPlatformLogin events, while payment
 * results go on to NetManager or PurchaseManager. A forced APK update downloads through WebClient,
 * and three countdowns checked in Update raise a failure event; the file is opened once the
 * download completes. Screenshots for sharing are taken in a coroutine and handed to ShareManager.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using System.IO;
[System.Serializable]
public class ThirdPlatformSDKManager : MonoBehaviour
{
	public ThirdPlatformSDKManager()
	{
	}
	
	/// <summary>
	/// Hands the text to the activity's copyTextToClipboard Java method, which does the actual
	/// copy.
	/// </summary>
	public static void CopyToClipboard(string input)
	{
		AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
		currentActivity.Call("copyTextToClipboard",input);
	}
// ------------------------------ 第三方登录 ---------------------------- //
	public static string MI_UID = string.Empty;
	public static string _countryCode = string.Empty;
	/// <summary>
	/// Filled by KoLoginSuccess from its first and third fields; they are static so other code can
	/// read them without this component.
	/// </summary>
	public static string KO_UID = string.Empty;
	public static string KO_TOKEN = string.Empty;
	
	public static void AndroidLoginQQ()
	{
	}
	
	public static void AndroidLoginWechat()
	{
	}

    public static void AndroidLoginFacebook()
    {
    }
	
	private static void AndroidLoginCallBack(Platform platform, int stCode, Dictionary<string, string> message)
	{
	}
	
	void IsWXInstalled(string str)
	{
		// Only the exact string "1" counts as installed; any other value sets false.
		GameDefines.WXInstalled = (str == "1") ? true : false;
	}
	
	void IsQQInstalled(string str)
	{
		GameDefines.QQInstalled = (str == "1") ? true : false;
	}
	
	#region WeiXinLoginCallBack
	//微信登录结果
	public void WeiXinLoginCallBack(string str)
	{
		ThirdPlatformSDKManager.Login_ThirdPlatform(str, 1);
	}
	//QQ登录结果
	public void QQLoginCallBack(string str)
	{
		ThirdPlatformSDKManager.Login_ThirdPlatform(str, 3);
	}
	
	public void FaceBookLoginCallBack(string str) {
		ThirdPlatformSDKManager.Login_ThirdPlatform(str, 5);
	}
	
	/// <summary>
	/// Parses a comma-separated list of key|value fields and picks out uid, name and iconurl by
	/// prefix. It stores them with the platform id in PlayerData, raises EID_ThirdPlatformLogin and
	/// records the id under login_mode. For "uid|42,name|Ann,iconurl|x" with id 3, it sets UID
	/// "42", name "Ann", icon "x" and PlatformID 3. Keys that are missing stay empty, and a field
	/// starting with one of the keys must contain a '|' or indexing [1] fails.
	/// </summary>
	private static void Login_ThirdPlatform(string str, int platformid)
	{
        string uid = string.Empty, name = string.Empty, iconUrl = string.Empty;
		string[] array = str.Split(',');
		string posUid = string.Empty;
		for (int i = 0; i < array.Length; i++)
		{
            // Matching is by prefix, so a later field starting with the same word replaces an
            // earlier value.
            if (array[i].StartsWith("uid"))
            {
                uid = array[i].Split('|')[1];
            }
            if (array[i].StartsWith("name"))
            {
                name = array[i].Split('|')[1];
            }
            if (array[i].StartsWith("iconurl"))
            {
                iconUrl = array[i].Split('|')[1];
            }
		}
		LogManager.LogError(string.Format("{0}---{1}---{2}", uid, name, iconUrl));
		PlayerData.Instance.UID = uid; 
		PlayerData.Instance.PlatformID = platformid;
		PlayerData.Instance.iconUrl = iconUrl;
		PlayerData.Instance.nameThirdPlatform = name;
		SystemBasis<EventManager>.Instance.SendEvent(EventID.EID_ThirdPlatformLogin, new EventParamThirdPlatformLogin { _uid = uid, _name = name, _platform_id = platformid });
		PlayerPrefs.SetInt("login_mode", platformid);
	}
	
	#endregion
// ------------------------------ 支付 ---------------------------- //
	public void WXPayResult(string result_data)
	{
	}
	
	/// <summary>
	/// Passes the order string unchanged to the activity's AlipayPurchase method; nothing comes
	/// back through this call.
	/// </summary>
	public static void Alipay(string orderString)
	{
		AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
		currentActivity.Call("AlipayPurchase", orderString);
	}
	
	/// <summary>
	/// Logs the raw message and forwards it untouched to NetManager for the Google Play purchase
	/// handling.
	/// </summary>
	public void GooglePlayPayCallback(string msg)
	{
		LogManager.Log("google play callback :" + msg);
		NetManager.Instance.PurchaseCallBackGooglePlay(msg);
	}

	public void JavaDebug(string msg)
	{
		LogManager.Log("google play callback :" + msg);
	}

	public void GooglePayOver()
	{
		LogManager.Log("google play pay over");
	}
	
	/// <summary>
	/// Created on the first WXPay_Android call with that call's appid and reused afterwards, so
	/// later calls with another appid still use the first one.
	/// </summary>
	static AndroidJavaObject _wxApi;
	public static void WXPay_Android(string appid,string partnerid,string prepayid,string package,string nonceStr,string stamp,string sign)
	{
		if (_wxApi == null)
		{
			AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
			AndroidJavaClass wxApiFactory = new AndroidJavaClass("com.tencent.mm.opensdk.openapi.WXAPIFactory");
			_wxApi = wxApiFactory.CallStatic<AndroidJavaObject>("createWXAPI",currentActivity,appid,false);
		}
		// Each key holds a lowercase name before '#' and the PayReq Java field name after it. Only
		// the part after '#' is used, so "package#packageValue" sets the field packageValue to the
		// package argument.
		Dictionary<string,string> datas = new Dictionary<string, string>();
		datas.Add("appid#appId",appid);
		datas.Add("partnerid#partnerId",partnerid);
		datas.Add("prepayid#prepayId",prepayid);
		datas.Add("package#packageValue",package);
		datas.Add("noncestr#nonceStr",nonceStr);
		datas.Add("timestamp#timeStamp",stamp);
		datas.Add("sign#sign",sign);
		
		AndroidJavaObject payReq = new AndroidJavaObject("com.tencent.mm.opensdk.modelpay.PayReq");
		foreach (var data in datas) {
			payReq.Set<string>(data.Key.Split('#')[1], data.Value);
		}
		bool result = _wxApi.Call<bool>("sendReq",payReq);
	}

	//从JAVA工程中设置游戏渠道归类
	public void ReceiveGameChannelAndroid(string _cannel)
	{
		int i;
		// Input that is not an integer leaves the channel unchanged; any integer is cast to the
		// Channels enum as is.
		if (int.TryParse(_cannel, out i))
		{
			VersionInfo.java_to_unity_cannel = (GameDefines.Channels)i;
		}
	}

	//设置设备DeviceToken
	public void ReceiveDeviceToken(string _token)
	{
		PlayerData.Instance.device_token = _token;
		// The token is always stored, but it is sent to the server as type 1 only once a player
		// name exists.
		if (PlayerData.Instance.Name != string.Empty)
		{
			NetManager.Instance.RequestSendDeviceToken(PlayerData.Instance.device_token, 1);
		}
	}

	//保存我的安卓操作系统类型
	public void UpdateMyAndroidSystemInfo(string system)
	{
		// Sends the system string as type 2 only when a player name is set, and stores it in
		// PlayerData either way.
		if (PlayerData.Instance.Name != string.Empty)
		{
			NetManager.Instance.RequestSendDeviceToken(system, 2);
		}
		PlayerData.Instance.device_type = system;
        Debug.Log("my system:" + system);
	}
	
	//安卓强制更新
	void Start()
	{
		
	}
	/// <summary>
	/// Set to 10 by UpdateApk and cleared by the first progress event; if it runs out first, Update
	/// raises the failure event.
	/// </summary>
	float updateStartTime = 0f;		//更新开始等待时间
	
    /// <summary>
    /// Set to 10 when the download ends; Update raises the failure event when it runs out, whether
    /// the download succeeded or not.
    /// </summary>
    float endUpdateTime = 0f;		//更新下载后等待打开miniBrower的时间
	
	/// <summary>
	/// Starts an asynchronous download of VersionInfo.kForceUpdatePath into the APK folder as
	/// newestapk.apk, creating the folder first. Progress and completion come back through
	/// UpdateProgress and OpenApk, and the timers armed here are checked in Update.
	/// </summary>
	public void UpdateApk()
	{
		updateStartTime = 10f;		//更新开始等待时间
		lastTimeSincePercentChange = 10f;
		System.Net.WebClient Client = new System.Net.WebClient();
		Client.DownloadFileCompleted += new System.ComponentModel.AsyncCompletedEventHandler(OpenApk);
		Client.DownloadProgressChanged += new System.Net.DownloadProgressChangedEventHandler(UpdateProgress);
		string savePath = SystemBasis<ResourceManager>.Instance.FormatAssetsAPK() + "newestapk.apk";
		savePath = SystemBasis<ResourceManager>.Instance.FormatAssetsAPK() + "newestapk.apk";
		if (!Directory.Exists(SystemBasis<ResourceManager>.Instance.FormatAssetsAPK()))
		{
			Directory.CreateDirectory(SystemBasis<ResourceManager>.Instance.FormatAssetsAPK());
		}
		Client.DownloadFileAsync(new System.Uri(VersionInfo.kForceUpdatePath), savePath);
	}
	
	/// <summary>
	/// Stall timer reset to 5 on every progress report, so a gap of 5 seconds without a report
	/// makes Update raise the failure event. It starts at 10 and drops to 0 on completion.
	/// </summary>
	float lastTimeSincePercentChange = 0f;
	/// <summary>
	/// Set by OpenApk on success and consumed by Update, which opens the file on its next frame and
	/// clears the flag.
	/// </summary>
	bool _downloaded = false;
	public void OpenApk(object sender, System.ComponentModel.AsyncCompletedEventArgs e)
	{
		lastTimeSincePercentChange = 0f;
		endUpdateTime = 10f;		//更新下载后等待打开miniBrower的时间
		// On error the flag stays false, so no file is opened and only the endUpdateTime countdown
		// follows.
		if (e.Error == null)
		{
			SystemBasis<RYDataAnalyticsManager>.Instance.OnEvent(RYDataAnalyticsManager.Point.UI_Update_Finish.ToString());
			_downloaded = true;
		}
	}
	
	public void UpdateProgress(object sender, System.Net.DownloadProgressChangedEventArgs e)
	{
		lastTimeSincePercentChange = 5f;
		updateStartTime = 0f;
		// ProgressPercentage is a whole number, so 42 shows as "更新中 (42.0%)" with progress 0.42.
		SystemBasis<EventManager>.Instance.SendEvent(EventID.EID_ResourceUpdate_ProgressMSG, new ResourceUpdateInfoDisplay() { _msg = string.Format("更新中 ({0}%)", e.ProgressPercentage.ToString("0.0")), _progress = (float)e.ProgressPercentage / 100.0f });
	}
	
	/// <summary>
	/// Opens the downloaded APK when flagged, then runs three independent countdowns. Each
	/// subtracts the frame time, and on crossing zero it clamps to 0 and sends
	/// EID_ResourceUpdate_AndroidForceUpdateFailed once. With 0.3 s left and a 0.5 s frame, it
	/// fires that frame and then stays at 0.
	/// </summary>
	void Update()
	{
		if (_downloaded)
		{
			string savePath = SystemBasis<ResourceManager>.Instance.FormatAssetsAPK();
			string loadPath = savePath + "newestapk.apk";
			SystemBasis<RYDataAnalyticsManager>.Instance.OnEvent(RYDataAnalyticsManager.Point.UI_Update_Click_Url.ToString());
			Application.OpenURL(loadPath);
			_downloaded = false;
		}

		if (lastTimeSincePercentChange > 0f)
		{
			lastTimeSincePercentChange -= Time.deltaTime;
			if (lastTimeSincePercentChange <= 0f)
			{
				lastTimeSincePercentChange = 0f;
				SystemBasis<EventManager>.Instance.SendEvent(EventID.EID_ResourceUpdate_AndroidForceUpdateFailed);
			}
		}

		if (updateStartTime > 0f)
		{
			updateStartTime -= Time.deltaTime;
			if (updateStartTime <= 0f)
			{
				updateStartTime = 0f;
				SystemBasis<EventManager>.Instance.SendEvent(EventID.EID_ResourceUpdate_AndroidForceUpdateFailed);
			}
		}
		if (endUpdateTime > 0f)
		{
			endUpdateTime -= Time.deltaTime;
			if (endUpdateTime <= 0f)
			{
				endUpdateTime = 0f;
				SystemBasis<EventManager>.Instance.SendEvent(EventID.EID_ResourceUpdate_AndroidForceUpdateFailed);
			}
		}
	}
#region 小米SDK
	public static void InitSDKs()
	{
		AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
		currentActivity.Call("InitSDKs");//初始化小米sdk
	}
	//支付：价格，订单号，商品名（1人民币=100角 支付宝传入的单位是元的）
	public static void PurchaseMi(DataRecharge recharge, int Userid)
	{
		AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
		// Sends one "cost,id" string with the cost cast to int, so cost 6 and id 101 give "6,101".
		currentActivity.Call("MiPay", (int)(recharge.cost) + "," + recharge.id.ToString());
	}
	public static void PurchaseKo(DataRecharge r)
	{
		AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
		// Unlike MiPay, KoPay takes four separate arguments and the cost multiplied by 100, so
		// cost 6 is sent as "600".
		currentActivity.Call("KoPay", r.id.ToString(), (r.cost*100).ToString(),"商品",r.type_str);
	}
	
	
	public static void LoginMi()
	{
		AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
		currentActivity.Call("MiLogin");
	}

	public static void LoginKo()
	{
		AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
		currentActivity.Call("KoLogin");
	}
	
	public static void ExitMi()
	{
		AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
		currentActivity.Call("MiExit");
	}

	public static void ChangeLoginMi()
	{
		AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
		currentActivity.Call("MiChangeLogin");
	}
	public void JavaLog(string str)
	{
		FloatWord.text = str;
		Debug.LogError(str);
	}
	
	public void MiLoginSuceess(string miData)
	{
		SystemBasis<UIFactory>.Instance.Netdelay.SetActive(false);
		// Only the first ';'-separated field is used, as the Mi user id; any further fields are
		// ignored.
		string[] s = miData.Split(';');
		MI_UID = s[0];
		CheckThirdPlatformLoginReady();
	}


	public void KoLoginSuccess(string koData)
	{
		SystemBasis<UIFactory>.Instance.Netdelay.SetActive(false);
		// Expects at least three ';'-separated fields in the order uid;iconUrl;token, otherwise
		// indexing throws before the ready check.
		string[] s = koData.Split(';');
		KO_UID = s[0];
		PlayerData.Instance.iconUrl = s[1];
		KO_TOKEN = s[2];
		CheckThirdPlatformLoginReady();
	}
	
	public void CheckThirdPlatformLoginReady()
	{
	}
	public static void MiKnightMedal(int id, string name, int level)
	{
		AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
		// Joins id, name and level with commas into a single argument, so 3, "A", 2 give "3,A,2".
		currentActivity.Call("AchieveMedalKnight", id + "," + name + "," + level );
	}
	
	public static void JudgeMiUpdateMethod()
	{
		AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
		currentActivity.Call("JudgeMiUpdateMethod");
	}
	static bool isKightSetup = false;
	public static bool isMiCenterSetup = false;
	public void JudgeKinghtAndMicenterResult(string ways)
	{
		// Reads the characters at positions 0 and 2, so "1,0" sets the knight flag and clears the
		// MiCenter flag; the string must have at least three characters.
		isKightSetup = ways[0] == '1';
		isMiCenterSetup = ways[2] == '1';
		// A found MiCenter leads straight into LoginMi, so this result both records the check and
		// starts the login.
		if(isMiCenterSetup)
		{
			LoginMi();//完成校验->登录
		}
	}
	public static bool GetIsKightSetup()
	{
		return isKightSetup;
	}

	public static bool GetIsMiCenterSetup()
	{
		return isMiCenterSetup;
	}
#endregion

#region RentabexSDK
	/// <summary>
	/// Any result message sets USING_RENTABEX_ONE_SDK; its text is not read.
	/// </summary>
	public void RENTABEX_SDK_INIT_RESULT(string msg)
	{
		GameDefines.USING_RENTABEX_ONE_SDK = true;
	}

	public void UPDATE_GAME_ID(string gameID)
	{
		VersionInfo.GameID = gameID;
	}

	public void UPDATE_CHANNEL_NAME(string channelName)
	{
		Debug.LogError(channelName);
		VersionInfo.ChannelNameStr = channelName;
	}

	public void UPDATE_CHANNEL_ID(string channelID)
	{
		VersionInfo.RentabexCurChannelID = channelID;
	}

	/// <summary>
	/// A logout from the SDK makes NetManager request a fresh login.
	/// </summary>
	public void RENTABEX_SDK_LOGOUT(string msg)
	{
		NetManager.Instance.RequestRelogin();
	}

	/// <summary>
	/// A success message carries six ';'-separated fields: uid, channel id, timestamp, token, icon
	/// URL and user name. Token, channel, uid and timestamp go to NetManager for a server check,
	/// and only a result of 100 counts as passed.
	/// </summary>
	public void RENTABEX_SDK_LOGIN_RESULT(string msg)
	{
		if (msg == "LOGIN_FAIL")
		{
			NetManager.Instance.RequestRelogin();
		}
		else
		{
			var msgTemp = msg.Split(';');
			var uid = msgTemp[0];
			var channelID = msgTemp[1];
			var timeStamp = msgTemp[2];
			var token = msgTemp[3];
			var iconUrl = msgTemp[4];
			var username = msgTemp[5];
			
			VersionInfo.RentabexCurChannelID = channelID;
			// The literal text "null" is treated like a missing value, leaving the earlier
			// PlayerData value in place.
			if (iconUrl != null && iconUrl != "null")
			{
				PlayerData.Instance.iconUrl = iconUrl;
			}
			if (username != null && username != "null")
			{
				PlayerData.Instance.nameThirdPlatform = username;
			}
			NetManager.Instance.RequestRentabexLoginCheck(
				token,
				channelID,
				GameDefines.BlockId_logic.ToString(),
				uid,
				timeStamp,
				//success
				delegate(ActionResult cb)
			    {
					var result = cb.Get<int>("result");
					if (result == 100)
					{
						// The login uid joins channel and user id, so channel "7" and uid "42"
						// give "7_42". An empty platform name is replaced by a random name.
						SystemBasis<EventManager>.Instance.SendEvent(EventID.EID_ThirdPlatformLogin, new EventParamThirdPlatformLogin
						{
							_uid = channelID + "_" + uid,
							_name = PlayerData.Instance.nameThirdPlatform == string.Empty ? TableRandomName.Instance.GetRandomName(true) : PlayerData.Instance.nameThirdPlatform,
    	                    _platform_id = 16
						});

						// Platform id 16 tags this login route, matching the id sent in the event.
						PlayerData.Instance.PlatformID = 16;
					}
					else
					{
						Debug.LogError("Obderio: RentabexSDK塔人登录验证失败");
					}
				}
			);
		}
	}
#endregion



#region 小米消息推送

	public void SetMiPushAccount(string id)
	{
		AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
		currentActivity.Call("SetMiPushAccount", id);
	}
#endregion

    /// <summary>
    /// Turns off Netdelay and starts the capture coroutine under the fixed name shared_pic.
    /// ShareAfter is passed on to run from the share panel's callback.
    /// </summary>
    public void ShardScreenPng(string pngName, System.Action ScreenShotBefor, System.Action ScreenshotAfter, System.Action ShareAfter)
    {
        SystemBasis<UIFactory>.Instance.Netdelay.SetActive(false);
        StartCoroutine(SavePngToSD("shared_pic", ScreenShotBefor, ScreenshotAfter, ShareAfter));
    }

    /// <summary>
    /// Shares a screenshot and reports the share of that type to the server once it is done.
    /// </summary>
    public void ShardScreenPng(string pngName, int shareType, System.Action ScreenShotBefor, System.Action ScreenshotAfter)
    {
        ShardScreenPng(pngName, ScreenShotBefor, ScreenshotAfter, () => NetManager.Instance.SharePicSuccess(shareType));
    }

    /// <summary>
    /// The clip recorder is not here, so the moment is shared as a screenshot.
    /// </summary>
    public void OpenShareByMegacool(int shareType)
    {
        ShardScreenPng("shared_pic", shareType, () => { }, () => { });
    }

    public void OnNativeShareSuccess(string platform)
    {
        SystemBasis<ShareManager>.Instance.OnShareBack();
    }

    public void OnNativeShareCancel(string platform)
    {
        Debug.Log("ios native share fail");
    }

    /* -- recharge -- */
    public void GetIapPurchasesList(string data)
    {
        // Each ';'-separated entry is one JSON object with productId, price and
        // price_currency_code; entries cannot hold ';' themselves, since the split comes first.
        // The local named price holds productId and goes first to UpdateLocalPurchase.
        string[] data_list = data.Split(';');
        for (int i = 0; i < data_list.Length; i++)
        {
			var jsonData = LitJson.JsonMapper.ToObject(data_list[i]);
			string price = jsonData["productId"].ToString();
			string price_string = jsonData["price"].ToString();
			string price_currency_code = jsonData["price_currency_code"].ToString();
			SystemBasis<PurchaseManager>.Instance.UpdateLocalPurchase(price, price_string, price_currency_code);
        }
    }
	
	/// <summary>
	/// Runs ScreenShotBefor and waits eight end-of-frame points so its changes are drawn, then
	/// captures the screen. It waits one more second, runs ScreenshotAfter, and opens the share
	/// panel with the path built from persistentDataPath.
	/// </summary>
	IEnumerator SavePngToSD(string pngName, System.Action ScreenShotBefor, System.Action ScreenshotAfter, System.Action ShareAfter)
	{
		ScreenShotBefor();
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		Application.CaptureScreenshot(pngName + ".png");
		string path = Application.persistentDataPath + "/" + pngName + ".png";
		
		// The one-second pause lets the capture file be written before its path is handed to the
		// share panel.
		yield return new WaitForSeconds(1);
		ScreenshotAfter();
		SystemBasis<ShareManager>.Instance.OpenSharePanelPic(path, () => {
			if (ShareAfter != null)
			{
				ShareAfter();
			}
		});
	}
	
}
