/// <summary>
/// Handler for message 2073: a newbee step shown.
/// </summary>
public class Action2073 : GameAction
{
	private ActionResult actionResult;

	public Action2073()
		: base(2073)
	{
	}

	protected override void SendParameter(NetWriter writer, ActionParam actionParam)
	{
		// The step's id is sent as the single int field.
		writer.writeInt32("id", actionParam.Get<int>("id"));
	}

	protected override void DecodePackage(NetReader reader)
	{
		this.actionResult = new ActionResult();
		// Only the result int is read, and GetResponseData returns it unchanged.
		this.actionResult["result"] = reader.getInt();
	}

	public override ActionResult GetResponseData()
	{
		return this.actionResult;
	}
}
