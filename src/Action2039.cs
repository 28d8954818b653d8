/// <summary>
/// Handler for message 2039: free animals.
/// </summary>
public class Action2039 : GameAction
{
	private ActionResult actionResult;

	public Action2039()
		: base(2039)
	{
	}

	protected override void SendParameter(NetWriter writer, ActionParam actionParam)
	{
		// isOk is the one request field, taken from actionParam as an int.
		writer.writeInt32("isOk", actionParam.Get<int>("isOk"));
	}

	protected override void DecodePackage(NetReader reader)
	{
		this.actionResult = new ActionResult();
		// The reply is a single int under result, and nothing else in the client changes here.
		this.actionResult["result"] = reader.getInt();
	}

	public override ActionResult GetResponseData()
	{
		return this.actionResult;
	}
}
