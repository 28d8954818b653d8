/// <summary>
/// Handler for message 2168: the league award.
/// </summary>
public class Action2168 : GameAction
{
	private ActionResult actionResult;

	public Action2168()
		: base(2168)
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
