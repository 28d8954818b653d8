/// <summary>
/// Handler for message 1017: session refresh of a battle with the AI.
/// </summary>
public class Action1017 : GameAction
{
	private ActionResult actionResult;

	public Action1017()
		: base(1017)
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
