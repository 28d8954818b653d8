/// <summary>
/// Sends a requested role id and an is_friend value and reads back one isSuccess integer;
/// GetResponseData returns it without acting on it.
/// </summary>
public class Action2115 : GameAction
{
	private ActionResult actionResult;

	public Action2115()
		: base(2115)
	{
	}

	protected override void SendParameter(NetWriter writer, ActionParam actionParam)
	{
		writer.writeInt32("requested_role_id", actionParam.Get<int>("requested_role_id"));
		writer.writeInt32("is_friend", actionParam.Get<int>("is_friend"));
	}

	protected override void DecodePackage(NetReader reader)
	{
		this.actionResult = new ActionResult();
		this.actionResult["isSuccess"] = reader.getInt();
	}

	public override ActionResult GetResponseData()
	{
		return this.actionResult;
	}
}
