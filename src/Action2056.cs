/// <summary>
/// Handler for message 2056: the machine award.
/// </summary>
public class Action2056 : GameAction
{
	private ActionResult actionResult;

	public Action2056()
		: base(2056)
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
		// The reply's single int is kept under result and handed back unchanged.
		this.actionResult["result"] = reader.getInt();
	}

	public override ActionResult GetResponseData()
	{
		return this.actionResult;
	}
}
