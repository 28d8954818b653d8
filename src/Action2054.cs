/// <summary>
/// Handler for message 2054: the time-limited shop's free gift.
/// </summary>
public class Action2054 : GameAction
{
	private ActionResult actionResult;

	public Action2054()
		: base(2054)
	{
	}

	protected override void SendParameter(NetWriter writer, ActionParam actionParam)
	{
		// id is the only request field, sent as an int.
		writer.writeInt32("id", actionParam.Get<int>("id"));
	}

	protected override void DecodePackage(NetReader reader)
	{
		this.actionResult = new ActionResult();
		// The reply is a single int under result, and GetResponseData returns it with no other
		// change to the client.
		this.actionResult["result"] = reader.getInt();
	}

	public override ActionResult GetResponseData()
	{
		return this.actionResult;
	}
}
