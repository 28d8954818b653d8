/// <summary>
/// Handler for message 2204: the resource return.
/// </summary>
public class Action2204 : GameAction
{
	private ActionResult actionResult;

	public Action2204()
		: base(2204)
	{
	}

	protected override void SendParameter(NetWriter writer, ActionParam actionParam)
	{
		// The only request field is the caller's act_type, written as an int.
		writer.writeInt32("act_type", actionParam.Get<int>("act_type"));
	}

	protected override void DecodePackage(NetReader reader)
	{
		this.actionResult = new ActionResult();
		// The server answers with one int status, and GetResponseData hands it back without
		// touching player data.
		this.actionResult["result"] = reader.getInt();
	}

	public override ActionResult GetResponseData()
	{
		return this.actionResult;
	}
}
