/// <summary>
/// Handler for message 2047: buy a chest.
/// </summary>
public class Action2047 : GameAction
{
	private ActionResult actionResult;

	public Action2047()
		: base(2047)
	{
	}

	protected override void SendParameter(NetWriter writer, ActionParam actionParam)
	{
		// type and cost go out as ints in this order, and the cost is whatever the caller passes
		// in.
		writer.writeInt32("type", actionParam.Get<int>("type"));
		writer.writeInt32("cost", actionParam.Get<int>("cost"));
	}

	protected override void DecodePackage(NetReader reader)
	{
		this.actionResult = new ActionResult();
		// The reply is a single result int; the purchase's effects are not applied here.
		this.actionResult["result"] = reader.getInt();
	}

	public override ActionResult GetResponseData()
	{
		return this.actionResult;
	}
}
