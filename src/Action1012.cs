/// <summary>
/// Handler for message 1012: a win claim: the enemy's claim ends the battle as a loss here.
/// </summary>
public class Action1012 : GameAction
{
	private ActionResult actionResult;

	public Action1012()
		: base(1012)
	{
	}

	protected override void SendParameter(NetWriter writer, ActionParam actionParam)
	{
		writer.writeString("battle_key", actionParam.Get<string>("battle_key"));
	}

	protected override void DecodePackage(NetReader reader)
	{
		this.actionResult = new ActionResult();
		this.actionResult["from_id"] = reader.getInt();
		this.actionResult["battle_key"] = reader.readString();
	}

	public override ActionResult GetResponseData()
	{
		if (this.actionResult.Get<int>("from_id") != PlayerData.Instance.ID && this.actionResult.Get<string>("battle_key") == GameConfige.BattleKey)
		{
			NetManager.Instance.ReceiveBattleWinOrLose(false);
		}
		return this.actionResult;
	}
}
