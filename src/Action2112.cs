/// <summary>
/// Handler for message 2112: upload a log line.
/// </summary>
public class Action2112 : GameAction
{
	private ActionResult actionResult;

	public Action2112()
		: base(2112)
	{
	}

	protected override void SendParameter(NetWriter writer, ActionParam actionParam)
	{
		// des is the whole log line, sent as one string.
		writer.writeString("des", actionParam.Get<string>("des"));
	}

	protected override void DecodePackage(NetReader reader)
	{
		this.actionResult = new ActionResult();
		// Only the result int comes back, and it is returned unchanged.
		this.actionResult["result"] = reader.getInt();
	}

	public override ActionResult GetResponseData()
	{
		return this.actionResult;
	}
}
