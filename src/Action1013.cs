/// <summary>
/// Handler for message 1013: a player ran away: the enemy's run is handed to NetManager with its battle key.
/// </summary>
public class Action1013 : GameAction
{
	private ActionResult actionResult;

	public Action1013()
		: base(1013)
	{
	}

	protected override void SendParameter(NetWriter writer, ActionParam actionParam)
	{
		writer.writeInt32("is_pay", actionParam.Get<int>("is_pay"));
	}

	protected override void DecodePackage(NetReader reader)
	{
		this.actionResult = new ActionResult();
		this.actionResult["from_id"] = reader.getInt();
		this.actionResult["battle_key"] = reader.readString();
	}

	public override ActionResult GetResponseData()
	{
		if (this.actionResult.Get<int>("from_id") != PlayerData.Instance.ID)
		{
			NetManager.Instance.ReceiveEnemyRunAway(this.actionResult.Get<string>("battle_key"));
		}
		return this.actionResult;
	}
}
