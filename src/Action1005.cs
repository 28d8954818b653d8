/// <summary>
/// Handler for message 1005: the battle result: the server's money, diamond and exp totals after the result is counted.
/// </summary>
public class Action1005 : GameAction
{
	private ActionResult actionResult;

	public Action1005()
		: base(1005)
	{
	}

	protected override void SendParameter(NetWriter writer, ActionParam actionParam)
	{
		// The outgoing values are what this battle changed: money_get, diamond_get and exp_changed
		// are gains, and the changed actor and board infos are strings.
		writer.writeInt32("battle_result", actionParam.Get<int>("battle_result"));
		writer.writeInt32("money_get", actionParam.Get<int>("money_get"));
		writer.writeInt32("diamond_get", actionParam.Get<int>("diamond_get"));
		writer.writeString("changed_actor_infos", actionParam.Get<string>("changed_actor_infos"));
		writer.writeString("changed_board_infos", actionParam.Get<string>("changed_board_infos"));
		writer.writeInt32("exp_changed", actionParam.Get<int>("exp_changed"));
		writer.writeString("battle_key", actionParam.Get<string>("battle_key"));
	}

	protected override void DecodePackage(NetReader reader)
	{
		// Four ints must be read in this order: result, then money, diamond and exp.
		this.actionResult = new ActionResult();
		this.actionResult["result"] = reader.getInt();
		this.actionResult["money"] = reader.getInt();
		this.actionResult["diamond"] = reader.getInt();
		this.actionResult["exp"] = reader.getInt();
	}

	public override ActionResult GetResponseData()
	{
		// When result is positive, the three numbers are absolute amounts handed to the
		// ReceivePlayer setters, not gains to add. For example, money 500 replaces the local
		// amount rather than adding 500. A result of 0 or less leaves the local money, diamond and
		// exp unchanged.
		if (this.actionResult.Get<int>("result") > 0)
		{
			NetManager.Instance.ReceivePlayerMoney(this.actionResult.Get<int>("money"));
			NetManager.Instance.ReceivePlayerDiamond(this.actionResult.Get<int>("diamond"));
			NetManager.Instance.ReceivePlayerExp(this.actionResult.Get<int>("exp"));
		}
		return this.actionResult;
	}
}
