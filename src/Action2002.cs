/// <summary>
/// Handler for message 2002: cancel matching.
/// </summary>
public class Action2002 : GameAction
{
	private ActionResult actionResult;

	public Action2002()
		: base(2002)
	{
	}

	protected override void SendParameter(NetWriter writer, ActionParam actionParam)
	{
		// Only the cancel_match flag is sent, with no battle type or key.
		writer.writeInt32("cancel_match", actionParam.Get<int>("cancel_match"));
	}

	protected override void DecodePackage(NetReader reader)
	{
		this.actionResult = new ActionResult();
		this.actionResult["result"] = reader.getInt();
	}

	/// <summary>
	/// The result is passed through with no side effect.
	/// </summary>
	public override ActionResult GetResponseData()
	{
		return this.actionResult;
	}
}
