/// <summary>
/// Handler for message 2063: run away paying money.
/// </summary>
public class Action2063 : GameAction
{
	private ActionResult actionResult;

	public Action2063()
		: base(2063)
	{
	}

	protected override void SendParameter(NetWriter writer, ActionParam actionParam)
	{
		// cost is the only field, an int taken from actionParam.
		writer.writeInt32("cost", actionParam.Get<int>("cost"));
	}

	protected override void DecodePackage(NetReader reader)
	{
		this.actionResult = new ActionResult();
		// The reply is a single int under result; no money or battle state is changed here.
		this.actionResult["result"] = reader.getInt();
	}

	public override ActionResult GetResponseData()
	{
		return this.actionResult;
	}
}
