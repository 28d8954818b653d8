/// <summary>
/// Handler for message 2059: a CD key.
/// </summary>
public class Action2059 : GameAction
{
	private ActionResult actionResult;

	public Action2059()
		: base(2059)
	{
	}

	protected override void SendParameter(NetWriter writer, ActionParam actionParam)
	{
		writer.writeString("key", actionParam.Get<string>("key"));
	}

	protected override void DecodePackage(NetReader reader)
	{
		this.actionResult = new ActionResult();
		this.actionResult["result"] = reader.getInt();
	}

	public override ActionResult GetResponseData()
	{
		return this.actionResult;
	}
}
