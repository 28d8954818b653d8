/*
 * Drives the login and registration panel: Awake wires each button to a handler, and the handlers
 * send account, guest, registration or third-party login requests through NetManager, the SDKs or
 * EventManager. Results return through callbacks such as onLoginCallBack, RegistNewSuccess and
 * FBAuthCallback. When the panel opens, OnPanelOpen calls InitRegister, which refills the saved
 * account fields from PlayerPrefs. If a "login_mode" key exists, InitRegister replays that login
 * automatically behind the t_autologin view. The forms fr_Login, fr_Login_Main and fr_Regist are
 * switched on and off by these handlers, so the order of the SetActive calls decides which form
 * the user sees.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Facebook.Unity;
using System.IO;
using System.Text.RegularExpressions;

[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class UI_Register : UIBasicPanel
{
    /// <summary>
    /// These values are saved as ints under "login_mode" and cast back in InitRegister's switch, so
    /// existing numbers must keep their meaning. A saved number with no matching case reaches the
    /// switch's default branch, which shows fr_Login_Main.
    /// </summary>
    public enum LoginMode
    {
        passport = 0,
        wechat = 1,
        wechat_friends = 2,
        qq = 3,
        fb = 5,
        gp = 17,
        gc = 18,
        guest = 100,
    }
    public UI_Register() : base()
    {
        _resID = EUIResID.UIID_Register;
    }
    public UILabel lb_pid;
    public UILabel lb_pwd;
    public UILabel lb_reg_pid;
    public UILabel lb_reg_pwd;
    public UILabel lb_reg_pwd_confirm;
    public UILabel lb_invater_id;
    public Transform bt_Guest;
    public Transform bt_User;
    public Transform bt_OpenRegist;
    public Transform bt_CancelRegist;
    public Transform bt_Regist;
    public Transform bt_OpenUser;
    public Transform bt_OtherLogin;
    public Transform t_autologin;
    public Transform bt_ChooseServer;
    public Transform fr_Login;
    public Transform fr_Regist;
    public Transform qq_login;
    public Transform wx_login;
    public Transform faceBook_login;
    public Transform gp_login;
    public Transform gamecenter_login;
    public Transform fr_Login_Main;
    public Transform init_sdks;
    public Transform showAd;
    public Transform requestAd;
    public Transform init_unityads;
    public Transform show_unityads;
    public Transform show_ad_all;
    /// <summary>
    /// 【游客】
    /// </summary>
    /// <param name="go"></param>
    void ClickedGuest(GameObject go)
    {
        // Sends the device GUID with the block id; no callback is passed from here.
        NetManager.Instance.RequestGuestLogin(GameDefines.GUID, GameDefines.BlockId);


    }

    /// <summary>
    /// Static one-shot flag that other code can set; the next time the account form opens, its
    /// fields are reset once and the flag is cleared.
    /// </summary>
    public static bool CLEAR_LOGIN_PASSPORT = false;
    void ClickedOpenUserLogin(GameObject go)
    {
        fr_Login.gameObject.SetActive(true);
        fr_Login_Main.gameObject.SetActive(false);

        // The flag is cleared before the fields are reset, so later openings keep whatever the
        // user typed.
        if (CLEAR_LOGIN_PASSPORT)
        {
            CLEAR_LOGIN_PASSPORT = false;
            lb_pid.text = Util.GetLanguageStr(2507);
            lb_pwd.GetComponent<UIInput>().value = string.Empty;
            lb_pwd.text = Util.GetLanguageStr(2508);
            lb_pid.GetComponent<UIInput>().RemoveFocus();
            lb_pwd.GetComponent<UIInput>().RemoveFocus();
        }
    }

    void ClickedOpenOtherLogin(GameObject go)
    {
        fr_Login.gameObject.SetActive(false);
        fr_Login_Main.gameObject.SetActive(true);
    }

    /// <summary>
    /// 【帐号登录】
    /// </summary>
    /// <param name="go"></param>
    void ClickedUser(GameObject go)//帐号登录
    {
        string pid = lb_pid.text;
        // The id comes from the label text, but the password comes from the UIInput value;
        // ClickedOpenUserLogin sets the password label text and value separately, so the two can
        // differ.
        string pwd = lb_pwd.GetComponent<UIInput>().value;

        // Saved before the block suffix is appended, so InitRegister refills the form with the
        // bare id.
        PlayerPrefs.SetString("passport_id", pid);
        PlayerPrefs.SetString("password", pwd);

        // "D2" pads the block id to at least two digits: id "abc" with BlockId 3 becomes "abc03",
        // and BlockId 12 gives "abc12".
        pid = pid + GameDefines.BlockId.ToString("D2");

        NetManager.Instance.RequestLogin(pid, pwd, onLoginCallBack);
        PlayerData.Instance.PlatformID = (int)PLATFORM_ID_ENUM.PID_BRADELOR;
        // With passport mode saved, the next InitRegister calls ClickedUser(null). The handler
        // never reads go, so null is accepted.
        PlayerPrefs.SetInt("login_mode", (int)LoginMode.passport);
    }

    /// <summary>
    /// Replays a third-party login with the id and password that InitRegister loaded into the form.
    /// Unlike ClickedUser, it appends no block suffix and sets neither PlatformID nor login_mode;
    /// InitRegister sets PlatformID before calling it.
    /// </summary>
    private void ThirdPlatformAutoLogin()
    {
        string pid = lb_pid.text;
        string pwd = lb_pwd.GetComponent<UIInput>().value;

        PlayerPrefs.SetString("passport_id", pid);
        PlayerPrefs.SetString("password", pwd);

        NetManager.Instance.RequestLogin(pid, pwd, onLoginCallBack);
    }

    void onLoginCallBack(ActionResult actionResult)
    {
        // A Login_Result above zero counts as success and needs no work here. Zero or below shows
        // an error text and hides the auto-login indicator.
        int result = actionResult.Get<int>("Login_Result");
        if (result > 0)
        {

        }
        else
        {
            FloatWord.text = Util.GetLanguageStr(20004);

            t_autologin.gameObject.SetActive(false);
            // After a failed automatic login both forms can be hidden, because InitRegister turned
            // off fr_Login_Main; showing it here keeps a way to log in on screen.
            if (!fr_Login.gameObject.activeInHierarchy && !fr_Login_Main.gameObject.activeInHierarchy)
            {
                fr_Login_Main.gameObject.SetActive(true);
            }
        }
    }

    void WriteInLocal(string info)
    {
        // FileMode.Create truncates any existing file, so each call leaves only the one line given
        // by info, in a file relative to the working directory.
        FileStream fs = new FileStream("ai_formation.txt", FileMode.Create);
        StreamWriter sw = new StreamWriter(fs);
        sw.WriteLine(info);
        sw.Flush();
        sw.Close();
        fs.Close();
    }

    void ClickReturnChooseServer(GameObject go)
    {
        NetManager.Instance.RequestRelogin();
    }

    /// <summary>
    /// 【注册帐号】
    /// </summary>
    /// <param name="go"></param>
    void ClickedRegist(GameObject go)//注册
    {
        string pid = lb_reg_pid.GetComponent<UIInput>().value;
        string pwd = lb_reg_pwd.GetComponent<UIInput>().value;
        string pwd_confirm = lb_reg_pwd_confirm.GetComponent<UIInput>().value;
        // Checks run in this order: the id must match the phone or email pattern, then the two
        // passwords must match, then the password must be at least 6 characters. The first check
        // that fails shows its message and returns.
        bool pidFormat = false;
        //检测手机号

        pidFormat = IsHandset(pid);
        if (!pidFormat)
        {
            pidFormat = IsEmail(pid);
        }
        if (!pidFormat)
        {
            FloatWord.text = Util.GetLanguageStr(20031);
            return;
        }
        if (!pwd.Equals(pwd_confirm))
        {
            FloatWord.text = Util.GetLanguageStr(20032);
            return;
        }

        if (pwd.Length < 6)
        {
            FloatWord.text = Util.GetLanguageStr(20029);
            return;
        }

        // If both guest keys are saved, a yes/no dialog is shown. One of its actions registers
        // with GameDefines.GuestUserID and the other passes 0, the same value used when no guest
        // keys exist.
        if (PlayerPrefs.HasKey("guest_guid") && PlayerPrefs.HasKey("guest_user_id"))
        {
            Util.ShowMessageYesNo(TipType.OkayAndCancel, Util.GetLanguageStr(20051), null, () =>
            {
                NetManager.Instance.RequestRegistPlayer(pid, pwd, GameDefines.GuestUserID, RegistNewSuccess);
            }, null, () =>
            {
                NetManager.Instance.RequestRegistPlayer(pid, pwd, 0, RegistNewSuccess);
            });
        }
        else
        {

            NetManager.Instance.RequestRegistPlayer(pid, pwd, 0, RegistNewSuccess);
        }
    }

    public bool IsHandset(string str_handset)
    {
        // The pattern is anchored only at the start. For "13812345678", the leading '1' matches
        // [1]+, '3' matches the class, and the nine digits "812345678" satisfy \d{9}.
        return Regex.IsMatch(str_handset, @"^[1]+[3,5,8,7]+\d{9}");
    }

    public bool IsEmail(string str_Email)
    {
        return Regex.IsMatch(str_Email, @"^\w+([-+.]\w+)*@\w+([-.]\w+)*\.\w+([-.]\w+)*$");
    }
    public static bool REGISTER_OKAY = false;//是否注册成功标志位，如果这个标志位被打开，说明游客登录已完成
    void ClickedOpenRegist(GameObject go)//打开注册界面
    {
        fr_Login.gameObject.SetActive(false);
        fr_Regist.gameObject.SetActive(true);
    }

    void ClickedCancelRegist(GameObject go)//取消注册
    {
        fr_Login.gameObject.SetActive(true);
        fr_Regist.gameObject.SetActive(false);
    }



    /// <summary>
    /// A negative userid returns without any message. Otherwise it logs in with GameDefines.Pid and
    /// GameDefines.Password, not the pid and pwd typed in ClickedRegist, and appends the same
    /// two-digit block suffix as ClickedUser. No callback is passed, so onLoginCallBack does not
    /// run and login_mode is not saved.
    /// </summary>
    void RegistNewSuccess(ActionResult result)
    {
        int userid = result.Get<int>("userid");
        if (userid < 0)
        {
            return;
        }

        string pass = GameDefines.Password;
        string user = GameDefines.Pid + GameDefines.BlockId.ToString("D2");
        PlayerData.Instance.PlatformID = (int)PLATFORM_ID_ENUM.PID_BRADELOR;
        NetManager.Instance.RequestLogin(user, pass);
    }



    public override void Awake()
    {
        base.Awake();

        // Every button Transform must be assigned on the prefab; a null one makes the .gameObject
        // access throw and stops the rest of Awake.
        UIEventListener.Get(bt_Guest.gameObject).onClick = ClickedGuest;
        UIEventListener.Get(bt_User.gameObject).onClick = ClickedUser;
        UIEventListener.Get(bt_OpenRegist.gameObject).onClick = ClickedOpenRegist;
        UIEventListener.Get(bt_CancelRegist.gameObject).onClick = ClickedCancelRegist;
        UIEventListener.Get(bt_Regist.gameObject).onClick = ClickedRegist;
        UIEventListener.Get(bt_OpenUser.gameObject).onClick = ClickedOpenUserLogin;
        UIEventListener.Get(bt_OtherLogin.gameObject).onClick = ClickedOpenOtherLogin;
        UIEventListener.Get(bt_ChooseServer.gameObject).onClick = ClickReturnChooseServer;


        // Each third-party button starts an SDK login and then shows the waiting tip. For
        // Facebook, FBAuthCallback hides the tip again if the login is cancelled.
        UIEventListener.Get(qq_login.gameObject).onClick = (GameObject go) =>
        {
            ThirdPlatformSDKManager.AndroidLoginQQ();
            SystemBasis<UIFactory>.Instance.TipPanel.GetComponent<UI_Tips>().ShowThirdplatformLoginWaiting();
        };

        UIEventListener.Get(wx_login.gameObject).onClick = (GameObject go) =>
        {
            ThirdPlatformSDKManager.AndroidLoginWechat();
            SystemBasis<UIFactory>.Instance.TipPanel.GetComponent<UI_Tips>().ShowThirdplatformLoginWaiting();
        };

        UIEventListener.Get(faceBook_login.gameObject).onClick = (GameObject go) =>
        {
            fbLogin();
            SystemBasis<UIFactory>.Instance.TipPanel.GetComponent<UI_Tips>().ShowThirdplatformLoginWaiting();
        };

        UIEventListener.Get(gp_login.gameObject).onClick = (GameObject go) =>
        {
            googleLogin();
            SystemBasis<UIFactory>.Instance.TipPanel.GetComponent<UI_Tips>().ShowThirdplatformLoginWaiting();
        };

        UIEventListener.Get(gamecenter_login.gameObject).onClick = (GameObject go) =>
        {
            gamecenterLogin();
            SystemBasis<UIFactory>.Instance.TipPanel.GetComponent<UI_Tips>().ShowThirdplatformLoginWaiting();
        };
        // The ad buttons pass the call straight to AdManager; the ShowAd completion callback only
        // writes a log line.
        UIEventListener.Get(init_sdks.gameObject).onClick = g =>
          {
              SystemBasis<AdManager>.Instance.init_colonyads();
          };
        UIEventListener.Get(showAd.gameObject).onClick = g =>
        {
            SystemBasis<AdManager>.Instance.play_colonyad();
        };
        UIEventListener.Get(requestAd.gameObject).onClick = g =>
        {
            SystemBasis<AdManager>.Instance.request_colonyad();
        };
        UIEventListener.Get(init_unityads.gameObject).onClick = g =>
        {
            SystemBasis<AdManager>.Instance.init_unityads();
        };
        UIEventListener.Get(show_unityads.gameObject).onClick = g =>
        {
            SystemBasis<AdManager>.Instance.show_unityads();
        };
        UIEventListener.Get(show_ad_all.gameObject).onClick = g =>
        {
            SystemBasis<AdManager>.Instance.ShowAd(1, () => {
                Debug.LogError("unity 聚合 finished");
            });
        };
        if (GameConfige.languageType == LanguageType.中文简体 || GameConfige.languageType == LanguageType.中文正體)
        {
            base.transform.Find("an_center/bg/title/title_1").GetComponent<UISprite>().spriteName = "title_CN";

        }
        else
        {
            base.transform.Find("an_center/bg/title/title_1").GetComponent<UISprite>().spriteName = "title_CN";

        }
        // The two buttons stay visible only when the matching GameDefines install flag is true.
        qq_login.gameObject.SetActive(GameDefines.QQInstalled);
        wx_login.gameObject.SetActive(GameDefines.WXInstalled);

    }

    public override void Start()
    {
        base.Start();

    }
    /// <summary>
    /// 初始化注册界面
    /// </summary>
    private void InitRegister()
    {
        // Loads the credentials that ClickedUser and ThirdPlatformAutoLogin saved, so the replayed
        // logins below send the same values.
        if (PlayerPrefs.HasKey("passport_id"))
        {
            lb_pid.text = PlayerPrefs.GetString("passport_id");
        }

        if (PlayerPrefs.HasKey("password"))
        {
            lb_pwd.GetComponent<UIInput>().value = PlayerPrefs.GetString("password");
        }
        SystemBasis<RYDataAnalyticsManager>.Instance.OnEvent(RYDataAnalyticsManager.Point.LoginBegin.ToString());

        // With this SDK enabled, all three forms are hidden and login goes to the SDK. Returning
        // early also skips the auto-login replay and the APPLE_AUDIT override below.
        if (GameDefines.USING_RENTABEX_ONE_SDK)
        {
            fr_Login_Main.gameObject.SetActive(false);
            fr_Regist.gameObject.SetActive(false);
            fr_Login.gameObject.SetActive(false);
            RentabexSDKManager.getInstance().RENTABEX_SDK_LOGIN();
            return;
        }


        if (PlayerPrefs.HasKey("login_mode"))
        {
            t_autologin.gameObject.SetActive(true);
            fr_Login_Main.gameObject.SetActive(false);
            // Third-party modes set PlatformID and then resend the saved credentials. Passport
            // mode goes through ClickedUser, which saves the prefs again and adds the block
            // suffix.
            switch ((LoginMode)PlayerPrefs.GetInt("login_mode"))
            {
                case LoginMode.guest:
                    NetManager.Instance.RequestGuestLogin(GameDefines.GUID, GameDefines.BlockId);
                    break;
                case LoginMode.qq:
                    PlayerData.Instance.PlatformID = (int)PLATFORM_ID_ENUM.PID_QQ;
                    ThirdPlatformAutoLogin();
                    break;
                case LoginMode.wechat:
                    PlayerData.Instance.PlatformID = (int)PLATFORM_ID_ENUM.PID_WECHAT;
                    ThirdPlatformAutoLogin();
                    break;
                case LoginMode.fb:
                    PlayerData.Instance.PlatformID = (int)PLATFORM_ID_ENUM.PID_FB;
                    ThirdPlatformAutoLogin();
                    break;
                case LoginMode.gp:
                    PlayerData.Instance.PlatformID = (int)PLATFORM_ID_ENUM.PID_GP;
                    ThirdPlatformAutoLogin();
                    break;
                case LoginMode.gc:
                    PlayerData.Instance.PlatformID = (int)PLATFORM_ID_ENUM.PID_GC;
                    ThirdPlatformAutoLogin();
                    break;
                case LoginMode.passport:
                    ClickedUser(null);
                    break;
                default:
                    t_autologin.gameObject.SetActive(false);
                    fr_Login_Main.gameObject.SetActive(true);
                    break;
            }
        }
        else
        {
            // With no saved mode, the listed channels show the main login form. googleLogin then
            // runs unless IS_RELOGIN_NOW is 1; googleLogin falls back to a guest login when no
            // user id is known.
            if (VersionInfo.CurChannel == GameDefines.Channels._taldarel || VersionInfo.CurChannel == GameDefines.Channels.AppStore || VersionInfo.CurChannel == GameDefines.Channels.GooglePlay)
            {
                t_autologin.gameObject.SetActive(false);
                fr_Login_Main.gameObject.SetActive(true);
            }
            bool isGameReLogin = PlayerPrefs.GetInt("IS_RELOGIN_NOW") == 1;
            if (isGameReLogin == false)
            {

                googleLogin();
            }
            else
            {
                // The relogin flag is reset to 0, so the next opening tries googleLogin again; for
                // now the buttons stay up for a manual choice.
                PlayerPrefs.SetInt("IS_RELOGIN_NOW", 0);
                faceBook_login.gameObject.SetActive(GameDefines.OPEN_FACEBOOK_LOGIN);
                gp_login.gameObject.SetActive(true);
            }
        }


        // This runs last, so it overrides the visibility set above: the account form shows and the
        // other-login button hides. Any automatic login request started above has already been
        // sent.
        if (GameDefines.APPLE_AUDIT)
        {
            fr_Login.gameObject.SetActive(true);
            fr_Login_Main.gameObject.SetActive(false);
            bt_OtherLogin.gameObject.SetActive(false);
        }
    }


    /// <summary>
    /// Achievements are released and a server-time request is sent before InitRegister, which may
    /// send login requests at once. The leave point and the MD5 check follow.
    /// </summary>
    public override void OnPanelOpen(UIPanelOpenParamter param)
    {
        base.OnPanelOpen(param);
        SystemBasis<AchievementManager>.Instance.Release();
        NetManager.Instance.RequestServerTime();
        InitRegister();
        GameDefines._LeavePoint = 11;
        GameRoot.Root.CheckMD5();
    }

    public override void OnPanelClose()
    {
        base.OnPanelClose();
    }

    public override void OnShow()
    {
        base.OnShow();
    }

    public override void OnHide()
    {
        base.OnHide();
    }

    public override void LateUpdate()
    {
        base.LateUpdate();
    }

    public override void Update()
    {
        base.Update();
    }

    /// <summary>
    /// Checks FB.IsLoggedIn rather than reading fields of result. On success it saves fb mode and
    /// sends EID_ThirdPlatformLogin with uid "FB-" plus the token's user id and a random name; the
    /// permission loop only logs. Otherwise it hides the waiting tip by calling
    /// ShowThirdplatformLoginWaiting(false).
    /// </summary>
    void FBAuthCallback(ILoginResult result)
    {

        if (FB.IsLoggedIn)
        {
            Debug.LogError("Facebook :User login");
            AccessToken token = AccessToken.CurrentAccessToken;
            Debug.LogError("Facebook userid:" + token.UserId);
            foreach (string perm in token.Permissions)
            {
                Debug.Log(perm);
            }
            PlayerPrefs.SetInt("login_mode", (int)LoginMode.fb);

            var ep = new EventParamThirdPlatformLogin()
            {
                _uid = "FB-" + token.UserId,
                _name = TableRandomName.Instance.GetRandomName(true),
                _platform_id = (int)PLATFORM_ID_ENUM.PID_FB
            };

            SystemBasis<EventManager>.Instance.SendEvent(EventID.EID_ThirdPlatformLogin, ep);

            PlayerData.Instance.PlatformID = (int)PLATFORM_ID_ENUM.PID_FB;
        }
        else
        {
            Debug.LogError("Facebook :User cancelled login");
            SystemBasis<UIFactory>.Instance.TipPanel.GetComponent<UI_Tips>().ShowThirdplatformLoginWaiting(false);
        }
    }
    private void fbLogin()
    {
        // Asks for read permissions only; FBAuthCallback receives the outcome.
        var perms = new List<string>() { "public_profile", "email" };
        FB.LogInWithReadPermissions(perms, FBAuthCallback);
    }

    private void gamecenterLogin()
    {
    }

    /// <summary>
    /// If GameRoot.gpOrgcUserID is not empty, this saves gp mode and sends a login event with uid
    /// "G-" plus that id, with the name and icon URL taken from GameRoot. Otherwise it does a guest
    /// login and sets REGISTER_OKAY.
    /// </summary>
    private void googleLogin()
    {
        if (GameRoot.gpOrgcUserID.Length > 0)
        {
            PlayerPrefs.SetInt("login_mode", (int)LoginMode.gp);

            var ep = new EventParamThirdPlatformLogin()
            {
                _uid = "G-" + GameRoot.gpOrgcUserID,
                _name = GameRoot.gpOrgcUserName,
                _platform_id = (int)PLATFORM_ID_ENUM.PID_GP
            };
            SystemBasis<EventManager>.Instance.SendEvent(EventID.EID_ThirdPlatformLogin, ep);
            PlayerData.Instance.PlatformID = (int)PLATFORM_ID_ENUM.PID_GP;
            PlayerData.Instance.iconUrl = GameRoot.gpOrgcIconUrl;
        }
        else
        {
            ClickedGuest(null);
            REGISTER_OKAY = true;
        }
        return;
    }

}
