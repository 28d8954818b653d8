/// <summary>
/// Handler for message 2079: buy a ticket.
/// </summary>
public class Action2079 : GameAction
{
	private ActionResult actionResult;

	public Action2079()
		: base(2079)
	{
	}

	protected override void SendParameter(NetWriter writer, ActionParam actionParam)
	{
		// cost is the only request field, an int from actionParam.
		writer.writeInt32("cost", actionParam.Get<int>("cost"));
	}

	protected override void DecodePackage(NetReader reader)
	{
		this.actionResult = new ActionResult();
		// The reply is a single result int, which is returned unchanged.
		this.actionResult["result"] = reader.getInt();
	}

	public override ActionResult GetResponseData()
	{
		return this.actionResult;
	}
}
