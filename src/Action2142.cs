/// <summary>
/// Sends no parameters and reads nothing from the reply; GetResponseData returns the empty
/// ActionResult that DecodePackage created.
/// </summary>
public class Action2142 : GameAction
{
	private ActionResult actionResult;

	public Action2142()
		: base(2142)
	{
	}

	protected override void SendParameter(NetWriter writer, ActionParam actionParam)
	{
	}

	protected override void DecodePackage(NetReader reader)
	{
		actionResult = new ActionResult();
	}

	public override ActionResult GetResponseData()
	{
		return actionResult;
	}
}
