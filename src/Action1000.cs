/// <summary>
/// Handler for message 1000: battle session refresh on the battle connection: the server binds it to this player and battle.
/// </summary>
public class Action1000 : GameAction
{
	private ActionResult actionResult;

	public Action1000()
		: base(1000)
	{
	}

	protected override void SendParameter(NetWriter writer, ActionParam actionParam)
	{
		writer.writeString("battle_key", actionParam.Get<string>("battle_key"));
		writer.writeInt32("user_id", actionParam.Get<int>("user_id"));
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
