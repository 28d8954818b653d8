/// <summary>
/// Sends an index and reads a VIP award string and a level; GetResponseData stores both in
/// PlayerData, sets NeedShowPurchaseVip when the level changes, and raises
/// EID_PurchaseVIPInfoChanged.
/// </summary>
public class Action2140 : GameAction
{
	private ActionResult actionResult;

	/// <summary>
	/// Starts at 0 in each new instance, so the first reply an instance handles only records the
	/// level and does not set the flag.
	/// </summary>
	private int lastPurchaseVIPLevel;

	public Action2140()
		: base(2140)
	{
	}

	protected override void SendParameter(NetWriter writer, ActionParam actionParam)
	{
		writer.writeInt32("index", actionParam.Get<int>("index"));
	}

	protected override void DecodePackage(NetReader reader)
	{
		actionResult = new ActionResult();
		actionResult["VipAwardStr"] = reader.readString();
		actionResult["Level"] = reader.getInt();
	}

	public override ActionResult GetResponseData()
	{
		PlayerData.Instance.PurchaseVipLevel = actionResult.Get<int>("Level");
		PlayerData.Instance.PurchaseVIPAwardStr = actionResult.Get<string>("VipAwardStr");
		if (lastPurchaseVIPLevel != 0 && lastPurchaseVIPLevel != (int)PlayerData.Instance.PurchaseVipLevel)
		{
			PlayerData.Instance.NeedShowPurchaseVip = true;
		}
		lastPurchaseVIPLevel = (int)PlayerData.Instance.PurchaseVipLevel;
		SystemBasis<EventManager>.Instance.SendEvent(EventID.EID_PurchaseVIPInfoChanged, null, false);
		return actionResult;
	}
}
