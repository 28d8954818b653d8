/*
 * Drives the resource-update panel, which switches between a bulletin view and a progress view and
 * shows a confirm dialog whose button action is rebuilt for each request. While the panel is open
 * it listens for update events: handlers are registered in OnPanelOpen and removed in
 * OnPanelClose. Awake sets the label texts in Chinese or English from GameConfige.languageType.
 * Confirming the bulletin records an analytics point, sends EID_BulletinDisplayEnd and closes the
 * panel; receiving that event also closes it. Progress events carry a ResourceUpdateInfoDisplay,
 * whose _progress sets both the bar width and the percentage label.
 */
using UnityEngine;
/// <summary>
/// 资源更新提示
/// </summary>
public class ResourceUpdateCabinet : UIBasicPanel
{
    public UIPanel _res_update_panel;
    public UILabel _res_update_msg;
    public UISprite _res_update_progress;

    //bulletin
    public UIPanel _bulletin_panel;
    public UILabel _bulletin_title;
    public UILabel _bulletin_msg;
    public UILabel _bulletin_msg_2;

    public UIScrollView _scrollview;
    public UIButton _confirmBtn;

    public UILabel _confirmBtmLabel;
    public UILabel _title;

    //申请新版本
    public UIWidget _applyUpdateWidget;
    public UILabel _applyUpdateMsg;
    public UIButton _confirm_update_btn;
    public UILabel _confirm_update_btn_label;
    public UIButton _reject_update_btn;
    public UILabel _reject_update_btn_label;

    public Transform _ingnoreBulletin;

    public Transform bt_updatefailed;

    public ResourceUpdateCabinet()
    {
        _resID = EUIResID.UIID_ResourceUpdateCabinet;
    }

    public override void Awake()
    {
        base.Awake();

        // NGUI resolves this delegate by method name, so renaming HandleConfirm breaks the binding
        // without a compile error.
        EventDelegate GotoCallBack = new EventDelegate(this, "HandleConfirm");
        _confirmBtn.onClick.Add(GotoCallBack);

        // Shown only after a forced-update failure event; it opens the normal download page.
        UIEventListener.Get(bt_updatefailed.gameObject).onClick = (g) =>
        {
            Application.OpenURL(VersionInfo.DownloadUrlNormal);
        };

        if (GameConfige.languageType == LanguageType.中文简体)
        {
            _title.text = "更新";
            _confirmBtmLabel.text = "确定";

            _bulletin_title.text = "公告";

            _confirm_update_btn_label.text = "确定";
            _reject_update_btn_label.text = "取消";
        }
        else
        {
            _title.text = "Update";
            _confirmBtmLabel.text = "Ok";

            _bulletin_title.text = "Bulletin";

            _confirm_update_btn_label.text = "Ok";
            _reject_update_btn_label.text = "Cancel";
        }


        // Only the confirm button is offered in the apply dialog.
        _reject_update_btn.gameObject.SetActive(false);
        UIEventListener.Get(_ingnoreBulletin.gameObject).onClick = (go) =>
        {
            // Stores 0 under "SHOW_BULLETIN", hides the ignore button and records the analytics
            // point.
            PlayerPrefs.SetInt("SHOW_BULLETIN", 0);
            _ingnoreBulletin.gameObject.SetActive(false);
            SystemBasis<RYDataAnalyticsManager>.Instance.OnEvent(RYDataAnalyticsManager.Point.BulletinIgnore.ToString(), null);
        };

        // The child path "DialogSprite/LB_Vision" must exist under the bulletin panel, or
        // GetComponent is called on null.
        _bulletin_panel.transform.Find("DialogSprite/LB_Vision").GetComponent<UILabel>().text = "版本 " + Util.GetGameVersion();
    }

    public override void Start()
    {
        base.Start();
        // The apply dialog stays hidden until an apply event arrives.
        DisplayUpdateApplyDialog(false);
    }

