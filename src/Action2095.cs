/// <summary>
/// Reads a signed change amount and a reason, then reports them by sign. A positive change goes to
/// OnReward, and a negative one to OnPurchase with its absolute value, so -50 is reported as 50. A
/// zero change reports a charge success in USD when GM mode is off and an order id is set. It then
/// ends the purchase and clears CHARGE_Info_cache_kv. EID_PurchaseSucceed is raised in all three
/// cases.
/// </summary>
public class Action2095 : GameAction
{
	private ActionResult actionResult;

	public Action2095()
		: base(2095)
	{
	}

	protected override void SendParameter(NetWriter writer, ActionParam actionParam)
	{
	}

	protected override void DecodePackage(NetReader reader)
	{
		this.actionResult = new ActionResult();
		this.actionResult["change"] = reader.getInt();
		this.actionResult["reason"] = reader.readString();
	}

	public override ActionResult GetResponseData()
	{
		int num = this.actionResult.Get<int>("change");
		string text = this.actionResult.Get<string>("reason");
		if (num > 0)
		{
			SystemBasis<RYDataAnalyticsManager>.Instance.OnReward(num, text);
		}
		else if (num < 0)
		{
			SystemBasis<RYDataAnalyticsManager>.Instance.OnPurchase(text, 1, -num);
		}
		else
		{
			if (!GameDefines.USE_GM && GameDefines.CHARGE_ORDER_ID != string.Empty)
			{
				SystemBasis<RYDataAnalyticsManager>.Instance.OnEvent(RYDataAnalyticsManager.Point.ZBUY_.ToString() + GameDefines.CHARGE_ITEM_ID.ToString(), null);
				DataRecharge data = TableRecharge.Instance.GetData(GameDefines.CHARGE_ITEM_ID);
				SystemBasis<RYDataAnalyticsManager>.Instance.OnChargeSuccess(GameDefines.CHARGE_ORDER_ID, data, "USD");
			}
			SystemBasis<PurchaseManager>.Instance.PurchaseOver();
			GameDefines.CHARGE_Info_cache_kv = null;
		}
		SystemBasis<EventManager>.Instance.SendEvent(EventID.EID_PurchaseSucceed, null, false);
		return this.actionResult;
	}
}
