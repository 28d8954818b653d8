/// <summary>
/// Handler for message 2160: the silver award and the mission shop; the reply holds the silver, the week's spend and its gifts.
/// </summary>
public class Action2160 : GameAction
{
	private ActionResult actionResult;

	public Action2160()
		: base(2160)
	{
	}

	protected override void SendParameter(NetWriter writer, ActionParam actionParam)
	{
		writer.writeInt32("type", actionParam.Get<int>("type"));
		writer.writeInt32("index", actionParam.Get<int>("index"));
	}

	protected override void DecodePackage(NetReader reader)
	{
		this.actionResult = new ActionResult();
		this.actionResult["result"] = reader.getInt();
		this.actionResult["silver"] = reader.getInt();
		this.actionResult["week_use"] = reader.getInt();
		this.actionResult["award_state"] = reader.readString();
	}

	public override ActionResult GetResponseData()
	{
		// The silver, this week's spend and its gifts claimed ("0,1,0") as the server keeps them.
		PlayerData.Instance.SilverOutSea = this.actionResult.Get<int>("silver");
		PlayerData.Instance.ThisWeakUseSilver = this.actionResult.Get<int>("week_use");
		PlayerData.Instance.SilverMissionGetAwardState = System.Array.ConvertAll(this.actionResult.Get<string>("award_state").Split(','), int.Parse);
		SystemBasis<EventManager>.Instance.SendEvent(EventID.EID_MissionShopAwardStateChanged, null, false);
		return this.actionResult;
	}
}
