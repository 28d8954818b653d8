using UnityEngine;

/// <summary>
/// The tip panel that is always there, above every screen: the message box (text, OK and Cancel,
/// an optional input), the intro text of a screen, the third-party login wait, server notices,
/// private talk, the privacy consent, the invite-friends chest detail and the currency-lack tips.
/// </summary>
public class UI_Tips : MonoBehaviour
{
    public Transform tIntroParent;
    public Transform tBananaLack;
    public Transform tRmbDiamondLackA;
    public Transform tRmbDiamondLackB;

    /// <summary>
    /// Seconds a server notice or an incoming private talk stays up.
    /// </summary>
    private const float NOTICE_TIME = 5f;

    private TipOpenParamter _tip;
    private string _talk_name;

    void Awake()
    {
        Frame("FR_Msg").gameObject.SetActive(false);
        Frame("FR_Waiting").gameObject.SetActive(false);
        Frame("FR_Notify").gameObject.SetActive(false);
        Frame("FR_PrivateTalk").gameObject.SetActive(false);
        Frame("FR_Chat").gameObject.SetActive(false);
        Frame("FR_Privacy").gameObject.SetActive(false);
        Frame("FR_CommonReferfriends").gameObject.SetActive(false);
        if (tIntroParent != null) tIntroParent.gameObject.SetActive(false);
        if (tBananaLack != null) tBananaLack.gameObject.SetActive(false);
        if (tRmbDiamondLackA != null) tRmbDiamondLackA.gameObject.SetActive(false);
        if (tRmbDiamondLackB != null) tRmbDiamondLackB.gameObject.SetActive(false);
        SystemBasis<EventManager>.Instance.RegisterEvent(EventID.EID_ReachAchieve, ShowReachAchieve, false);
        SystemBasis<EventManager>.Instance.RegisterEvent(EventID.EID_OpenWaitInvitePanel, ShowInvite, false);
        // A login that went through (the scene changes) ends the third-party login's wait, whichever login it was.
        SystemBasis<EventManager>.Instance.RegisterEvent(EventID.EID_LoadScene, p => ShowThirdplatformLoginWaiting(false), false);
    }

    /// <summary>
    /// A friend's battle invitation (Action2013): its text in the message box for the seconds it stays open; OK or Cancel
    /// answers it (2014), the time running out closes it.
    /// </summary>
    private void ShowInvite(EventParam p)
    {
        EventOpenInvitePanel invite = (EventOpenInvitePanel)p;
        InitTip(new TipOpenParamter
        {
            Type = TipType.OkayAndCancel,
            strContent = invite.content,
            cOkayCallBack = () => AnswerInvite(true),
            cCancelCallBack = () => AnswerInvite(false)
        });
        CancelInvoke("CloseMsgPanel");
        Invoke("CloseMsgPanel", invite.time);
    }

    private void AnswerInvite(bool accept)
    {
        CancelInvoke("CloseMsgPanel");
        NetManager.Instance.RequestAcceptIntoFight(accept, PlayerData.Instance.LastInviteBattleKey, PlayerData.Instance.LastInviteBattleType);
    }

    /// <summary>
    /// An achievement reached (AchievementManager's notice, one at a time) opens the achievement pop-up.
    /// </summary>
    private void ShowReachAchieve(EventParam p)
    {
        DataAchievement data = TableAchievement.Instance.GetData(((Event_ReachAchieve)p).id);
        SystemBasis<UIFactory>.Instance.PushGamePanel(EUIResID.UIID_ReachAchieve, new AchieveFinishOpenParam
        {
            AchieveName = Util.GetLanguageStr(data.name_id),
            AchieveTempDis = Util.GetLanguageStr(data.temp_des_id),
            AchieveDis = Util.GetLanguageStr(data.des_id),
            AchieveRank = PlayerData.Instance.AchieveRank.ToString(),
            AchievePoint = data.point.ToString(),
            AchieveIcon = data.icon
        });
    }

    private Transform Frame(string name)
    {
        return transform.Find("AN_CENTER/" + name);
    }

    private void SetLabel(Transform parent, string path, string text)
    {
        parent.Find(path).GetComponent<UILabel>().text = text;
    }

    #region message box
    /// <summary>
    /// Shows the message box: OK always, Cancel for OkayAndCancel, the input when the tip takes a
    /// submit callback. A button closes the box before its callback runs, so the callback may open
    /// another tip.
    /// </summary>
    public void InitTip(TipOpenParamter param)
    {
        _tip = param;
        Transform msg = Frame("FR_Msg");
        msg.gameObject.SetActive(true);
        UILabel content = msg.Find("LB_Content").GetComponent<UILabel>();
        content.text = param.strContent;
        if (param.fontSize > 0)
        {
            content.fontSize = param.fontSize;
        }
        SetLabel(msg, "BT_Okay/LB_Label", string.IsNullOrEmpty(param.okayLabel) ? Util.GetLanguageStr(2701) : param.okayLabel);
        SetLabel(msg, "BT_Cancel/LB_Label", string.IsNullOrEmpty(param.noLabel) ? Util.GetLanguageStr(3304) : param.noLabel);
        msg.Find("BT_Cancel").gameObject.SetActive(param.Type == TipType.OkayAndCancel);
        Transform input = msg.Find("IP_Input");
        input.gameObject.SetActive(param.cSubmitCallBack != null);
        if (param.cSubmitCallBack != null)
        {
            input.GetComponent<UIInput>().value = string.Empty;
        }

        UIEventListener.Get(msg.Find("BT_Okay").gameObject).onClick = OnClickOkay;
        UIEventListener.Get(msg.Find("BT_Cancel").gameObject).onClick = OnClickCancel;
        UIEventListener.Get(msg.Find("BT_Close").gameObject).onClick = OnClickClose;
    }

