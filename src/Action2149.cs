/*
 * Sends nothing and reads an award index, a todayOnlineSec count, a festival shop string and a
 * long begin value; GetResponseData writes them to PlayerData's festival fields, passes the string
 * to InitFestivalDic, and raises no event. FestivalOnlineAwardInfo simply pairs an online minute
 * count with an award count.
 */
using System;
using UnityEngine;

public class FestivalOnlineAwardInfo
{
	public int onlineMin;

	public int awardCounts;
}
public class Action2149 : GameAction
{
	private ActionResult actionResult;

	public Action2149()
		: base(2149)
	{
	}

	protected override void SendParameter(NetWriter writer, ActionParam actionParam)
	{
	}

	protected override void DecodePackage(NetReader reader)
	{
		actionResult = new ActionResult();
		actionResult["award_index"] = reader.getInt();
		actionResult["todayOnlineSec"] = reader.getInt();
		actionResult["buy_festival_shop_str"] = reader.readString();
		actionResult["beginOfFestivalAwardTimeData"] = reader.getLong();
	}

	public override ActionResult GetResponseData()
	{
		// Logs the previous PlayerData values at error level before the assignments below replace
		// them.
		Debug.LogError(DateTime.Now.ToString("hh,mm,ss") + " " + PlayerData.Instance.FestivalAwardIndex + "  " + PlayerData.Instance.FestivalOnLineSec + "  " + PlayerData.Instance.BeginOfFestivalAwardTimeData);
		PlayerData.Instance.FestivalAwardIndex = actionResult.Get<int>("award_index");
		PlayerData.Instance.FestivalOnLineSec = actionResult.Get<int>("todayOnlineSec");
		PlayerData.Instance.InitFestivalDic(actionResult.Get<string>("buy_festival_shop_str"));
		PlayerData.Instance.BeginOfFestivalAwardTimeData = actionResult.Get<long>("beginOfFestivalAwardTimeData");
		return actionResult;
	}
}
