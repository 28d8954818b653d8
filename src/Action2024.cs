/*
 * Handles a server message and decides what to do with its text. Two special texts are consumed
 * before anything is displayed: an exact match turns on the GM tools, and text containing
 * PurchaseLog is forwarded as a purchase analytics event. Any other non-empty text is shown as a
 * dialog, a notice or a floating word, depending on show_type.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class Action2024 : GameAction
{
    private ActionResult actionResult;

    public Action2024()
        : base((int)ActionID.Action2024)
    {
    }
    protected override void SendParameter(NetWriter writer, ActionParam actionParam)
    {
    }
    protected override void DecodePackage(NetReader reader)
    {
        actionResult = new ActionResult();
        actionResult["msg"] = reader.readString();
        actionResult["show_type"] = reader.getInt();
    }
    public override ActionResult GetResponseData()
    {
        string result = actionResult.Get<string>("msg");

        if (result == "crazymonkey_opengm")
        {
            // The component check keeps a repeated message from adding a second GMBox, and the GM
            // flags are set only together with the component.
            if (GameRoot.Root.GetComponent<GMBox>() == null)
            {
                GameRoot.Root.gameObject.AddComponent<GMBox>();
                GameDefines.GM_CMD_SEND = true;
                GameDefines.USE_GM = true;

            }

            return actionResult;
        }
        else if (result.Contains("PurchaseLog"))
        {
            // The item is the text after the first '_', so "PurchaseLog_gem100" yields "gem100";
            // any text after a second '_' is dropped.
            string tmp = result.Split('_')[1];

            Dictionary<string, object> eventDic = new Dictionary<string, object>();
            eventDic.Add("item", tmp.ToString());
            
            SystemBasis<RYDataAnalyticsManager>.Instance.OnEvent(RYDataAnalyticsManager.Point.Shop_Purchase.ToString(), eventDic);

            return actionResult;
        }
        int show_type = actionResult.Get<int>("show_type");
        // Empty text, or a show_type other than 1, 2 or 3, shows nothing.
        if (result != string.Empty)
        {
            if (show_type==2)
            {
                Util.ShowMessageYesNo(TipType.Okay, result, null, null);
            }
            else if (show_type == 3)
            {
                SystemBasis<UIFactory>.Instance.TipPanel.GetComponent<UI_Tips>().ShowServerNotifyTalk(result);
            }
            else if (show_type == 1)
            {
                FloatWord.text = result;
            }
        }
        return actionResult;
    }
}
