/// <summary>
/// Handler for message 4001: an App Store purchase.
/// </summary>
public class Action4001 : GameAction
{
	private ActionResult actionResult;

	public Action4001()
		: base(4001)
	{
	}

	protected override void SendParameter(NetWriter writer, ActionParam actionParam)
	{
		// The product id goes out as an int, then the purchase receipt as a string, passed through
		// as the caller gave it.
		writer.writeInt32("id", actionParam.Get<int>("id"));
		writer.writeString("receipt", actionParam.Get<string>("receipt"));
	}

	protected override void DecodePackage(NetReader reader)
	{
		this.actionResult = new ActionResult();
		// One status int is the whole reply.
		this.actionResult["result"] = reader.getInt();
	}

	public override ActionResult GetResponseData()
	{
		return this.actionResult;
	}
}
