/// <summary>
/// Handler for message 2118: delete all offline chat.
/// </summary>
public class Action2118 : GameAction
{
	/// <summary>
	/// Only DecodePackage fills this, so GetResponseData returns null until a reply has been
	/// decoded.
	/// </summary>
	private ActionResult actionResult;

	public Action2118()
		: base(2118)
	{
	}

	/// <summary>
	/// Message 2118 carries no request fields, so nothing is written.
	/// </summary>
	protected override void SendParameter(NetWriter writer, ActionParam actionParam)
	{
	}

	protected override void DecodePackage(NetReader reader)
	{
		this.actionResult = new ActionResult();
		this.actionResult["result"] = reader.getInt();
	}

	public override ActionResult GetResponseData()
	{
		return this.actionResult;
	}
}
