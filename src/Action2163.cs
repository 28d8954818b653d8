/// <summary>
/// Handler for message 2163: the sprint event's extra award.
/// </summary>
public class Action2163 : GameAction
{
	private ActionResult actionResult;

	public Action2163()
		: base(2163)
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