    void DisplayUpdateApplyDialog(bool show)
    {
        _applyUpdateWidget.gameObject.SetActive(show);
    }

    void HandleForceUpdateFailed( EventParam p)
    {
        bt_updatefailed.gameObject.SetActive(true);
    }
    public override void OnPanelOpen(UIPanelOpenParamter param)
    {
        base.OnPanelOpen(param);

        SystemBasis<EventManager>.Instance.RegisterEvent(EventID.EID_ResourceUpdate_ProgressMSG, new EventCallBack(HandleUpdateProgressMSG), false); //进度信息等
        SystemBasis<EventManager>.Instance.RegisterEvent(EventID.EID_ResourceUpdate_ShowBulletin, new EventCallBack(HandleShowBulletin), false); ;//显示公告
        SystemBasis<EventManager>.Instance.RegisterEvent(EventID.EID_BulletinDisplayEnd, new EventCallBack(HandleBulletinEnd), false); ;
        SystemBasis<EventManager>.Instance.RegisterEvent(EventID.EID_ResourceUpdate_Apply, new EventCallBack(HandleResourceUpdateApply), false); ; //执行更新
        SystemBasis<EventManager>.Instance.RegisterEvent(EventID.EID_ResourceUpdate_ApplyForceDownloadApk, new EventCallBack(HandleResourceUpdateApplyForceApk), false); ;
        SystemBasis<EventManager>.Instance.RegisterEvent(EventID.EID_ResourceUpdate_UpdateInfo, new EventCallBack(HandleShowBulletingUpdateInfo), false); ;
        SystemBasis<EventManager>.Instance.RegisterEvent(EventID.EID_ResourceUpdate_AndroidForceUpdateFailed, new EventCallBack(HandleForceUpdateFailed), false); ;
    }

    public override void OnPanelClose()
    {
        base.OnPanelClose();

        // Each registration made in OnPanelOpen has a matching removal here, with the same event
        // ID and handler method.
        SystemBasis<EventManager>.Instance.UnregisterEvent(EventID.EID_ResourceUpdate_AndroidForceUpdateFailed, new EventCallBack(HandleForceUpdateFailed), false);

        SystemBasis<EventManager>.Instance.UnregisterEvent(EventID.EID_ResourceUpdate_ProgressMSG, new EventCallBack(HandleUpdateProgressMSG), false);
        SystemBasis<EventManager>.Instance.UnregisterEvent(EventID.EID_ResourceUpdate_ShowBulletin, new EventCallBack(HandleShowBulletin), false);
        SystemBasis<EventManager>.Instance.UnregisterEvent(EventID.EID_BulletinDisplayEnd, new EventCallBack(HandleBulletinEnd), false);
        SystemBasis<EventManager>.Instance.UnregisterEvent(EventID.EID_ResourceUpdate_Apply, new EventCallBack(HandleResourceUpdateApply), false);
        SystemBasis<EventManager>.Instance.UnregisterEvent(EventID.EID_ResourceUpdate_ApplyForceDownloadApk, new EventCallBack(HandleResourceUpdateApplyForceApk), false);
        SystemBasis<EventManager>.Instance.UnregisterEvent(EventID.EID_ResourceUpdate_UpdateInfo, new EventCallBack(HandleShowBulletingUpdateInfo), false);
    }

    public override void Update()
    {
        base.Update();

    }

    public override void LateUpdate()
    {
        base.LateUpdate();
    }

    /// <summary>
    /// The bulletin and progress views are mutually exclusive; each of these two methods turns one
    /// on and the other off.
    /// </summary>
    void ShowBulletin()
    {
        _bulletin_panel.gameObject.SetActive(true);
        _res_update_panel.gameObject.SetActive(false);
    }

