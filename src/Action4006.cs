/// <summary>
/// Handler for message 4006: a Unity IAP payload.
/// </summary>
public class Action4006 : GameAction
{
	private ActionResult actionResult;

	public Action4006()
		: base(4006)
	{
	}

	protected override void SendParameter(NetWriter writer, ActionParam actionParam)
	{
		// As in message 4005, the request is one string read from request_buy_key.
		writer.writeString("request_buy_key", actionParam.Get<string>("request_buy_key"));
	}

	protected override void DecodePackage(NetReader reader)
	{
		this.actionResult = new ActionResult();
		// The payload string is the whole reply and is returned as it was read.
		this.actionResult["payload"] = reader.readString();
	}

	public override ActionResult GetResponseData()
	{
		return this.actionResult;
	}
}
