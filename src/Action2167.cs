/// <summary>
/// Handler for message 2167: bind a Facebook or Twitter account.
/// </summary>
public class Action2167 : GameAction
{
	private ActionResult actionResult;

	public Action2167()
		: base(2167)
	{
	}

	protected override void SendParameter(NetWriter writer, ActionParam actionParam)
	{
		// The account's uid goes out as a string, followed by the platform's int code, both taken
		// from the caller's parameters.
		writer.writeString("platform_uid", actionParam.Get<string>("platform_uid"));
		writer.writeInt32("platform", actionParam.Get<int>("platform"));
	}

	protected override void DecodePackage(NetReader reader)
	{
		this.actionResult = new ActionResult();
		// Only an int status comes back, so the outcome of the binding is read from result.
		this.actionResult["result"] = reader.getInt();
	}

	public override ActionResult GetResponseData()
	{
		return this.actionResult;
	}
}
