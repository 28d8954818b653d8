/// <summary>
/// Handler for message 2080: check for added missions.
/// </summary>
public class Action2080 : GameAction
{
	private ActionResult actionResult;

	public Action2080()
		: base(2080)
	{
	}

	protected override void SendParameter(NetWriter writer, ActionParam actionParam)
	{
	}

	protected override void DecodePackage(NetReader reader)
	{
		this.actionResult = new ActionResult();
		this.actionResult["result"] = reader.getInt();
	}

	public override ActionResult GetResponseData()
	{
		return this.actionResult;
	}
}
