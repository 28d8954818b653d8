/// <summary>
/// Handler for message 2120: change the spirit formation.
/// </summary>
public class Action2120 : GameAction
{
	private ActionResult actionResult;

	public Action2120()
		: base(2120)
	{
	}

	protected override void SendParameter(NetWriter writer, ActionParam actionParam)
	{
		// The formation goes out as one string, read from the caller's elp_str parameter without
		// any checks here.
		writer.writeString("elp_str", actionParam.Get<string>("elp_str"));
	}

	protected override void DecodePackage(NetReader reader)
	{
		this.actionResult = new ActionResult();
		// The whole reply is one int, kept under result.
		this.actionResult["result"] = reader.getInt();
	}

	public override ActionResult GetResponseData()
	{
		return this.actionResult;
	}
}
