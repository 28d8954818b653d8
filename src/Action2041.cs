/// <summary>
/// Handler for message 2041: the mission data.
/// </summary>
public class Action2041 : GameAction
{
	private ActionResult actionResult;

	public Action2041()
		: base(2041)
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