    void ShowUpdateMSG()
    {
        _bulletin_panel.gameObject.SetActive(false);
        _res_update_panel.gameObject.SetActive(true);
    }
    void HandleConfirm()
    {
        // Records the acceptance, then announces the bulletin end to other listeners before
        // closing.
        SystemBasis<RYDataAnalyticsManager>.Instance.OnEvent(RYDataAnalyticsManager.Point.BulletinOK.ToString(), null);

        SystemBasis<EventManager>.Instance.SendEvent(EventID.EID_BulletinDisplayEnd, null);
        Close();
    }

    void HandleBulletinEnd(EventParam p)
    {
        Close();
    }

    void HandleUpdateProgressMSG(EventParam param)
    {
        // Expects a ResourceUpdateInfoDisplay payload.
        ResourceUpdateInfoDisplay reinfo = param as ResourceUpdateInfoDisplay;
        if (!_res_update_panel.gameObject.activeInHierarchy)
        {
            _res_update_panel.gameObject.SetActive(true);
        }
        _res_update_msg.text = reinfo._msg;
        // _progress is a 0–1 fraction scaled to a full width of 1509; 0.5 gives 754.5, which is
        // truncated to 754 and shown as "50%".
        _res_update_progress.width = (int)(reinfo._progress * 1509);
        // The percentage label is found as the sibling "LB_Percent" under the bar's parent.
        _res_update_progress.transform.parent.Find("LB_Percent").GetComponent<UILabel>().text = (int)(reinfo._progress * 100) + "%";
    }

    void HandleShowBulletin(EventParam param)
    {
        ShowBulletin();
        this._bulletin_msg.text = SystemBasis<ResourceUpdateHelper>.Instance.BulletinMSG;
        // Resets the scroll view after the text changes.
        _scrollview.ResetPosition();
    }

    void HandleShowBulletingUpdateInfo(EventParam param)
    {
        this._bulletin_msg_2.text = SystemBasis<ResourceUpdateHelper>.Instance.BulletingMSG2;

    }

    void HandleResourceUpdateApply(EventParam param)
    {
        ResourceUpdateInfoDisplay reinfo = param as ResourceUpdateInfoDisplay;

        // Both apply handlers share this button, so earlier delegates are cleared to keep only the
        // current action.
        _confirm_update_btn.onClick.Clear();
        EventDelegate GotoCallBack = new EventDelegate(delegate()
        {
            // Confirming starts the resource update and hides the dialog; the progress view stays
            // visible.
            SystemBasis<ResourceUpdateHelper>.Instance.ConfirmResourceUpdate();

            DisplayUpdateApplyDialog(false);
        }
        );
        _confirm_update_btn.onClick.Add(GotoCallBack);

        _applyUpdateMsg.text = reinfo._msg;
        ShowUpdateMSG();
        DisplayUpdateApplyDialog(true);
    }


    void HandleResourceUpdateApplyForceApk(EventParam param)
    {
        ResourceUpdateInfoDisplay reinfo = param as ResourceUpdateInfoDisplay;
        _confirm_update_btn.onClick.Clear();
        EventDelegate GotoCallBack = new EventDelegate(delegate()
        {
            SystemBasis<RYDataAnalyticsManager>.Instance.OnEvent(RYDataAnalyticsManager.Point.UI_Update_Begin.ToString(), null);
            // The event name is the point name with PlayerData.Instance.NewVersion appended.
            SystemBasis<RYDataAnalyticsManager>.Instance.OnEvent(RYDataAnalyticsManager.Point.UI_ForceUpgrade_Agree_.ToString() + PlayerData.Instance.NewVersion, null);

            // The APK update goes through the ThirdPlatformSDKManager component on GameRoot.Root.
            GameRoot.Root.GetComponent<ThirdPlatformSDKManager>().UpdateApk();

            DisplayUpdateApplyDialog(false);
        }
        );
        _confirm_update_btn.onClick.Add(GotoCallBack);

        _applyUpdateMsg.text = reinfo._msg;
        ShowUpdateMSG();
        DisplayUpdateApplyDialog(true);
    }
}
