/// <summary>
/// Sends a type and reads two integers; GetResponseData stores them in
/// RestCanGetMonthCardAwardCounts_30 and RestCanGetMonthCardAwardCounts_68 respectively, then
/// raises EID_GetCardAwardStateChanged.
/// </summary>
public class Action2138 : GameAction
{
	private ActionResult actionResult;

	public Action2138()
		: base(2138)
	{
	}

	protected override void SendParameter(NetWriter writer, ActionParam actionParam)
	{
		writer.writeInt32("type", actionParam.Get<int>("type"));
	}

	protected override void DecodePackage(NetReader reader)
	{
		actionResult = new ActionResult();
		actionResult["month_card_get_today_1"] = reader.getInt();
		// The first integer goes to the _30 property and the second to _68, so the read order
		// decides which counter each value updates.
		actionResult["month_card_get_today_2"] = reader.getInt();
	}

	public override ActionResult GetResponseData()
	{
		PlayerData.Instance.RestCanGetMonthCardAwardCounts_30 = actionResult.Get<int>("month_card_get_today_1");
		PlayerData.Instance.RestCanGetMonthCardAwardCounts_68 = actionResult.Get<int>("month_card_get_today_2");
		SystemBasis<EventManager>.Instance.SendEvent(EventID.EID_GetCardAwardStateChanged, null, false);
		return actionResult;
	}
}
