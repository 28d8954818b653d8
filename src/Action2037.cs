/// <summary>
/// Handler for message 2037: the everyday reward.
/// </summary>
public class Action2037 : GameAction
{
	private ActionResult actionResult;

	public Action2037()
		: base(2037)
	{
	}

	/// <summary>
	/// Writes nothing, because the request carries no fields of its own.
	/// </summary>
	protected override void SendParameter(NetWriter writer, ActionParam actionParam)
	{
	}

	protected override void DecodePackage(NetReader reader)
	{
		this.actionResult = new ActionResult();
		// The reply's only field, an int, is kept under result for the caller to check.
		this.actionResult["result"] = reader.getInt();
	}

	public override ActionResult GetResponseData()
	{
		return this.actionResult;
	}
}
