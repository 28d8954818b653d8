/// <summary>
/// Handler for message 2205: the real-name certificate.
/// </summary>
public class Action2205 : GameAction
{
	private ActionResult actionResult;

	public Action2205()
		: base(2205)
	{
	}

	protected override void SendParameter(NetWriter writer, ActionParam actionParam)
	{
		// The name and the certificate id go out as two strings, name first, and neither is
		// checked or trimmed before sending.
		writer.writeString("name", actionParam.Get<string>("name"));
		writer.writeString("cid", actionParam.Get<string>("cid"));
	}

	protected override void DecodePackage(NetReader reader)
	{
		this.actionResult = new ActionResult();
		// The reply is just a status int under result.
		this.actionResult["result"] = reader.getInt();
	}

	public override ActionResult GetResponseData()
	{
		return this.actionResult;
	}
}
