/// <summary>
/// Handler for message 4003: an Alipay purchase.
/// </summary>
public class Action4003 : GameAction
{
	private ActionResult actionResult;

	public Action4003()
		: base(4003)
	{
	}

	protected override void SendParameter(NetWriter writer, ActionParam actionParam)
	{
		// The request carries just purchase_id as an int, the same shape as message 4002.
		writer.writeInt32("purchase_id", actionParam.Get<int>("purchase_id"));
	}

	protected override void DecodePackage(NetReader reader)
	{
		this.actionResult = new ActionResult();
		// The reply is a single status int, which GetResponseData returns with no other effects.
		this.actionResult["result"] = reader.getInt();
	}

	public override ActionResult GetResponseData()
	{
		return this.actionResult;
	}
}
