/// <summary>
/// Handler for message 2096: judge.
/// </summary>
public class Action2096 : GameAction
{
	private ActionResult actionResult;

	public Action2096()
		: base(2096)
	{
	}

	/// <summary>
	/// Writes nothing, because the request has no fields.
	/// </summary>
	protected override void SendParameter(NetWriter writer, ActionParam actionParam)
	{
	}

	protected override void DecodePackage(NetReader reader)
	{
		this.actionResult = new ActionResult();
		// The reply's single int is stored under result and returned unchanged.
		this.actionResult["result"] = reader.getInt();
	}

	public override ActionResult GetResponseData()
	{
		return this.actionResult;
	}
}
