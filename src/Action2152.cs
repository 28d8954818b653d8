/// <summary>
/// Sends a times integer; the reply body is not read, so GetResponseData returns the empty
/// ActionResult from DecodePackage.
/// </summary>
public class Action2152 : GameAction
{
	private ActionResult actionResult;

	public Action2152()
		: base(2152)
	{
	}

	protected override void SendParameter(NetWriter writer, ActionParam actionParam)
	{
		writer.writeInt32("times", actionParam.Get<int>("times"));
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
