/// <summary>
/// Handler for message 2042: mission progress (counts above 0) or a finished mission's reward (counts 0); the reply,
/// as 2041's and 2080's, holds the player's missions and mission chests.
/// </summary>
public class Action2042 : GameAction
{
	private ActionResult actionResult;

	public Action2042()
		: base(2042)
	{
	}

	protected override void SendParameter(NetWriter writer, ActionParam actionParam)
	{
		writer.writeInt32("mission_id", actionParam.Get<int>("mission_id"));
		writer.writeInt32("counts", actionParam.Get<int>("counts"));
	}

	protected override void DecodePackage(NetReader reader)
	{
		this.actionResult = new ActionResult();
		this.actionResult["result"] = reader.getInt();
		ReadMissions(reader, this.actionResult);
	}

	/// <summary>
	/// The missions as comma lists read in parallel (ids, progress, states, award types), then the chests' count and flags and today's refreshes.
	/// </summary>
	public static void ReadMissions(NetReader reader, ActionResult result)
	{
		result["mission_ids"] = reader.readString();
		result["mission_progress"] = reader.readString();
		result["mission_states"] = reader.readString();
		result["mission_types"] = reader.readString();
		result["mission_award_count"] = reader.getInt();
		result["mission_award_str"] = reader.readString();
		result["refresh_mission_times"] = reader.getInt();
	}

	public static void UpdateMissions(ActionResult result)
	{
		SystemBasis<MissionManager>.Instance.UpdateAllMissionData(result.Get<string>("mission_ids"), result.Get<string>("mission_progress"),
			result.Get<string>("mission_states"), result.Get<string>("mission_types"));
		PlayerData.Instance.MissionAwardCount = result.Get<int>("mission_award_count");
		PlayerData.Instance.MissionAwardStr = result.Get<string>("mission_award_str");
		PlayerData.Instance.TodayRefreshMissionTimes = result.Get<int>("refresh_mission_times");
		SystemBasis<EventManager>.Instance.SendEvent(EventID.EID_RefreshMissionUI, null, false);
	}

	public override ActionResult GetResponseData()
	{
		UpdateMissions(this.actionResult);
		return this.actionResult;
	}
}
