/// <summary>
/// Sends an id and reads two comma-separated strings of goods ids and today's buy counts;
/// GetResponseData writes them position by position into PlayerData.ShopGoodsList and raises
/// EID_ShopBuySucc.
/// </summary>
public class Action2134 : GameAction
{
	private ActionResult actionResult;

	/// <summary>
	/// Static, so the last goods string is shared by every instance and kept between replies.
	/// </summary>
	private static string lastradomShopStr;

	public Action2134()
		: base(2134)
	{
	}

	protected override void SendParameter(NetWriter writer, ActionParam actionParam)
	{
		writer.writeInt32("id", actionParam.Get<int>("id"));
	}

	protected override void DecodePackage(NetReader reader)
	{
		actionResult = new ActionResult();
		actionResult["shop_random_str"] = reader.readString();
		actionResult["buy_times_str"] = reader.readString();
	}

	public override ActionResult GetResponseData()
	{
		string buyTimesStr = actionResult.Get<string>("buy_times_str");
		string shopRandomStr = actionResult.Get<string>("shop_random_str");
		string[] buyTimes = buyTimesStr.Split(',');
		string[] goodsIds = shopRandomStr.Split(',');
		// The first reply only records the string; a later reply with a different goods string
		// sets NeedOpenShop.
		if (!string.IsNullOrEmpty(Action2134.lastradomShopStr) && Action2134.lastradomShopStr != shopRandomStr)
		{
			PlayerData.Instance.NeedOpenShop = true;
		}
		Action2134.lastradomShopStr = shopRandomStr;
		// Both split arrays need at least ShopGoodsList.Count entries that parse as integers, or
		// the indexing or int.Parse throws.
		for (int goodsIndex = 0; goodsIndex < PlayerData.Instance.ShopGoodsList.Count; goodsIndex++)
		{
			PlayerData.Instance.ShopGoodsList[goodsIndex].BuyTimesToday = int.Parse(buyTimes[goodsIndex]);
			PlayerData.Instance.ShopGoodsList[goodsIndex].id = int.Parse(goodsIds[goodsIndex]);
		}
		SystemBasis<EventManager>.Instance.SendEvent(EventID.EID_ShopBuySucc, null, false);
		return actionResult;
	}
}
