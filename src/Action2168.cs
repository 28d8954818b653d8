/*
 * Decodes the league reply straight into PlayerData: a result code, the ladder's fields, then a
 * count-prefixed list of standings that replaces LeagueInfoList whole. The reads must follow the
 * wire order exactly, since every field is read positionally. EID_FloorInfoChanged is raised last,
 * so listeners redraw from the complete new state.
 */
using System.Collections.Generic;

/// <summary>
/// Handler for message 2168: the league award, also pushed at login: the ladder's state (unlock, floor, season,
/// last and best results, the season award waiting) and the floor's standings, best first.
/// </summary>
public class Action2168 : GameAction
{
	private ActionResult actionResult;

	public Action2168()
		: base(2168)
	{
	}

	protected override void SendParameter(NetWriter writer, ActionParam actionParam)
	{
	}

	protected override void DecodePackage(NetReader reader)
	{
		this.actionResult = new ActionResult();
		this.actionResult["result"] = reader.getInt();
		PlayerData data = PlayerData.Instance;
		// Any positive value counts as unlocked; 0 or less means locked.
		data.bRankLeagueUnlock = reader.getInt() > 0;
		data.LeagueFloor = reader.getInt();
		data.LeagueScore = reader.getInt();
		data.LeagueSeason = reader.getInt();
		data.LeagueAccountState = reader.getInt();
		data.LastLeagueFloor = reader.getInt();
		data.LastLeaguePos = reader.getInt();
		data.BestLeagueFloor = reader.getInt();
		data.BestLeaguePos = reader.getInt();
		data.LastLeagueAward = reader.readString();
		data.LastRefreshLeagueTime = reader.getLong();
		List<UI_RankMode.TowerInfo> list = new List<UI_RankMode.TowerInfo>();
		// A count of 0 or less skips the loop, so LeagueInfoList is still replaced, by an empty
		// list.
		int num = reader.getInt();
		for (int i = 0; i < num; i++)
		{
			UI_RankMode.TowerInfo info = new UI_RankMode.TowerInfo();
			// Each entry's five fields are read between recordBegin and recordEnd, in this order.
			reader.recordBegin();
			info.id = reader.getInt();
			info.name = reader.readString();
			info.score = reader.getInt();
			info.lastOnlineTime = reader.getLong();
			info.firstBattleTime = reader.getLong();
			reader.recordEnd();
			list.Add(info);
		}
		data.LeagueInfoList = list;
		// Sent only after LeagueInfoList is assigned, so handlers never see a half-updated ladder.
		SystemBasis<EventManager>.Instance.SendEvent(EventID.EID_FloorInfoChanged, new EventParam(), false);
	}

	public override ActionResult GetResponseData()
	{
		return this.actionResult;
	}
}
