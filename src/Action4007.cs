/// <summary>
/// Handler for message 4007: a Unity IAP purchase.
/// </summary>
public class Action4007 : GameAction
{
	private ActionResult actionResult;

	public Action4007()
		: base(4007)
	{
	}

	protected override void SendParameter(NetWriter writer, ActionParam actionParam)
	{
		// Same request shape as message 4004: one purchaseData string, sent as given.
		writer.writeString("purchaseData", actionParam.Get<string>("purchaseData"));
	}

	protected override void DecodePackage(NetReader reader)
	{
		this.actionResult = new ActionResult();
		// The status int is stored under result, and nothing else is read.
		this.actionResult["result"] = reader.getInt();
	}

	public override ActionResult GetResponseData()
	{
		return this.actionResult;
	}
}
