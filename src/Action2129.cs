/// <summary>
/// Sends an index and a type and reads three strings about unit chest timing, ids and video
/// watching; GetResponseData passes all three to PlayerData, raises
/// EID_UnitChestTimeDataListChanged and may show a one-time message.
/// </summary>
public class Action2129 : GameAction
{
	private ActionResult actionResult;

	public Action2129()
		: base(2129)
	{
	}

	protected override void SendParameter(NetWriter writer, ActionParam actionParam)
	{
		writer.writeInt32("index", actionParam.Get<int>("index"));
		writer.writeInt32("type", actionParam.Get<int>("type"));
	}

	protected override void DecodePackage(NetReader reader)
	{
		actionResult = new ActionResult();
		actionResult["unit_chest_timedata_str"] = reader.readString();
		actionResult["unit_chest_id_str"] = reader.readString();
		actionResult["unit_chest_watch_video_str"] = reader.readString();
	}

	public override ActionResult GetResponseData()
	{
		PlayerData.Instance.UpdateUnitChestTimeDataList(actionResult.Get<string>("unit_chest_timedata_str"), actionResult.Get<string>("unit_chest_id_str"), actionResult.Get<string>("unit_chest_watch_video_str"));
		SystemBasis<EventManager>.Instance.SendEvent(EventID.EID_UnitChestTimeDataListChanged, null, false);
		// The AdManager flag is cleared before the message is shown, so the message appears once
		// for each time the flag is set.
		if (SystemBasis<AdManager>.Instance.show_msg_decrease_30min)
		{
			SystemBasis<AdManager>.Instance.show_msg_decrease_30min = false;
			Util.ShowMessageYesNo(TipType.Okay, Util.GetLanguageStr(440076), null, null, null, null);
		}
		return actionResult;
	}
}
