/*
 * Keeps each achievement's reported progress and claim state, queues achievements that newly reach
 * their target for a timed announcement, and batches locally counted progress for upload.
 * UpdateAchievement stores incoming progress twice: per id, with the claim flag, and per type, as
 * the highest count seen. The finish, progress and reward queries read that per-type maximum
 * against the table thresholds. CheckDisplayFinish compares progress against a per-id baseline in
 * toCheckDisplayDic, so an achievement is queued once, when it crosses its target. Update shows
 * queued ids one at a time, four seconds apart, and flushes the counts that CheckSendMassage
 * gathered every two seconds.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// Per-id state: the last progress reported for the id, and isReward, which is true when the
/// reported flag was 1 (already claimed).
/// </summary>
public class AchievementInfo
{
	public int progress;
	public bool isReward;
	
}
//成就系统
public class AchievementManager : SystemBasis<AchievementManager>
{
    /// <summary>
    /// Per-id progress and claim flag, filled only by UpdateAchievement.
    /// </summary>
    Dictionary<int,AchievementInfo> _achievementIDDic = new Dictionary<int, AchievementInfo >();
    /// <summary>
    /// Per-type highest progress seen; every finish and progress query reads this rather than the
    /// per-id value.
    /// </summary>
    Dictionary<int, int> _achievementTypeDic = new Dictionary<int, int>();
    float sendTimer =0;  //发送最基础进度同步定时器
    /// <summary>
    /// Per-id baseline progress; an announcement fires only when progress moves from below the
    /// target to at or above it.
    /// </summary>
    Dictionary<int, int> toCheckDisplayDic = new Dictionary<int,int> ();
    /// <summary>
    /// FIFO of achievement ids waiting to be announced.
    /// </summary>
    List<int> toDisplayList = new List<int>();
    /// <summary>
    /// -1 means no announcement is on screen; otherwise seconds since the current one started.
    /// </summary>
    float timer = -1;

    /// <summary>
    /// Progress counted locally since the last flush, keyed by achievement id.
    /// </summary>
    Dictionary<int, int> sendDic = new Dictionary<int,int>();

    /// <summary>
    /// Runs only in live PVP. It credits count to the first table entry the map yields whose
    /// analysis_type matches type and whose analysis_list is empty or contains analysisID; later
    /// matching entries get nothing.
    /// </summary>
    public void CheckSendMassage(AchievementType type, int count, int analysisID=0)
    {
        if (GameConfige.isReplay || !GameConfige._isPVP)
        {
            return;
        }
        DataAchievement data = null;
        int id = 0;
        foreach( var achi in TableAchievement.Instance.GetMap())
        {
            if(achi.Value.analysis_type == (int)type)
            {
                if( achi.Value.analysis_list.Count == 0 || achi.Value.analysis_list.Contains(analysisID))
                {
                    data = achi.Value;
                    id = (int) achi.Key;
                    break;
                }
            }
        }
        if (data != null)
        {
            // Counts add up between flushes: calls with 1 and then 3 leave 4 for that id.
            sendDic[id] = sendDic.ContainsKey(id) ? sendDic[id] + count : count;
        }
    }
    
    public override void Update()
    {
        base.Update();
        // Starts the next announcement only while none is running, taking the oldest queued id.
        if( timer < 0 && toDisplayList.Count >0)
        {
            SystemBasis<EventManager>.Instance.SendEvent(EventID.EID_ReachAchieve, new Event_ReachAchieve(){id=toDisplayList[0]}, false);
            toDisplayList.RemoveAt(0);
            timer = 0;
        }
        if (timer >= 0)
        {
            timer += Time.deltaTime;
            // After 4 seconds the slot frees, so queued announcements are spaced at least 4
            // seconds apart.
            if (timer >= 4)
            {
                timer = -1;
            }
        }

        sendTimer += Time.deltaTime;
        // Every 2 seconds any batched counts are sent and cleared, so each count is sent in only
        // one request.
        if(sendTimer > 2)
        {
            sendTimer = 0;
            if( sendDic.Count > 0)
            {
                NetManager.Instance.RequestUpdateAchievemnetProgress(sendDic);
                sendDic.Clear();
            }
        }
    }
    
    public override void Reset()
    {
        base.Reset();
    }

    public override void Release()
    {
        base.Release();
        _achievementIDDic.Clear();
        _achievementTypeDic.Clear();
        toDisplayList.Clear();
    }

    /// <summary>
    /// isReward 1 means claimed. The type entry only grows: type counts of 3 then 2 leave 3. The id
    /// entry is overwritten with each report.
    /// </summary>
    public void UpdateAchievement(int id, int count, int isReward)
    {
        DataAchievement data = TableAchievement.Instance.GetData(id);
        int type = data.type;
        
        if(_achievementTypeDic.ContainsKey(type))
        {
            if(_achievementTypeDic[type] < count)
            {
                _achievementTypeDic[type] = count;
            }
        }
        else
        {
            _achievementTypeDic.Add(type, count);
        }
        if(_achievementIDDic.ContainsKey(id))
        {
            _achievementIDDic[id].isReward = isReward == 1;
            _achievementIDDic[id].progress = count;           
        }
        else
        {
            _achievementIDDic.Add(id, new AchievementInfo() { isReward = isReward == 1, progress=count});
        }
        // Only unclaimed achievements can be announced.
        if (isReward != 1)
        {
            CheckDisplayFinish(id);
        }
        // The baseline is set only on an id's first report, and after the check above, so the
        // first report never announces: an achievement already complete at that point stays
        // silent.
        if( !toCheckDisplayDic.ContainsKey(id))
        {
            toCheckDisplayDic.Add(id, count);
        }



    }

    public void CheckDisplayFinish(int id)
    {
        DataAchievement data = TableAchievement.Instance.GetData(id);
        // Worked case: target 10, baseline 7, progress 10 queues the id. The baseline then becomes
        // 10, so later reports fail the first comparison.
        if (toCheckDisplayDic.ContainsKey(id) && toCheckDisplayDic[id] < data.analysis_count && _achievementIDDic[id].progress >= data.analysis_count && data.isActive > 0)
        {
            toCheckDisplayDic[id] = _achievementIDDic[id].progress;
            toDisplayList.Add(id);
            // Achievements flagged tell_all are also broadcast to world chat under the player's
            // name.
            if (data.tell_all > 0)
            {
                string content = Util.FormatChat(WorldTalkType.MonkeySpeaker, WorldTalkContentType.Achievement, PlayerData.Instance.Name, Util.GetLanguageStr(data.name_id));
                NetManager.Instance.SendWorldTalk(content, PlayerData.Instance.ID.ToString(), 8, PlayerData.Instance.TalkBgIcon, 1);

            }
        }
    }

    /// <summary>
    /// Resets the baseline of every achievement sharing this id's type to this id's progress (0 if
    /// the id is unknown). Entries already at or past their target under that value will not be
    /// announced.
    /// </summary>
    public void UpdateToCheckDisplayFinishDic(int id)
    {
        DataAchievement data = TableAchievement.Instance.GetData(id);
        int type = data.type;
        List<DataAchievement> dataList = TableAchievement.Instance.GetAchieveItemByType(type);
        for (int i = 0; i < dataList.Count; i++)
        {
            int dataId = (int)dataList[i].id;
            if (toCheckDisplayDic.ContainsKey(dataId))
                toCheckDisplayDic[dataId] = _achievementIDDic.ContainsKey(id) ? _achievementIDDic[id].progress : 0;
            else
                toCheckDisplayDic.Add(dataId, _achievementIDDic.ContainsKey(id) ? _achievementIDDic[id].progress : 0);

        }
    }
    //获取对应类型成就进度
    public int GetAchievementProgress(int id)
    {
        // Returns the type's maximum progress, not the id's own value, or 0 if the type has never
        // been reported.
        int progress = 0;
        int type = TableAchievement.Instance.GetData(id).type;
        if (_achievementTypeDic.ContainsKey(type))
        {
            progress = _achievementTypeDic[type];
        }
        return progress;
    }
    //成就是否达到
    public bool GetIsAchievementFinish(int id)
    {
        // Finished means the type's maximum has reached this entry's analysis_count and the entry
        // is active.
        DataAchievement data = TableAchievement.Instance.GetData(id);
        int type = data.type;
        if (_achievementTypeDic.ContainsKey(type))
        {
            int progress = _achievementTypeDic[type];
            int count = data.analysis_count;
            if (count <= progress)
            {
                return data.isActive > 0;
            }
        }
        return false;
    }

    //获取类型可领取的数量
    public int GetCanGetRewardAchievementCount()
    {
        int count = 0;
        // Keys are treated as types. The result is how many types have at least one claimable
        // entry.
        List<int> keys = new List<int>(TableAchievement.Instance.GetAchieveDic().Keys);
        for (int i = 0; i < keys.Count; i++)
        {
            if (GetAchievementCanGetAward(keys[i]))
            {
                count++;
            }
        }
        return count;
    }

    public int GetFinishedAchieveCount()
    {
        int count = 0;
        // Counts finished ids across the whole table.
        foreach (var item in TableAchievement.Instance.GetMap())
        {
            if (GetIsAchievementFinish((int)item.Value.id))
                count++;
        }
        return count;
    }

    //该类型是否可领取
    public bool GetAchievementCanGetAward(int type)
    {
        List<DataAchievement> dataList = TableAchievement.Instance.GetAchieveItemByType(type);
        for (int i = 0; i < dataList.Count; i++)
        {
            if (GetCanAchievementGetAward((int)dataList[i].id))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 获取当前进度条的成就
    /// 为达成或者未领奖的最小id
    /// 如果没有，则返回最大的一个
    /// </summary>
    /// <returns></returns>
    public int GetCurrentProgressingAchievement(int type)
    {
        // Walks the type's entries in list order. It returns the first entry not yet reached.
        // Failing that, it returns the first reached entry that has a per-id record marked
        // unclaimed. Otherwise it returns the last entry, or int.MinValue for an empty list.
        // Example: targets 5, 10, 20 with progress 12 and the first entry claimed: the second
        // entry is returned if unclaimed, else the third.
        List<DataAchievement> dataList = TableAchievement.Instance.GetAchieveItemByType(type);
        int findId = int.MinValue;
        for(int i=0;i<dataList.Count;i++)
        {
            int progress = GetAchievementProgress((int)dataList[i].id);
            // 尚未完成目标的
            if (progress < dataList[i].analysis_count)
            {
                findId = (int)dataList[i].id;
                break;
            }
            findId = (int)dataList[i].id;
            // A reached entry with no per-id record is passed over like a claimed one.
            if (_achievementIDDic.ContainsKey((int)dataList[i].id) && 
                !_achievementIDDic[(int)dataList[i].id].isReward)
            {
                break;
            }
        }

        return findId;
    }

    public bool GetCanAchievementGetAward(int id)
    {
        DataAchievement data = TableAchievement.Instance.GetData(id);
        // Expects a per-id record for any id whose type has reached the target; the claim flag is
        // read from it.
        if (GetIsAchievementFinish(id) && !_achievementIDDic[id].isReward)
        {
            return true;
        }
        return false;
    }
}
