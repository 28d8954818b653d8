/// <summary>
/// Handler for message 2164: the sprint event's video award.
/// </summary>
public class Action2164 : GameAction
{
	private ActionResult actionResult;

	public Action2164()
		: base(2164)
	{
	}

	protected override void SendParameter(NetWriter writer, ActionParam actionParam)
	{
	}

	protected override void DecodePackage(NetReader reader)
	{
		this.actionResult = new ActionResult();
		this.actionResult["result"] = reader.getInt();
		// The coins and the day's rewarded videos as the server keeps them.
		PlayerData.Instance.SprintMoney = reader.getInt();
		PlayerData.Instance.TodayAdsGetSprintMoneyCounts = reader.getInt();
	}

	public override ActionResult GetResponseData()
	{
		return this.actionResult;
	}
}
