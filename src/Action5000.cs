/*
 * Handles action 5000, which syncs one kind of player state per message: DecodePackage reads a
 * string key and then the fields that key needs into data, and Response, which relies on those
 * positions, dispatches on data[0] to update PlayerData and raise the matching EventManager event.
 */
using LitJson;
using System.Collections.Generic;
using UnityEngine;

public class Action5000 : DefaultAction
{
public Action5000() : base(5000) { }
private List<object> data;

protected override void DecodePackage(NetReader reader)
{
    data = new List<object>();
    var key = reader.ReadString();
    data.Add(key);

    // An unknown key leaves data holding only the key, so Response then matches no case and
    // changes nothing.
    switch (key)
    {
        case "SyncRMBDiamond":
            data.Add(reader.ReadInt32());//[1] diamond
            data.Add(reader.ReadInt32());//[2] change
            data.Add(reader.ReadString());//[3] 购买渠道 或者 赠送理由
            break;
        case "SyncLevelPackage":
            data.Add(reader.ReadString());//[1] id,state,onsale_end_time;...
            break;
        case "SyncSeed":
            data.Add(reader.ReadInt32());//[1] bananas
            break;
        case "SyncMonthCard":
            data.Add(reader.ReadInt32());//[1] days left of the chest card (30)
            data.Add(reader.ReadInt32());//[2] days left of the battle card (68)
            break;
    }

}

protected override ActionResult Response()
{
    switch ((string)data[0])
    {
        case "SyncRMBDiamond":
            SyncRMBDiamond((int)data[1], (int)data[2], (string)data[3]);
            break;
        case "SyncLevelPackage":
            SyncLevelPackage((string)data[1]);
            break;
        case "SyncSeed":
            PlayerData.Instance.Seed = (int)data[1];
            SystemBasis<EventManager>.Instance.SendEvent(EventID.EID_PlayerBaseDataChanged, null, false);
            break;
        case "SyncMonthCard":
            PlayerData.Instance.VipRest[0] = (int)data[1];
            PlayerData.Instance.VipRest[1] = (int)data[2];
            SystemBasis<EventManager>.Instance.SendEvent(EventID.EID_GetCardAwardStateChanged, null, false);
            break;
    }

    // No branch produces an ActionResult for the caller.
    return null;
}

/// <summary>
/// The level packs: state 0 locked, 1 on sale (discounted until onsale_end_time), 2 bought.
/// </summary>
public void SyncLevelPackage(string str)
{
    // The list is replaced, not merged. An empty string leaves it empty but still raises the
    // event.
    PlayerData.Instance.LevelEventList.Clear();
    foreach (string pack in str.Split(new char[] { ';' }, System.StringSplitOptions.RemoveEmptyEntries))
    {
        string[] fields = pack.Split(',');
        // Each entry holds id, state and end time. For example, "3,1,500;4,2,0" gives pack 3
        // (state 1, end 500) and pack 4 (state 2, end 0). A short or non-numeric entry throws
        // here.
        PlayerData.Instance.LevelEventList.Add(new PlayerData.LevelEvent { id = int.Parse(fields[0]), state = int.Parse(fields[1]), onsale_end_time = long.Parse(fields[2]) });
    }
    SystemBasis<EventManager>.Instance.SendEvent(EventID.EID_LevelPackageInfoChanged, null, false);
}

public void SyncRMBDiamond(int diamond, int change, string reason)
{
    // The sign of change picks the branch: a positive value is logged as a reward, a negative one
    // as a spend of its magnitude (-50 reports 50), and zero as a completed paid charge.
    if (change > 0)
    {
        SystemBasis<RYDataAnalyticsManager>.Instance.OnReward(change, reason);
    }
    else if (change < 0)
    {
        SystemBasis<RYDataAnalyticsManager>.Instance.OnPurchase(reason, 1, -change);
    }
    else
    {
        // Charge analytics run only outside GM mode and only when an order ID is cached.
        if (!GameDefines.USE_GM && GameDefines.CHARGE_ORDER_ID != string.Empty)
        {
            SystemBasis<RYDataAnalyticsManager>.Instance.OnEvent(RYDataAnalyticsManager.Point.ZBUY_.ToString() + GameDefines.CHARGE_ITEM_ID.ToString(), null);

            DataRecharge data = TableRecharge.Instance.GetData(GameDefines.CHARGE_ITEM_ID);
            SystemBasis<RYDataAnalyticsManager>.Instance.OnChargeSuccess(GameDefines.CHARGE_ORDER_ID, data, "USD");
        }

        //隐藏RMB钻石不足购买窗口和钻石不足购买窗口
        SystemBasis<UIFactory>.Instance.TipPanel.GetComponent<UI_Tips>().tBananaLack.gameObject.SetActive(false);
        SystemBasis<UIFactory>.Instance.TipPanel.GetComponent<UI_Tips>().tRmbDiamondLackA.gameObject.SetActive(false);
        SystemBasis<UIFactory>.Instance.TipPanel.GetComponent<UI_Tips>().tRmbDiamondLackB.gameObject.SetActive(false);

        SystemBasis<PurchaseManager>.Instance.PurchaseOver();
        Util.CheckEvaluteJustPay();

        GameDefines.CHARGE_Info_cache_kv = null;
    }

    // This runs for every change value. EID_PurchaseSucceed fires before RmbDiamond is set, so its
    // listeners still read the old balance, while EID_PlayerBaseDataChanged follows the update.
    SystemBasis<EventManager>.Instance.SendEvent(EventID.EID_PurchaseSucceed, null, false);
    PlayerData.Instance.RmbDiamond = diamond;
    SystemBasis<EventManager>.Instance.SendEvent(EventID.EID_PlayerBaseDataChanged, null, false);
}
}
