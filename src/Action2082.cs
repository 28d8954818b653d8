/// <summary>
/// Handler for message 2082: another player's info: the role asked for.
/// </summary>
public class Action2082 : GameAction
{
	private ActionResult actionResult;

	public Action2082()
		: base(2082)
	{
	}

	protected override void SendParameter(NetWriter writer, ActionParam actionParam)
	{
		// Both role_id and role_name go out, and the reply carries them back in the same order.
		writer.writeInt32("role_id", actionParam.Get<int>("role_id"));
		writer.writeString("role_name", actionParam.Get<string>("role_name"));
	}

	protected override void DecodePackage(NetReader reader)
	{
		this.actionResult = new ActionResult();
		// Read as an int and then a string to match the reply's order; this reply has no result
		// field.
		this.actionResult["role_id"] = reader.getInt();
		this.actionResult["role_name"] = reader.readString();
	}

	public override ActionResult GetResponseData()
	{
		return this.actionResult;
	}
}
