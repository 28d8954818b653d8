/// <summary>
/// Sends an id and reads, in order, four integer purchase totals, a total_purchase_str string and a
/// long first_purchase_timeData; GetResponseData copies each value into the matching PlayerData
/// property and raises EID_RefreshEvent with no payload.
/// </summary>
public class Action2136 : GameAction
{
	private ActionResult actionResult;

	public Action2136()
		: base(2136)
	{
	}

	protected override void SendParameter(NetWriter writer, ActionParam actionParam)
	{
		writer.writeInt32("id", actionParam.Get<int>("id"));
	}

	protected override void DecodePackage(NetReader reader)
	{
		actionResult = new ActionResult();
		actionResult["today_purchase_RMB"] = reader.getInt();
		actionResult["First7DaysUseRMBDiamondCounts"] = reader.getInt();
		actionResult["total_month_purchase_RMB"] = reader.getInt();
		actionResult["total_purchase_RMB"] = reader.getInt();
		actionResult["total_purchase_str"] = reader.readString();
		// This value is read with getLong, so it is stored as a long and must be read back with
		// Get<long> in GetResponseData, not Get<int>.
		actionResult["first_purchase_timeData"] = reader.getLong();
	}

	public override ActionResult GetResponseData()
	{
		PlayerData.Instance.TotalTodayPurchaseRMB = actionResult.Get<int>("today_purchase_RMB");
		PlayerData.Instance.First7DaysUseRMBDiamondCounts = actionResult.Get<int>("First7DaysUseRMBDiamondCounts");
		PlayerData.Instance.TotalMonthPurchaseRMB = actionResult.Get<int>("total_month_purchase_RMB");
		PlayerData.Instance.TotalPurchaseRMB = actionResult.Get<int>("total_purchase_RMB");
		PlayerData.Instance.TotalPurchaseStr = actionResult.Get<string>("total_purchase_str");
		PlayerData.Instance.FirstPurchaseTimeData = actionResult.Get<long>("first_purchase_timeData");
		SystemBasis<EventManager>.Instance.SendEvent(EventID.EID_RefreshEvent, null, false);
		return actionResult;
	}
}
