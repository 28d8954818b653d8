/// <summary>
/// Sends the current chat count; the reply body is empty.
/// </summary>
public class Action2144 : GameAction
{
	private ActionResult actionResult;

	public Action2144()
		: base(2144)
	{
	}

	protected override void SendParameter(NetWriter writer, ActionParam actionParam)
	{
		writer.writeInt32("current_talk_counts", actionParam.Get<int>("current_talk_counts"));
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
