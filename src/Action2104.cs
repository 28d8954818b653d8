/// <summary>
/// Sends a target role id and reads back one string. GetResponseData stores the string whole in
/// PlayerData.TodayGavePlayerMoneyIDs, without splitting it, then raises
/// EID_TodayGiveFreeMoneyCountsChanged.
/// </summary>
public class Action2104 : GameAction
{
	private ActionResult actionResult;

	public Action2104()
		: base(2104)
	{
	}

	protected override void SendParameter(NetWriter writer, ActionParam actionParam)
	{
		writer.writeInt32("target_role_id", actionParam.Get<int>("target_role_id"));
	}

	protected override void DecodePackage(NetReader reader)
	{
		this.actionResult = new ActionResult();
		this.actionResult["give_money_counts"] = reader.readString();
	}

	public override ActionResult GetResponseData()
	{
		PlayerData.Instance.TodayGavePlayerMoneyIDs = this.actionResult.Get<string>("give_money_counts");
		SystemBasis<EventManager>.Instance.SendEvent(EventID.EID_TodayGiveFreeMoneyCountsChanged, null, false);
		return this.actionResult;
	}
}
