/*
 * Keeps the client's missions keyed by id and turns game events into progress requests to the
 * server. Server strings rebuild the dictionary through UpdateOneMissionData. CheckSendMassage
 * matches an event against each mission's table definition, which GetMissionData parses, before
 * calling NetManager. Update polls once a second and asks the server for another mission when four
 * hours have passed since the last refresh and a mission slot is free.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MissionManager : SystemBasis<MissionManager>
{
	public Dictionary<int, MissionData> missionDic = new Dictionary<int, MissionData>();

	public int RefreshMissionCd;

	public bool _checkFill = true;

	/// <summary>
	/// Seconds left until Update next runs its refresh check; it is reset to 1 after each check.
	/// </summary>
	private float _request_cd = 1f;

	public void CheckSendMassage(MissionType type, int count, int analysisID = 0)
	{
		if (PlayerData.Instance.Level < TableUnlockLevel.Instance.GetData(10001).unlock_level)
		{
			return;
		}
		if (GameConfige.isReplay || !GameConfige._isPVP)
		{
			return;
		}
		foreach (KeyValuePair<int, MissionData> item in this.missionDic)
		{
			int id = item.Value.id;
			MissionInfo missionData = this.GetMissionData(id);
			if (missionData.type != type)
			{
				continue;
			}
			// For these types the first analysis id is a minimum, so a threshold of 3 accepts
			// events with analysisID 3 or more. These branches skip the state check below.
			if (type == MissionType.一局完成N次棍子破坏 || type == MissionType.一局完成N次绳结破坏 || type == MissionType.一局完成N次绳子破坏 || type == MissionType.一局使用N种动物攻击 || type == MissionType.在一局中拾取N个道具)
			{
				if (analysisID >= missionData.analysisIDList[0])
				{
					NetManager.Instance.RequestUpdateMissionProgress(id, count);
				}
				continue;
			}
			// Here the first analysis id is a maximum round count: a win in round 4 counts against
			// a limit of 5 but not against a limit of 3.
			if (type == MissionType.N回合内获得一次胜利)
			{
				if (analysisID <= missionData.analysisIDList[0])
				{
					NetManager.Instance.RequestUpdateMissionProgress(id, count);
				}
				continue;
			}
			// For other types an empty list accepts any analysis id; otherwise the event's id must
			// be listed, and only missions in state 0 are reported.
			if (missionData.analysisIDList.Count != 0 && !missionData.analysisIDList.Contains(analysisID))
			{
				continue;
			}
			if (item.Value.state == 0)
			{
				NetManager.Instance.RequestUpdateMissionProgress(id, count);
			}
		}
	}

	public override void Update()
	{
		base.Update();
		if (this._request_cd > 0f)
		{
			this._request_cd -= Time.deltaTime;
			return;
		}
		this._request_cd = 1f;
		int refreshIntervalSeconds = 14400;
		if (PlayerData.Instance.LastRefreshMissionTimeData != 0L)
		{
			// Ticks since the last refresh, converted to seconds. With a 14400-second interval,
			// 3600 seconds elapsed leaves a countdown of 10800.
			long elapsedSeconds = (Util.GetCurrentDateTime().Ticks - PlayerData.Instance.LastRefreshMissionTimeData) / GameDefines._tick_to_sec;
			this.RefreshMissionCd = (int)((long)refreshIntervalSeconds - elapsedSeconds);
			if (this.RefreshMissionCd <= 0)
			{
				int maxMissionCount = 3 + PlayerData.Instance.VipData.value10;
				if (SystemBasis<MissionManager>.Instance.missionDic.Count < maxMissionCount)
				{
					// Stamping the time before the request makes the countdown positive again, so
					// the request is not repeated every second while the reply is pending.
					PlayerData.Instance.LastRefreshMissionTimeData = Util.GetCurrentDateTime().Ticks;
					NetManager.Instance.RequestCheckAddMission();
				}
			}
		}
	}

	public int GetCanGetRewardMissionCount()
	{
		int rewardCount = 0;
		foreach (KeyValuePair<int, MissionData> item in this.missionDic)
		{
			if (item.Value.state == 1)
			{
				rewardCount++;
			}
		}
		return rewardCount;
	}

	public void CheckSendMassage(int id, int count)
	{
		NetManager.Instance.RequestUpdateMissionProgress(id, count);
	}

	public void UpdateAllMissionData(string missionIDs, string missionProgress, string missionStates, string types)
	{
		if (missionIDs == string.Empty)
		{
			return;
		}
		this.missionDic.Clear();
		string[] idParts = missionIDs.Split(',');
		string[] progressParts = missionProgress.Split(',');
		string[] stateParts = missionStates.Split(',');
		string[] typeParts = types.Split(',');
		int maxMissionCount = 3 + PlayerData.Instance.VipData.value10;
		for (int i = 0; i < Mathf.Min(maxMissionCount, idParts.Length); i++)
		{
			int id = int.Parse(idParts[i]);
			this.UpdateOneMissionData(id, int.Parse(progressParts[i]), int.Parse(stateParts[i]), int.Parse(typeParts[i]));
		}
	}

	public void UpdateOneMissionData(int id, int progress, int state, int awardType)
	{
		if (this.missionDic.ContainsKey(id))
		{
			this.missionDic[id].progress = progress;
			this.missionDic[id].state = state;
			// State 99 marks a removed mission: an existing entry is deleted, and a new one is
			// never added.
			if (state == 99)
			{
				this.missionDic.Remove(id);
			}
		}
		else if (state != 99)
		{
			this.missionDic.Add(id, new MissionData
			{
				id = id,
				progress = progress,
				state = state,
				awardType = awardType
			});
		}
	}

	private MissionInfo GetMissionData(int id)
	{
		MissionInfo result = new MissionInfo();
		string analysis_str = TableMission.Instance.GetData(id).analysis_str;
		string[] analysisParts = analysis_str.Split(';');
		result.type = (MissionType)int.Parse(analysisParts[0]);
		result.counts = int.Parse(analysisParts[1]);
		if (analysisParts.Length > 2)
		{
			string[] analysisIds = analysisParts[2].Split(',');
			for (int i = 0; i < analysisIds.Length; i++)
			{
				result.analysisIDList.Add(int.Parse(analysisIds[i]));
			}
		}
		return result;
	}

	public override void Release()
	{
		base.Release();
		this.missionDic.Clear();
	}
}
