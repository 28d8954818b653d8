using System.Collections.Generic;
using System.Text;
using Firebase.Analytics;
using UnityEngine;

/// <summary>
/// The game's analytics: each event goes to Firebase Analytics and is written to the log with its
/// parameters. Point names the events; some take a suffix (an item or version id).
/// </summary>
public class RYDataAnalyticsManager : SystemBasis<RYDataAnalyticsManager>
{
    public enum Point
    {
        LoginBegin,
        RequestUserData,
        BulletinOK,
        BulletinIgnore,
        UI_Update_Open,
        UI_Update_Begin,
        UI_Update_Finish,
        UI_Update_Click_Url,
        UI_ForceUpgrade_Open_,
        UI_ForceUpgrade_Agree_,
        UI_Bangding_Open,
        UI_ShiMing_Finish,
        UI_Share_Begin,
        UI_Renwu_Open,
        UI_Renwu_Success,
        UI_Renwu_Fresh,
        UI_Show_Group_Gift_,
        UI_Choose_Group_Gift_Animal_,
        UI_Choose_Group_Gift_Board_,
        Shop_Open,
        Shop_Shuoming,
        Shop_Wupin_Shuoming,
        Shop_Buy_Wupin,
        Shop_Chest_,
        Shop_Purchase,
        ZBUY_,
        Watch_ad,
        Open_BB_Event,
        BB_Stage_Start,
        Event_GetChameleon,
        Chat_HongBao_Success,
        Friend_SendGift,
        Friend_Msg_Open_Player,
        Friend_Msg_Open_NPC,
        PVP_Friend_gongping,
        PVP_Friend_youyi,
        PVP_Friend_juedou,
        PVP_World_gongping,
        PVP_World_youyi,
        Battle_End_Click_JingCai_Share,
    }

    public void OnEvent(string eventId, Dictionary<string, object> data = null)
    {
        FirebaseAnalytics.LogEvent(eventId);
        StringBuilder sb = new StringBuilder("Analytics: ").Append(eventId);
        if (data != null)
        {
            foreach (KeyValuePair<string, object> kv in data)
            {
                sb.Append(' ').Append(kv.Key).Append('=').Append(kv.Value);
            }
        }
        Debug.Log(sb.ToString());
    }

    /// <summary>Diamonds given to the player, and why.</summary>
    public void OnReward(int amount, string reason)
    {
        OnEvent("earn_virtual_currency", new Dictionary<string, object> { { "value", amount }, { "reason", reason } });
    }

    /// <summary>Diamonds spent: on what, how many of it, at what price.</summary>
    public void OnPurchase(string item, int number, int price)
    {
        OnEvent("spend_virtual_currency", new Dictionary<string, object> { { "item", item }, { "number", number }, { "value", price } });
    }

    /// <summary>A real-money charge that the server confirmed.</summary>
    public void OnChargeSuccess(string orderId, DataRecharge data, string currency)
    {
        Dictionary<string, object> dic = new Dictionary<string, object> { { "order", orderId }, { "currency", currency } };
        if (data != null)
        {
            dic.Add("item", data.id);
            dic.Add("value", data.cost);
        }
        OnEvent("purchase", dic);
    }
}
