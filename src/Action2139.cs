/// <summary>
/// Sends one _id and reads a mission award count and string; GetResponseData stores them as
/// PlayerData.MissionAwardCount and MissionAwardStr, then raises EID_RefreshMissionUI.
/// </summary>
public class Action2139 : GameAction
{
	private ActionResult actionResult;

	public Action2139()
		: base(2139)
	{
	}

	protected override void SendParameter(NetWriter writer, ActionParam actionParam)
	{
		writer.writeInt32("_id", actionParam.Get<int>("_id"));
	}

	protected override void DecodePackage(NetReader reader)
	{
		actionResult = new ActionResult();
		actionResult["get_mission_award_count"] = reader.getInt();
		actionResult["get_mission_award_str"] = reader.readString();
	}

	public override ActionResult GetResponseData()
	{
		// Both values replace, rather than add to, what PlayerData held before.
		PlayerData.Instance.MissionAwardCount = actionResult.Get<int>("get_mission_award_count");
		PlayerData.Instance.MissionAwardStr = actionResult.Get<string>("get_mission_award_str");
		SystemBasis<EventManager>.Instance.SendEvent(EventID.EID_RefreshMissionUI, null, false);
		return actionResult;
	}
}
