/// <summary>
/// Handler for message 1002: an attack: the sender's own copy comes back with its id; the enemy's is played through NetManager.
/// </summary>
public class Action1002 : GameAction
{
	/// <summary>
	/// Filled by DecodePackage and read by GetResponseData, so a decode must come before the
	/// response is taken.
	/// </summary>
	private ActionResult actionResult;

	public Action1002()
		: base(1002)
	{
	}

	protected override void SendParameter(NetWriter writer, ActionParam actionParam)
	{
		writer.writeString("attack_str", actionParam.Get<string>("attack_str"));
		writer.writeString("attack_str2", actionParam.Get<string>("attack_str2"));
		writer.writeString("battle_key", actionParam.Get<string>("battle_key"));
		writer.writeInt32("battle_turn", actionParam.Get<int>("battle_turn"));
	}

	/// <summary>
	/// The reply's fields are read one after another: the sender's id, then both attack strings.
	/// </summary>
	protected override void DecodePackage(NetReader reader)
	{
		this.actionResult = new ActionResult();
		this.actionResult["from_id"] = reader.getInt();
		this.actionResult["attack_str"] = reader.readString();
		this.actionResult["attack_str2"] = reader.readString();
	}

	public override ActionResult GetResponseData()
	{
		// Only a copy whose from_id differs from the local player's ID goes to NetManager; either
		// way the decoded result is still returned.
		if (this.actionResult.Get<int>("from_id") != PlayerData.Instance.ID)
		{
			NetManager.Instance.ReceieveEnemyAttack(this.actionResult.Get<string>("attack_str"), this.actionResult.Get<string>("attack_str2"));
		}
		return this.actionResult;
	}
}
