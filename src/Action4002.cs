/// <summary>
/// Handler for message 4002: a WeChat purchase.
/// </summary>
public class Action4002 : GameAction
{
	private ActionResult actionResult;

	public Action4002()
		: base(4002)
	{
	}

	protected override void SendParameter(NetWriter writer, ActionParam actionParam)
	{
		// Only the purchase id is sent, as an int, and no receipt travels with this message.
		writer.writeInt32("purchase_id", actionParam.Get<int>("purchase_id"));
	}

	protected override void DecodePackage(NetReader reader)
	{
		this.actionResult = new ActionResult();
		// The status int is kept under result for the caller.
		this.actionResult["result"] = reader.getInt();
	}

	public override ActionResult GetResponseData()
	{
		return this.actionResult;
	}
}