    private void OnClickOkay(GameObject go)
    {
        TipOpenParamter tip = _tip;
        string text = Frame("FR_Msg/IP_Input").GetComponent<UIInput>().value;
        CloseMsgPanel();
        if (tip == null) return;
        if (tip.cSubmitCallBack != null) tip.cSubmitCallBack(text);
        if (tip.cOkayCallBack != null) tip.cOkayCallBack();
    }

    private void OnClickCancel(GameObject go)
    {
        TipOpenParamter tip = _tip;
        CloseMsgPanel();
        if (tip != null && tip.cCancelCallBack != null) tip.cCancelCallBack();
    }

    private void OnClickClose(GameObject go)
    {
        TipOpenParamter tip = _tip;
        CloseMsgPanel();
        if (tip != null && tip.cCloseTipCallBack != null) tip.cCloseTipCallBack();
    }

    public void CloseMsgPanel()
    {
        _tip = null;
        Frame("FR_Msg").gameObject.SetActive(false);
    }
    #endregion

    #region intro
    /// <summary>
    /// The intro's text is the language string whose id is the EIntroDes value.
    /// </summary>
    public void ShowIntroPanel(EIntroDes des)
    {
        tIntroParent.gameObject.SetActive(true);
        SetLabel(tIntroParent, "LB_Des", Util.GetLanguageStr((int)des));
        UIEventListener.Get(tIntroParent.Find("BT_Close").gameObject).onClick = go => CloseIntroPanel();
    }

    public void CloseIntroPanel()
    {
        tIntroParent.gameObject.SetActive(false);
    }
    #endregion

    public void ShowThirdplatformLoginWaiting(bool show = true)
    {
        Frame("FR_Waiting").gameObject.SetActive(show);
    }

    #region notices and talk
    public void ShowServerNotifyTalk(string msg)
    {
        Transform notify = Frame("FR_Notify");
        notify.gameObject.SetActive(true);
        SetLabel(notify, "LB_Content", msg);
        CancelInvoke("HideServerNotify");
        Invoke("HideServerNotify", NOTICE_TIME);
    }

    private void HideServerNotify()
    {
        Frame("FR_Notify").gameObject.SetActive(false);
    }

    /// <summary>
    /// An incoming private message; its reply button opens the talk box to the sender.
    /// </summary>
    public void PushPrivateTalk(string name, string msg)
    {
        Transform talk = Frame("FR_PrivateTalk");
        talk.gameObject.SetActive(true);
        SetLabel(talk, "LB_Name", name);
        SetLabel(talk, "LB_Content", msg);
        UIEventListener.Get(talk.Find("BT_Reply").gameObject).onClick = go => OnClickAt(0, name);
        CancelInvoke("HidePrivateTalk");
        Invoke("HidePrivateTalk", NOTICE_TIME);
    }

    private void HidePrivateTalk()
    {
        Frame("FR_PrivateTalk").gameObject.SetActive(false);
    }

    /// <summary>
    /// Opens the talk box to a player; Send passes the text to the server as a private talk.
    /// </summary>
    public void OnClickAt(int role_id, string name)
    {
        _talk_name = name;
        Transform chat = Frame("FR_Chat");
        chat.gameObject.SetActive(true);
        SetLabel(chat, "LB_Name", "@" + name);
        UIInput input = chat.Find("IP_Input").GetComponent<UIInput>();
        input.value = string.Empty;
        UIEventListener.Get(chat.Find("BT_Send").gameObject).onClick = go =>
        {
            if (!string.IsNullOrEmpty(input.value))
            {
                NetManager.Instance.SendPrivateTalk(_talk_name, input.value);
            }
            chat.gameObject.SetActive(false);
        };
        UIEventListener.Get(chat.Find("BT_Close").gameObject).onClick = go => chat.gameObject.SetActive(false);
    }
    #endregion

    /// <summary>
    /// The privacy consent shown once before the bulletin; accepting it is stored and lets the
    /// update flow go on as when it was accepted before.
    /// </summary>
    public void ShowPrivicyAccept()
    {
        Transform privacy = Frame("FR_Privacy");
        privacy.gameObject.SetActive(true);
        UIEventListener.Get(privacy.Find("BT_Accept").gameObject).onClick = go =>
        {
            PlayerPrefs.SetInt("SHOW_PRIVICY_ACCEPT", 1);
            privacy.gameObject.SetActive(false);
            SystemBasis<EventManager>.Instance.SendEvent(EventID.EID_BulletinDisplayEnd, null);
            SystemBasis<EventManager>.Instance.SendEvent(EventID.EID_ResourceUpdate_Finish, null);
        };
    }

    /// <summary>
    /// The invite-friends chest detail, opened from the shop (type 2) or the friends (type 3) with
    /// the same frame.
    /// </summary>
    public void OpenChestDetailInvateFriends(bool open, int type)
    {
        Transform frame = Frame("FR_CommonReferfriends");
        frame.gameObject.SetActive(open);
        UIEventListener.Get(frame.Find("BT_Close").gameObject).onClick = go => frame.gameObject.SetActive(false);
    }
}
