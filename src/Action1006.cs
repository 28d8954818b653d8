/// <summary>
/// Handler for message 1006: the sync after an attack: the enemy's is handed to NetManager.
/// </summary>
public class Action1006 : GameAction
{
	private ActionResult actionResult;

	public Action1006()
		: base(1006)
	{
	}

	protected override void SendParameter(NetWriter writer, ActionParam actionParam)
	{
		// Two separate sync strings go out with the battle key and the turn number. The turn lets
		// the server tie the sync to one turn of one battle.
		writer.writeString("send_sync_infos", actionParam.Get<string>("send_sync_infos"));
		writer.writeString("send_sync_infos2", actionParam.Get<string>("send_sync_infos2"));
		writer.writeString("battle_key", actionParam.Get<string>("battle_key"));
		writer.writeInt32("battle_turn", actionParam.Get<int>("battle_turn"));
	}

	protected override void DecodePackage(NetReader reader)
	{
		this.actionResult = new ActionResult();
		this.actionResult["from_id"] = reader.getInt();
		this.actionResult["send_sync_infos"] = reader.readString();
		this.actionResult["send_sync_infos2"] = reader.readString();
	}

	public override ActionResult GetResponseData()
	{
		// A sync whose from_id is this player's own ID is dropped, so only the enemy's sync
		// updates the local battle.
		if (this.actionResult.Get<int>("from_id") != PlayerData.Instance.ID)
		{
			// Both strings are passed together and in this order, which matches the order they
			// were read and sent.
			NetManager.Instance.ReceiveBattleSyncInfo(this.actionResult.Get<string>("send_sync_infos"), this.actionResult.Get<string>("send_sync_infos2"));
		}
		return this.actionResult;
	}
}
