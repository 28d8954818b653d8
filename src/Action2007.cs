/// <summary>
/// Handler for message 2007: buy a shop item: the id bought and the result.
/// </summary>
public class Action2007 : GameAction
{
	private ActionResult actionResult;

	public Action2007()
		: base(2007)
	{
	}

	protected override void SendParameter(NetWriter writer, ActionParam actionParam)
	{
		writer.writeInt32("id", actionParam.Get<int>("id"));
		writer.writeInt32("unlockPricetype", actionParam.Get<int>("unlockPricetype"));
	}

	protected override void DecodePackage(NetReader reader)
	{
		this.actionResult = new ActionResult();
		this.actionResult["result"] = reader.getInt();
		this.actionResult["id"] = reader.getInt();
	}

	public override ActionResult GetResponseData()
	{
		return this.actionResult;
	}
}
