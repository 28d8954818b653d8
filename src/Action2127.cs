/// <summary>
/// Sends nothing and reads four integers from the reply as stone1 to stone4, in that order;
/// GetResponseData raises EID_StoneChanged without a payload and returns them without storing them
/// anywhere else.
/// </summary>
public class Action2127 : GameAction
{
	private ActionResult actionResult;

	public Action2127()
		: base(2127)
	{
	}

	protected override void SendParameter(NetWriter writer, ActionParam actionParam)
	{
	}

	protected override void DecodePackage(NetReader reader)
	{
		actionResult = new ActionResult();
		actionResult["stone1"] = reader.getInt();
		actionResult["stone2"] = reader.getInt();
		actionResult["stone3"] = reader.getInt();
		actionResult["stone4"] = reader.getInt();
	}

	public override ActionResult GetResponseData()
	{
		SystemBasis<EventManager>.Instance.SendEvent(EventID.EID_StoneChanged, null, false);
		return actionResult;
	}
}
