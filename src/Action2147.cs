/// <summary>
/// Sends nothing and reads one integer; GetResponseData sets PlayerData.isGetThreeCardAward to true
/// when the integer is positive and to false otherwise, then raises EID_ThreeCardRefresh.
/// </summary>
public class Action2147 : GameAction
{
	private ActionResult actionResult;

	public Action2147()
		: base(2147)
	{
	}

	protected override void SendParameter(NetWriter writer, ActionParam actionParam)
	{
	}

	protected override void DecodePackage(NetReader reader)
	{
		actionResult = new ActionResult();
		actionResult["is_get_three_card_award"] = reader.getInt();
	}

	public override ActionResult GetResponseData()
	{
		PlayerData.Instance.isGetThreeCardAward = (actionResult.Get<int>("is_get_three_card_award") > 0);
		SystemBasis<EventManager>.Instance.SendEvent(EventID.EID_ThreeCardRefresh, null, false);
		return actionResult;
	}
}
