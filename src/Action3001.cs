/// <summary>
/// Handler for message 3001: whether robots may act.
/// </summary>
public class Action3001 : GameAction
{
	private ActionResult actionResult;

	public Action3001()
		: base(3001)
	{
	}

	/// <summary>
	/// No request fields are written.
	/// </summary>
	protected override void SendParameter(NetWriter writer, ActionParam actionParam)
	{
	}

	protected override void DecodePackage(NetReader reader)
	{
		this.actionResult = new ActionResult();
		// The one int is stored under the allowed key, not result, so callers must read allowed.
		this.actionResult["allowed"] = reader.getInt();
	}

	public override ActionResult GetResponseData()
	{
		return this.actionResult;
	}
}
