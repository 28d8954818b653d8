/// <summary>
/// Sends an id and counts and reads a festival shop string and a festival_use integer;
/// GetResponseData passes the string to InitFestivalDic, stores the total, and raises
/// EID_FestivalInfoChanged.
/// </summary>
public class Action2148 : GameAction
{
	private ActionResult actionResult;

	public Action2148()
		: base(2148)
	{
	}

	protected override void SendParameter(NetWriter writer, ActionParam actionParam)
	{
		writer.writeInt32("id", actionParam.Get<int>("id"));
		writer.writeInt32("counts", actionParam.Get<int>("counts"));
	}

	protected override void DecodePackage(NetReader reader)
	{
		actionResult = new ActionResult();
		actionResult["buy_festival_shop_str"] = reader.readString();
		actionResult["festival_use"] = reader.getInt();
	}

	public override ActionResult GetResponseData()
	{
		PlayerData.Instance.InitFestivalDic(actionResult.Get<string>("buy_festival_shop_str"));
		// festival_use replaces festivalMoneyTotalUse outright rather than adding to it.
		PlayerData.Instance.festivalMoneyTotalUse = actionResult.Get<int>("festival_use");
		SystemBasis<EventManager>.Instance.SendEvent(EventID.EID_FestivalInfoChanged, null, false);
		return actionResult;
	}
}
