/// <summary>
/// Handler for message 2165: get the chameleon.
/// </summary>
public class Action2165 : GameAction
{
	private ActionResult actionResult;

	public Action2165()
		: base(2165)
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
