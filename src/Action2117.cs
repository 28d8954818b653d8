/// <summary>
/// Handler for message 2117: buy a red packet.
/// </summary>
public class Action2117 : GameAction
{
	private ActionResult actionResult;

	public Action2117()
		: base(2117)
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
