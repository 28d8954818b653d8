/// <summary>
/// Handler for message 1014: both players accepted the battle: it starts.
/// </summary>
public class Action1014 : GameAction
{
	private ActionResult actionResult;

	public Action1014()
		: base(1014)
	{
	}

	/// <summary>
	/// The battle key and the player's id say which battle this player accepts.
	/// </summary>
	protected override void SendParameter(NetWriter writer, ActionParam actionParam)
	{
		writer.writeString("battle_key", actionParam.Get<string>("battle_key"));
		writer.writeInt32("user_id", actionParam.Get<int>("user_id"));
	}

	protected override void DecodePackage(NetReader reader)
	{
		this.actionResult = new ActionResult();
		this.actionResult["battle_key"] = reader.readString();
	}

	/// <summary>
	/// ReceiveBattleStart runs for every 1014 received. The decoded battle_key stays in the result
	/// and is not compared here.
	/// </summary>
	public override ActionResult GetResponseData()
	{
		NetManager.Instance.ReceiveBattleStart();
		return this.actionResult;
	}
}
