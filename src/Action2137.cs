/// <summary>
/// Sends an id and reads one grow_fund_str string; GetResponseData stores it as
/// PlayerData.GrowFundStr, replacing the previous value, then raises EID_RefreshEvent without a
/// payload and returns the result.
/// </summary>
public class Action2137 : GameAction
{
	private ActionResult actionResult;

	public Action2137()
		: base(2137)
	{
	}

	protected override void SendParameter(NetWriter writer, ActionParam actionParam)
	{
		writer.writeInt32("id", actionParam.Get<int>("id"));
	}

	protected override void DecodePackage(NetReader reader)
	{
		actionResult = new ActionResult();
		actionResult["grow_fund_str"] = reader.readString();
	}

	public override ActionResult GetResponseData()
	{
		PlayerData.Instance.GrowFundStr = actionResult.Get<string>("grow_fund_str");
		SystemBasis<EventManager>.Instance.SendEvent(EventID.EID_RefreshEvent, null, false);
		return actionResult;
	}
}
