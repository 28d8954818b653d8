/*
 * Singleton table of PvP AI rows that builds an opponent formation. GetScoreTypeList picks
 * candidate row ids, by match count during a player's first ten matches and by score range after
 * that. GetFormationStr takes one candidate's formation JSON and rebuilds it at up to 23 level
 * inputs spaced 3 apart, around, below or above the player's formation power. It scores each with
 * PlayerData and returns as JSON the one whose power is nearest the requested minimum.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class TablePVPAI : DataTableBase<DataPvPAI>
{
    public TablePVPAI()
    {
        _data_dummy = new Dictionary<uint, DataPvPAI>();
    }

    public static TablePVPAI Instance
    {
        get { return Singleton<TablePVPAI>.Instance; }
    }

    /// <summary>
    /// -1~9都按照特殊的阵型算
    /// </summary>
    /// <param name="score"></param>
    /// <returns></returns>
    public List<int> GetScoreTypeList(int score)
    {
        List<int> list = new List<int>();
        // One plus all ranked and relaxed wins and losses: 3 wins, 2 losses and no relaxed games
        // give 6.
        int winLoseSum = PlayerData.Instance.SumWin + PlayerData.Instance.SumLose
            + PlayerData.Instance.relaxWinCountFromBeginning + PlayerData.Instance.relaxLoseCountFromBeginning + 1;
        foreach (var dataPvPAI in _data_dummy)
        {
            // Through sum 10, only rows with minScore equal to minus the sum match and score is
            // ignored; sum 6 selects minScore -6.
            if (winLoseSum <= 10)
            {
                if (dataPvPAI.Value.minScore==-winLoseSum)
                {
                    list.Add((int)dataPvPAI.Value.id);
                }
            }
            else if (dataPvPAI.Value.minScore <= score && dataPvPAI.Value.maxScore >= score)
            {
                list.Add((int)dataPvPAI.Value.id);
            }
        }
        // May be empty; GetFormationStr then falls back to a random row.
        return list;
    }

    public string GetFormationStr(float addTimesRate, float minAddTimes,int AILevel,int typeDelta)
    {
        List<int> aiActorLevel = new List<int>();
        List<int> aiBoardLevel = new List<int>();
        foreach (var t in PlayerData.Instance._newActorDic)
        {
            int quailty = TableAnimals.Instance.GetData(t.Value.typeID).quality;
            foreach (var actor in t.Value.actorDic)
            {
                int targetLevel = actor.Value.Level + GameDefines.Quality_Level_Add_Arr[quailty - 1] - 1;
                if (t.Value.typeID > GameDefines._infiniteID) targetLevel = actor.Value.Level + GameDefines.Quality_Level_Add_Arr_Hero[quailty - 1] - 1;
                aiActorLevel.Add(targetLevel);
            }
        }
        foreach (var t in PlayerData.Instance._newBoardDic)
        {
            int quailty = TableBoards.Instance.GetData(t.Value.typeID).quality;
            foreach (var board in t.Value.boardDic)
            {
                int targetLevel = board.Value.Level + GameDefines.Quality_Level_Add_Arr[quailty - 1] - 1;
                aiBoardLevel.Add(targetLevel);
            }
        }

        aiActorLevel.Sort(SortLevel);
        aiBoardLevel.Sort(SortLevel);

        // Target power: minAddTimes truncated to int, never below 0.
        int minReachPower = (int)Mathf.Max(0, minAddTimes);

        //查找是否在目标战力范围内
        List<int> dataPvPAIs = new List<int>();
        dataPvPAIs = Instance.GetScoreTypeList(PlayerData.Instance.Score_normal);

        //没找到适合的阵容，就随机一个符合玩家等级阵型
        string jsonStr = string.Empty;
        // After logging an error, the fallback draws from every row in the table, not only
        // score-matched ones.
        if (dataPvPAIs.Count == 0)
        {
            Debug.LogError("不应该进这里，没找到阵容");
            jsonStr = GetMap().Values.ElementAt(Util.RandomRange(0, GetMap().Count)).formation;
        }
        else
        {
            // The chosen row's formation JSON is the template for every probe below.
            jsonStr = GetData(dataPvPAIs[Util.RandomRange(0, dataPvPAIs.Count)]).formation;
        }

        // The player's formation level power anchors all level inputs.
        int curPower = PlayerData.Instance.GetFormationLevelPower();
        //单次添加位移数
        int perNum = 3;

        List<FormationData> arr = new List<FormationData>();
        List<int> powerArr = new List<int>();

        // The window starts 8 steps of 3 below curPower and spans 23 steps, so curPower 100 gives
        // inputs 76 to 142.
        int minLen = 8;//左移8次
        int maxLen = 15;
        int count = maxLen + minLen;

        // Upper probe at curPower - 24 + 69 = curPower + 45, which is 145 for curPower 100; its
        // power is randMax.
        FormationData range = Util.GetAIFormationLevels(Util.GetJosnToFormationData(jsonStr),
            curPower - minLen * perNum + count * perNum);

        int randMax = PlayerData.Instance.GetFormationPower(range, AILevel, true);

        // Lower probe at curPower - 24, clamped at 0; its power is randMin.
        int minMaxInterval = UnityEngine.Mathf.Max(0, curPower - minLen * perNum);
        FormationData rangeMin = Util.GetAIFormationLevels(Util.GetJosnToFormationData(jsonStr), minMaxInterval);
        int randMin = PlayerData.Instance.GetFormationPower(rangeMin, AILevel, true);

        // Target between the probes: sample the window, skipping inputs of 0 or less.
        if (minReachPower >= randMin && minReachPower <= randMax)
        {
            //在可随机的范围 
            for (int i = 0; i < count; i++)
            {
                int delt = perNum;
                int newPower = curPower + (-minLen * delt + i * delt); //增加一定的杂乱
                if (newPower > 0)
                {
                    FormationData temp = Util.GetAIFormationLevels(Util.GetJosnToFormationData(jsonStr), newPower);
                    int tempPower = PlayerData.Instance.GetFormationPower(temp, AILevel, true);

                    arr.Add(temp);
                    powerArr.Add(tempPower);
                }
            }
        }
        else if (minReachPower < randMin)
        {
            // Target below randMin: step down from curPower - 24, 76 to 10 for curPower 100;
            // negative inputs are skipped, so a curPower under 24 adds nothing.
            for (int i = 0; i < count; i++)
            {
                int newPower = (curPower - minLen * perNum) - i * perNum;
                if (newPower >= 0)
                {
                    FormationData temp = Util.GetAIFormationLevels(Util.GetJosnToFormationData(jsonStr), newPower);
                    int tempPower = PlayerData.Instance.GetFormationPower(temp, AILevel, true);

                    arr.Add(temp);
                    powerArr.Add(tempPower);
                }
            }
        }
        else
        {
            // Target above randMax: step up from curPower + 45, 145 to 211 for curPower 100.
            for (int i = 0; i < count; i++)
            {
                int newPower = curPower + maxLen * perNum + i * perNum;
                if (newPower >= 0)
                {
                    FormationData temp = Util.GetAIFormationLevels(Util.GetJosnToFormationData(jsonStr), newPower);
                    int tempPower = PlayerData.Instance.GetFormationPower(temp, AILevel, true);

                    arr.Add(temp);
                    powerArr.Add(tempPower);
                }
            }
        }

        // Empty only when the branch skipped every input; the lower probe's formation is then
        // returned instead.
        if (arr.Count > 0)
        {
            FormationData formation = null;
            int count1 = 0;
            int tempPowerDiff = -1;
            // Picks the smallest absolute gap to the target; -1 means no pick yet, and the strict
            // comparison keeps the earliest index on ties.
            for (int i = 0; i < powerArr.Count; i++)
            {
                int powerDiff = Mathf.Abs(powerArr[i] - minReachPower);
                if (tempPowerDiff < 0 || tempPowerDiff > powerDiff)
                {
                    count1 = i;
                    tempPowerDiff = powerDiff;
                }
                    
            }
            formation = arr[count1];
            return Util.GetFormationToJson(formation);
        }

        return Util.GetFormationToJson(rangeMin);
    }
    private int SortLevel(int a, int b)
    {
        // The negated comparison sorts in descending order, higher levels first.
        return -a.CompareTo(b);
    }
}
