/*
 * Collects a feedback message with a name and an email, checks them, and sends the message with
 * device and account details through Util.SendEmail before closing the panel. Closing with unsent
 * text asks for confirmation first. The message box is cleared whenever the panel closes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

//意见反馈
public class UI_Feedback : UIBasicPanel
{	
	public UIInput inputStr;
	public UnityEngine.Transform bt_submit;
	public UnityEngine.Transform bt_close;

    public Transform tName;
    public Transform tMail;

	public UI_Feedback()
	{
		_resID = EUIResID.UIID_Feedback;
	}

	private void ClickSubmit(GameObject go)
	{
        // An empty message returns with no prompt. A missing name, or an email rejected by
        // Util.IsEmail, shows a float text and keeps the panel open.
        if (inputStr.value == string.Empty)
        {
            return;
        }
        string name = tName.Find("LB_Input").GetComponent<UIInput>().value;
        string email = tMail.Find("LB_Input").GetComponent<UIInput>().value;

        if (string.IsNullOrEmpty(name))
        {
            FloatWord.text = Util.GetLanguageStr(440480);
            return;
        }
        if (false == Util.IsEmail(email))
        {
            FloatWord.text = Util.GetLanguageStr(440481);
            return;
        }
        string userid = PlayerData.Instance.ID.ToString();
        string devicemodel = SystemInfo.deviceModel;//device type
        string deviceos_version = SystemInfo.operatingSystem;//device system
        string serverstr = PlayerData.Instance.curServerName;//severname

        // Builds seven newline-terminated lines: user id, device model, OS, name, email, server
        // name, then the message.
        string infomation = String.Format("{0}\n{1}\n{2}\n{3}\n{4}\n{5}\n{6}\n",
            userid, devicemodel, deviceos_version, name, email, serverstr, inputStr.value);

        // Unity runs a coroutine up to its first yield inside StartCoroutine, so SendEmail is
        // called here, before Close.
        StartCoroutine(sendemail(userid, infomation));
        Close();
        FloatWord.text = Util.GetLanguageStr(440564);
	}

    private IEnumerator sendemail(string userid, string content)
    {
        Util.SendEmail(userid, content);
        yield break;
    }

    void ClickExit(GameObject go)
    {
        if (inputStr.value != string.Empty)
        {
            // Only the confirm action closes the panel; the other two callbacks do nothing and
            // leave the text in place.
            Util.ShowMessageYesNo(TipType.OkayAndCancel, Util.GetLanguageStr(440339), null,
                () =>
                {
                    Close();
                }, () =>
                {

                }, () =>
                {

                });
        }
        else
        {
            Close();
        }
    }

    public override void Awake()
    {
        base.Awake();

        UIEventListener.Get(bt_submit.gameObject).onClick = ClickSubmit;
        UIEventListener.Get(bt_close.gameObject).onClick = this.ClickExit;
        // The background close sprite shares ClickExit with the close button, so both ask before
        // discarding text.
        UIEventListener.Get(base.transform.Find("an_center/FR_FeedBack/SP_Bg/SP_Close").gameObject).onClick = this.ClickExit;
    }

    public override void OnPanelOpen(UIPanelOpenParamter param)
    {
        base.OnPanelOpen(param);
        inputStr.defaultText = Util.GetLanguageStr(440335);
        SystemBasis<UIFactory>.Instance.TipPanel.GetComponent<UI_Tips>().CloseIntroPanel();
    }

    public override void OnPanelClose()
    {
        base.OnPanelClose();
        // Clears the message so the next open starts empty; the name and email fields are left as
        // they are.
        inputStr.value = string.Empty;
    }
}
