/// <summary>
/// Handler for message 1016: a defeat by the AI.
/// </summary>
public class Action1016 : GameAction
{
	private ActionResult actionResult;

	public Action1016()
		: base(1016)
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
