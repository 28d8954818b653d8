/*
 * Generates random AI opponent formations offline and appends each one as a JSON line to a text
 * file. doooo walks a table of score tiers and, for each tier, calls Create the requested number
 * of times for formation IDs 1 to 3. Create picks a lineup template by weighted random among the
 * templates unlocked at that score. It then fills six shuffled actor slots with animals and five
 * shuffled board slots with boards, each by a weighted roll that favours higher levels and
 * penalises repeats. The Get helpers read the config tables and keep only rows whose score
 * threshold is at or below the tier.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class CreateAIFormation : MonoBehaviour
{
    /// <summary>
    /// Maps a score tier to how many formations to build for formation IDs 1, 2 and 3, in that
    /// order.
    /// </summary>
    Dictionary<int,int[]> dic=new Dictionary<int,int[]>();

    void Update()
    {
    }

    public void doooo()
    {
        // The Count check fills the table only on the first call, since Dictionary.Add throws on a
        // duplicate key and a second fill would fail.
        if (dic.Count == 0)
        {
            dic.Add(1000,new int[]{50,20,0});
            dic.Add(2000, new int[] { 60, 40, 0 });
            dic.Add(3000, new int[] { 120, 120, 40 });
            dic.Add(4000, new int[] { 110, 120, 50 });
            dic.Add(5000, new int[] { 100, 120, 60 });
            dic.Add(6000, new int[] { 100, 120, 70 });
            dic.Add(7000, new int[] { 100, 120, 80 });
            dic.Add(8000, new int[] { 100, 120, 80 });
            dic.Add(9000, new int[] { 100, 120, 80 });
            dic.Add(10000, new int[] { 100, 120, 80 });
            dic.Add(11000, new int[] { 100, 120, 80 });
            dic.Add(12000, new int[] { 100, 120, 80 });
            dic.Add(13000, new int[] { 100, 120, 80 });
            dic.Add(14000, new int[] { 100, 120, 80 });
            dic.Add(15000, new int[] { 100, 120, 80 });
        }

        // Example: the 1000 entry makes 50 formations with ID 1, 20 with ID 2 and none with ID 3.
        // Each Create call writes one line, even when it restarts internally.
        foreach (KeyValuePair<int, int[]> scorePair in dic)
        {
            for (int i = 0; i < 3; i++)
            {
                for (int j = 0; j < scorePair.Value[i]; j++)
                {
                    Create(i + 1, scorePair.Key);
                }
            }
        }
    }

    /// <summary>
    /// Builds one formation for the given formation ID and score and appends it to the output file.
    /// It starts over from scratch when an actor slot cannot be filled.
    /// </summary>
    void Create(int formationID, int score)
    {
        FormationData fdata = new FormationData()
        {
            actorsDic = new Dictionary<int, NewActorData>(),
            boardsDic = new Dictionary<int, NewBoardData>(),
            formationID = formationID,
            formationValue1 = 0,
            formationValue2 = 0,
            formationValue3 = 0
        };

        //////////////计算比例
        int rateAll = 0;
        // Weighted pick of a template: the rates are summed, a roll is drawn in that span, and the
        // row whose cumulative range [rm, rm + rate) contains the roll wins. Example: rates 10 and
        // 30 give rateAll 40; a roll of 25 misses [0,10), then rm becomes 10 and [10,40) selects
        // the second row.
        List<DataCreatAIFormation_LiuPai> allLiuPaiList = GetAllAllowedLiuPaiList(score);
        foreach (var item in allLiuPaiList)
        {
            rateAll += item.rate;
        }
        int ratercur = Util.RandomRange(0, rateAll);
        int rm = 0;
        DataCreatAIFormation_LiuPai gslm = null;
        for (int i = 0; i <= allLiuPaiList.Count; i++)
        {
            var lpitem = allLiuPaiList[i];
            if (rm <= ratercur && rm + lpitem.rate > ratercur)
            {
                gslm = lpitem;
                break;
            }
            rm += lpitem.rate;
        }

        // The template's four type fields are how many actors of each category, 0 to 3, to place.
        int[] ani = new int[4];
        ani[0]=gslm.type1;
        ani[1] = gslm.type2;
        ani[2] = gslm.type3;
        ani[3] = gslm.type4;


        // The six actor slots. Each placed actor takes the first slot of the shuffled list and
        // removes it, so the four counts together must total at most six.
        List<int> actorPosCanChlist = new List<int> { 1, 2, 5, 8, 9, 12 };
        // Counts how many times each animal id has been placed in this formation, which lowers its
        // weight for later slots.
        Dictionary<int, int> typeCountPair = new Dictionary<int, int>();
        Util.Shuffle(1f,ref actorPosCanChlist);


        for (int itypeA = 0; itypeA < ani.Length; itypeA++)
        {
            for (int k = 0; k < ani[itypeA]; k++)
            {
                //所有能选择的动物的列表
                List<DataCreatAIFormation_DongWu> alist = GetAllowedAniList(score, itypeA);
                //选择的坑位
                int pos = actorPosCanChlist[0];
                actorPosCanChlist.RemoveAt(0);
                //每个动物出现权重的和
                int addup = 0;
                //动物及其权重
                Dictionary<int, int> itemAddupRe = new Dictionary<int, int>();
                foreach (var item in alist)
                {
                    // The animal's level for the current category. GetAllowedAniList only returns
                    // animals whose level for this category is above zero.
                    int lv = item.type1;
                    switch (itypeA)
                    {
                        case 0:
                            lv = item.type1;
                            break;
                        case 1:
                            lv = item.type2;
                            break;
                        case 2:
                            lv = item.type3;
                            break;
                        case 3:
                            lv = item.type4;
                            break;
                    }


                    // Each animal has a per-slot weight array indexed by formation ID minus one,
                    // so every array needs entries for IDs 1 to 3.
                    int[] posLeftarr = item.posarr_1;
                    switch (pos)
                    {
                        case 1:
                            posLeftarr = item.posarr_1;
                            break;
                        case 2:
                            posLeftarr = item.posarr_2;
                            break;
                        case 5:
                            posLeftarr = item.posarr_5;
                            break;
                        case 8:
                            posLeftarr = item.posarr_8;
                            break;
                        case 9:
                            posLeftarr = item.posarr_9;
                            break;
                        case 12:
                            posLeftarr = item.posarr_12;
                            break;
                    }

                    int posleft = posLeftarr[formationID - 1];
                    //lv等级
                    //posleft 坑位的权重数
                    //typeCountPair[item.id] 动物已加权总数
                    int count = 0;
                    // TryGetValue leaves count at 0 for an animal not yet placed.
                    typeCountPair.TryGetValue((int)item.id, out count);

                    // For this id the base weight is scaled by 15000/(score - 800), so it shrinks
                    // as score rises. Example: base 15 at score 3000 gives 15 × 15000 / 2200 =
                    // 102, and at score 15000 it gives 15. A negative exponent makes Pow return
                    // less than 1, so the weight ends at -1 or lower and the couT > 0 check drops
                    // it.
                    if (item.id == 10001)
                    {
                        int couT = (int)Mathf.Pow(4, lv + posleft - count - 1) - 1;
                        couT = (int)(((float)couT *15000) / (score-800));
                        if (couT > 0)
                        {
                            addup += couT;
                            itemAddupRe.Add((int)item.id, couT);
                        }
                    }
                    else
                    {
                        // Weight is 4^(lv + posleft - count - 1) - 1, so each earlier placement of
                        // the same animal cuts it by about four. Example: lv 2 and posleft 1 give
                        // 15 on first use, 3 after one placement, and after two placements the
                        // exponent reaches 0 and the animal is excluded.
                        if (lv + posleft - count > 1)
                        {
                            int couT = (int)Mathf.Pow(4, lv + posleft - count - 1) - 1;
                            addup += couT;
                            itemAddupRe.Add((int)item.id, couT);
                        }
                    }
                }

                // No animal has positive weight for this slot, so the whole formation is discarded
                // and Create runs again with the same arguments. Returning here keeps the
                // discarded formation from being written.
                if (addup == 0)
                {
                    Create(formationID, score);
                    return;
                }

                //放进去
                int res = Util.RandomRange(0, addup);
                // Uses the same cumulative-range walk as the template pick, over itemAddupRe in
                // its enumeration order.
                int ir = 0;
                foreach (var item in itemAddupRe)
                {
                    if (ir <= res && ir + item.Value > res)
                    {
                        //命中

                        float rate = TableHeroRate.Instance.GetData(item.Key).rate * Mathf.Pow(((float)score)/7500,0.5f);
                        // rat is a fraction in roughly 0 to 1. When it falls below rate, 10000 is
                        // added to the animal's type id. The rate is the table rate times
                        // sqrt(score / 7500): the factor is 1 at 7500, about 0.58 at 2500 and
                        // about 1.41 at 15000.
                        float rat = Util.RandomRange(0, 1000000)/(float)1000000;
                        int type = item.Key;
                        if (rat<rate)
                        {
                            type += 10000;
                        }

                        // KeyID is "rob" followed by three random numbers from the 100000–1000000
                        // range. The actor is keyed by its slot, which is unique because used
                        // slots are removed from the list.
                        fdata.actorsDic.Add(pos, new NewActorData()
                        {
                            KeyID = string.Format("{0}-{1}-{2}-{3}", "rob", Util.RandomRange(100000, 1000000), Util.RandomRange(100000, 1000000),
                    Util.RandomRange(100000, 1000000)),
                            Level = 1,
                            PosID = pos,
                            Spirite = new List<SpiritData>(),
                            State = 0,
                            TypeID = type,
                            value1 = 0.0, value2 = 0.0, value3 = 0.0,
                        });


                        // Records the placement under the animal's own id, not the +10000 variant,
                        // so later weights see the repeat.
                        if (typeCountPair.ContainsKey((int)item.Key))
                        {
                            typeCountPair[(int)item.Key]++;
                        }
                        else
                        {
                            typeCountPair.Add((int)item.Key, 1);
                        }

                        break;

                    }
                    else
                    {
                        ir += item.Value;
                    }
                }




            }


        }
        Dictionary<int, int> itemAddupRePP = new Dictionary<int, int>();

        // The five board slots, shuffled and consumed one per iteration, so each slot gets at most
        // one board.
        List<int> BList = new List<int> { 3, 7, 14, 11, 16 };
        Util.Shuffle(1f, ref BList);
        for (int Bix = 0; Bix < 5; Bix++)
        {
            // The score filter is the same for every slot; only the per-slot weight array differs.
            List<DataCreatAIFormation_GunSheng> glist = GetAllowedBoardList(score);
            int Breal = BList[0];
            BList.RemoveAt(0);
            int addup = 0;
            Dictionary<int, int> itemAddupRe = new Dictionary<int, int>();
            foreach (var item in glist)
            {
                int[] posLeftarr = item.posArr_11;
                switch (Breal)
                {
                    case 3:
                        posLeftarr = item.posArr_3;
                        break;
                    case 7:
                        posLeftarr = item.posArr_7;
                        break;
                    case 11:
                        posLeftarr = item.posArr_11;
                        break;
                    case 14:
                        posLeftarr = item.posArr_14;
                        break;
                    case 16:
                        posLeftarr = item.posArr_16;
                        break;
                }

                // Per-slot weight array indexed by formation ID minus one, as for actors.
                int posleft = posLeftarr[formationID - 1];
                //posleft 坑位的权重数
                int count = 0;
                // itemAddupRePP counts boards already placed in this formation across all five
                // slots.
                itemAddupRePP.TryGetValue((int)item.id, out count);
                if (posleft - count > 0)
                {
                    // Weight is 4^(posleft - count) - 1, which is at least 3 whenever it is added.
                    // Example: posleft 2 gives 15 first, 3 after one placement, and then the board
                    // drops out.
                    int couT = (int)Mathf.Pow(4, posleft - count) - 1;
                    addup += couT;
                    itemAddupRe.Add((int)item.id, couT);
                }
            }

            //放进去
            int res = Util.RandomRange(0, addup);
            int ir = 0;
            // Unlike actors, boards have no restart. If no board qualifies, itemAddupRe is empty,
            // nothing is hit and this slot is left without a board.
            foreach (var item in itemAddupRe)
            {
                if (ir <= res && ir + item.Value > res)
                {
                    //命中

                    if (itemAddupRePP.ContainsKey((int)item.Key))
                    {
                        itemAddupRePP[(int)item.Key]++;
                    }
                    else
                    {
                        itemAddupRePP.Add((int)item.Key, 1);
                    }
                    fdata.boardsDic.Add(Breal, new NewBoardData()
                    {
                        KeyID = string.Format("{0}-{1}-{2}-{3}", "rob", Util.RandomRange(100000, 1000000), Util.RandomRange(100000, 1000000), Util.RandomRange(100000, 1000000)),
                        Level = 1,
                        PosID = Breal,
                        State = 0,
                        TypeID = (int)item.Key,
                        Value1 = 0.0,
                        Value2 = 0.0,
                        Value3 = 0.0,
                    });

                    break;

                }
                else
                {
                    ir += item.Value;
                }
            }


        }







        string str = Util.GetFormationToJson(fdata);
        // The file is opened and closed once for every formation written.
        // The folder is a setting (env GAME_AI_FORMATION_DIR, default persistentDataPath).
        string dir = System.Environment.GetEnvironmentVariable("GAME_AI_FORMATION_DIR");
        // AppendText creates Res.txt if it is absent and appends otherwise, so each run adds one
        // JSON formation per line after the lines from earlier runs.
        StreamWriter sr = File.AppendText(Path.Combine(string.IsNullOrEmpty(dir) ? Application.persistentDataPath : dir, "Res.txt"));
        sr.WriteLine(str);
        sr.Close();
    }

    //获得所有需要的数组
    List<DataCreatAIFormation_LiuPai> GetAllAllowedLiuPaiList(int score)
    {
        // Returns every template whose score threshold is at or below the given score, so a higher
        // tier also includes all lower-threshold rows.
        List<DataCreatAIFormation_LiuPai> returnArr = new List<DataCreatAIFormation_LiuPai>();
        Dictionary<uint, DataCreatAIFormation_LiuPai> allLiuPaiList = TableCreatAIFormation_LiuPai.Instance.GetMap();
        foreach (KeyValuePair<uint, DataCreatAIFormation_LiuPai> pair in allLiuPaiList)
        {
            if (pair.Value.score <= score)
            {
                returnArr.Add(pair.Value);
            }
        }

        return returnArr;
    }

    /// <summary>
    /// Applies the same score filter to the board table.
    /// </summary>
    List<DataCreatAIFormation_GunSheng> GetAllowedBoardList(int score)
    {
        List<DataCreatAIFormation_GunSheng> alist = new List<DataCreatAIFormation_GunSheng>();
        Dictionary<uint, DataCreatAIFormation_GunSheng> glist = TableCreatAIFormation_GunSheng.Instance.GetMap();
        foreach (KeyValuePair<uint, DataCreatAIFormation_GunSheng> pair in glist)
        {
            if (pair.Value.score <= score)
            {
                alist.Add(pair.Value);
            }
        }
        return alist;
    }

    /// <summary>
    /// Returns animals unlocked at this score that also have a level above zero for category type,
    /// where 0 to 3 map to type1 to type4.
    /// </summary>
    List<DataCreatAIFormation_DongWu> GetAllowedAniList(int score ,int type)
    {
        List<DataCreatAIFormation_DongWu> alist = new List<DataCreatAIFormation_DongWu>();
        Dictionary<uint, DataCreatAIFormation_DongWu> glist = TableCreatAIFormation_DongWu.Instance.GetMap();
        foreach (KeyValuePair<uint, DataCreatAIFormation_DongWu> pair in glist)
        {
            if (pair.Value.score <= score)
            {

                int lv = pair.Value.type1;
                switch (type)
                {
                    case 0:
                        lv = pair.Value.type1;
                        break;
                    case 1:
                        lv = pair.Value.type2;
                        break;
                    case 2:
                        lv = pair.Value.type3;
                        break;
                    case 3:
                        lv = pair.Value.type4;
                        break;
                }
                if (lv > 0)
                {
                    alist.Add(pair.Value);
                }
            }
        }
        return alist;

    }
}
