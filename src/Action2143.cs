/// <summary>
/// Sends a single id integer; the reply is not read, and GetResponseData returns the empty
/// ActionResult made in DecodePackage.
/// </summary>
public class Action2143 : GameAction
{
	private ActionResult actionResult;

	public Action2143()
		: base(2143)
	{
	}

	protected override void SendParameter(NetWriter writer, ActionParam actionParam)
	{
		writer.writeInt32("id", actionParam.Get<int>("id"));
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
