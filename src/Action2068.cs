/// <summary>
/// Handler for message 2068: use extra energy.
/// </summary>
public class Action2068 : GameAction
{
	private ActionResult actionResult;

	public Action2068()
		: base(2068)
	{
	}

	protected override void SendParameter(NetWriter writer, ActionParam actionParam)
	{
		// eggNumber is sent as the single int field.
		writer.writeInt32("eggNumber", actionParam.Get<int>("eggNumber"));
	}

	protected override void DecodePackage(NetReader reader)
	{
		this.actionResult = new ActionResult();
		// The reply is a single result int, which GetResponseData returns unchanged.
		this.actionResult["result"] = reader.getInt();
	}

	public override ActionResult GetResponseData()
	{
		return this.actionResult;
	}
}
