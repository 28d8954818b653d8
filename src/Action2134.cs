/// <summary>
/// Refreshes shop goods ids and today's buy counts from two comma lists.
/// </summary>
public class Action2134 : GameAction
{
	private ActionResult actionResult;

	/// <summary>
	/// Static, so the last shop string is kept across instances for the whole session.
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
		string text = actionResult.Get<string>("buy_times_str");
		string text2 = actionResult.Get<string>("shop_random_str");
		string[] array = text.Split(',');
		string[] array2 = text2.Split(',');
		// Set only when a previous string exists and differs, so the first reply never sets it.
		if (!string.IsNullOrEmpty(Action2134.lastradomShopStr) && Action2134.lastradomShopStr != text2)
		{
			PlayerData.Instance.NeedOpenShop = true;
		}
		Action2134.lastradomShopStr = text2;
		// Indexes both arrays by list position, so each list needs at least ShopGoodsList.Count
		// entries or parsing throws.
		for (int num = 0; num < PlayerData.Instance.ShopGoodsList.Count; num++)
		{
			PlayerData.Instance.ShopGoodsList[num].BuyTimesToday = int.Parse(array[num]);
			PlayerData.Instance.ShopGoodsList[num].id = int.Parse(array2[num]);
		}
		SystemBasis<EventManager>.Instance.SendEvent(EventID.EID_ShopBuySucc, null, false);
		return actionResult;
	}
}
