/// <summary>
/// Handler for message 1008: ready to battle: which side it came from and whether it can fight.
/// </summary>
public class Action1008 : GameAction
{
	private ActionResult actionResult;

	public Action1008()
		: base(1008)
	{
	}

	protected override void SendParameter(NetWriter writer, ActionParam actionParam)
	{
		writer.writeInt32("can_fight", actionParam.Get<int>("can_fight"));
		writer.writeString("battle_key", actionParam.Get<string>("battle_key"));
	}

	protected override void DecodePackage(NetReader reader)
	{
		this.actionResult = new ActionResult();
		this.actionResult["from_id"] = reader.getInt();
		this.actionResult["can_fight"] = reader.getInt();
	}

	public override ActionResult GetResponseData()
	{
		return this.actionResult;
	}
}
