/// <summary>
/// Handler for message 2081: change the sex.
/// </summary>
public class Action2081 : GameAction
{
	private ActionResult actionResult;

	public Action2081()
		: base(2081)
	{
	}

	protected override void SendParameter(NetWriter writer, ActionParam actionParam)
	{
		// The key is _sex, with its leading underscore, and the value is sent as an int.
		writer.writeInt32("_sex", actionParam.Get<int>("_sex"));
	}

	protected override void DecodePackage(NetReader reader)
	{
		this.actionResult = new ActionResult();
		// The reply is one int under result; no player data changes here.
		this.actionResult["result"] = reader.getInt();
	}

	public override ActionResult GetResponseData()
	{
		return this.actionResult;
	}
}
