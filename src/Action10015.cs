/// <summary>
/// Handler for message 10015: an old player's info: whether the passport belongs to one, and its user id.
/// </summary>
public class Action10015 : GameAction
{
	private ActionResult actionResult;

	public Action10015()
		: base(10015)
	{
	}

	protected override void SendParameter(NetWriter writer, ActionParam actionParam)
	{
		writer.writeString("passport_id", actionParam.Get<string>("passport_id"));
	}

	protected override void DecodePackage(NetReader reader)
	{
		this.actionResult = new ActionResult();
		this.actionResult["is_old_player"] = reader.getInt();
		this.actionResult["user_id"] = reader.getInt();
	}

	public override ActionResult GetResponseData()
	{
		return this.actionResult;
	}
}
