/// <summary>
/// Handler for message 2202: buy a head frame with candy.
/// </summary>
public class Action2202 : GameAction
{
	private ActionResult actionResult;

	public Action2202()
		: base(2202)
	{
	}

	protected override void SendParameter(NetWriter writer, ActionParam actionParam)
	{
		writer.writeInt32("id", actionParam.Get<int>("id"));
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
