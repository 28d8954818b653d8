/// <summary>
/// Handler for message 4004: a Google Play purchase.
/// </summary>
public class Action4004 : GameAction
{
	private ActionResult actionResult;

	public Action4004()
		: base(4004)
	{
	}

	protected override void SendParameter(NetWriter writer, ActionParam actionParam)
	{
		// The purchase data goes out as one string and is not parsed here. Its content is whatever
		// the caller passed as purchaseData.
		writer.writeString("purchaseData", actionParam.Get<string>("purchaseData"));
	}

	protected override void DecodePackage(NetReader reader)
	{
		this.actionResult = new ActionResult();
		// Only a status int comes back.
		this.actionResult["result"] = reader.getInt();
	}

	public override ActionResult GetResponseData()
	{
		return this.actionResult;
	}
}
