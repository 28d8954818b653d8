/// <summary>
/// Handler for message 2159: the everyday battle mission.
/// </summary>
public class Action2159 : GameAction
{
	private ActionResult actionResult;

	public Action2159()
		: base(2159)
	{
	}

	protected override void SendParameter(NetWriter writer, ActionParam actionParam)
	{
		// The mission type goes out as a 32-bit int, taken from the caller's type parameter.
		writer.writeInt32("type", actionParam.Get<int>("type"));
	}

	protected override void DecodePackage(NetReader reader)
	{
		this.actionResult = new ActionResult();
		// Only one int status comes back, and GetResponseData passes it to callers unchanged.
		this.actionResult["result"] = reader.getInt();
	}

	public override ActionResult GetResponseData()
	{
		return this.actionResult;
	}
}
