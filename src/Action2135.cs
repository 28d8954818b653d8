/// <summary>
/// Sends an index and reads three integer chest totals named R, SR and SSR, plus two strings;
/// GetResponseData copies all five into the matching PlayerData totals and raises EID_RefreshEvent.
/// </summary>
public class Action2135 : GameAction
{
	private ActionResult actionResult;

	public Action2135()
		: base(2135)
	{
	}

	protected override void SendParameter(NetWriter writer, ActionParam actionParam)
	{
		writer.writeInt32("index", actionParam.Get<int>("index"));
	}

	protected override void DecodePackage(NetReader reader)
	{
		actionResult = new ActionResult();
		actionResult["sum_chest_r"] = reader.getInt();
		actionResult["sum_chest_sr"] = reader.getInt();
		actionResult["sum_chest_ssr"] = reader.getInt();
		// Read order matters: the three integers come before the two strings, and reordering these
		// reads would misalign the rest of the stream.
		actionResult["sum_chest_str"] = reader.readString();
		actionResult["sum_chest_times_str"] = reader.readString();
	}

	public override ActionResult GetResponseData()
	{
		PlayerData.Instance.TotalChestGetStr = actionResult.Get<string>("sum_chest_str");
		PlayerData.Instance.TotalChestGet_R = actionResult.Get<int>("sum_chest_r");
		PlayerData.Instance.TotalChestGet_SR = actionResult.Get<int>("sum_chest_sr");
		PlayerData.Instance.TotalChestGet_SSR = actionResult.Get<int>("sum_chest_ssr");
		PlayerData.Instance.TotalChestTimesStr = actionResult.Get<string>("sum_chest_times_str");
		SystemBasis<EventManager>.Instance.SendEvent(EventID.EID_RefreshEvent, null, false);
		return actionResult;
	}
}
