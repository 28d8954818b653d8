/// <summary>
/// Handler for message 1004: a battle talk: the enemy's talk type is shown through NetManager.
/// </summary>
public class Action1004 : GameAction
{
	private ActionResult actionResult;

	public Action1004()
		: base(1004)
	{
	}

	protected override void SendParameter(NetWriter writer, ActionParam actionParam)
	{
		// The sender fills enemy_id with the other player's id, along with the talk type and the
		// battle key.
		writer.writeInt32("send_msg_type", actionParam.Get<int>("send_msg_type"));
		writer.writeString("battle_key", actionParam.Get<string>("battle_key"));
		writer.writeInt32("enemy_id", actionParam.Get<int>("enemy_id"));
	}

	protected override void DecodePackage(NetReader reader)
	{
		this.actionResult = new ActionResult();
		this.actionResult["from_id"] = reader.getInt();
		this.actionResult["send_msg_type"] = reader.getInt();
	}

	public override ActionResult GetResponseData()
	{
		// A talk whose from_id equals PlayerData.Instance.ID is ignored, so only the other side's
		// talk reaches NetManager.
		if (this.actionResult.Get<int>("from_id") != PlayerData.Instance.ID)
		{
			// The talk type is passed as its decimal string, so type 3 becomes "3".
			NetManager.Instance.ReceiveBattleTalk(this.actionResult.Get<int>("send_msg_type").ToString());
		}
		return this.actionResult;
	}
}
