/*
 * Static helpers for a Unity battle game, shared through the partial Util class. GetTraget picks
 * an attack target for a unit from the two side lists held by GameManager. RecodeReplayData and
 * ReadReplayData write and read one delimited replay string through PlayerData and GameConfige, so
 * the two must keep the same field order and separators. The time helpers build on
 * GetCurrentDateTime, which shifts UTC by Util.ServerToLocalTimeDelta. The rest covers UI helpers
 * for icons, popups and touch picks, two windowed shuffles, curve-based easing, purchase checks
 * and recursive directory deletion.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;
using XLua;

/// <summary>
/// 所有工具类静态方法
/// </summary>
public partial class Util
{
    /// <summary>
    /// Returns the Transform the attacker should aim at, or null when no candidate fits its
    /// WeaponID or the WeaponID has no case here. Units on the attacker's own side go into the
    /// "left" lists, and only the opposing "right" lists supply targets.
    /// </summary>
    private static Transform GetTraget(AnimalATKAndDamage attacker)
    {
        Transform target = null;
        List<GameObject> leftList;
        List<GameObject> rightList;
        // Off the client, the two GameManager lists are swapped, so the same code always reads the
        // attacker's own side as left.
        if (!GameConfige._isClient)
        {
            leftList = GameManager.Instance._rightList;
            rightList = GameManager.Instance._leftList;
        }
        else
        {
            leftList = GameManager.Instance._leftList;
            rightList = GameManager.Instance._rightList;
        }

        // Outside PVP the lists are swapped whether or not this is the client, which overrides the
        // choice made above.
        if (!GameConfige._isPVP)
        {
            leftList = GameManager.Instance._rightList;
            rightList = GameManager.Instance._leftList;
        }

        //左方表格里面存活的怪兽AnimalATKAndDamage
        List<AnimalATKAndDamage> surviveAnimalAtkAndDamageLeft = new List<AnimalATKAndDamage>();
        // A unit counts as alive only if it has an AnimalATKAndDamage component with Hp above
        // zero.
        for (int i = 0; i < leftList.Count; i++)
        {
            if (leftList[i].GetComponent<AnimalATKAndDamage>())
            {
                if (leftList[i].GetComponent<AnimalATKAndDamage>().Hp > 0)
                {
                    surviveAnimalAtkAndDamageLeft.Add(leftList[i].GetComponent<AnimalATKAndDamage>());
                }
            }
        }

        //右方表格里面存活的怪兽AnimalATKAndDamage
        List<AnimalATKAndDamage> surviveAnimalAtkAndDamageRight = new List<AnimalATKAndDamage>();
        for (int i = 0; i < rightList.Count; i++)
        {
            if (rightList[i].GetComponent<AnimalATKAndDamage>())
            {
                if (rightList[i].GetComponent<AnimalATKAndDamage>().Hp > 0)
                {
                    surviveAnimalAtkAndDamageRight.Add(rightList[i].GetComponent<AnimalATKAndDamage>());
                }
            }
        }

        //右方表格里面存活的結Table
        List<StringATKAndDamage> surviveStringATKAndDamageRight = new List<StringATKAndDamage>();
        // Strings are collected without an Hp filter, unlike the other lists, so the choices below
        // test Hp > 0 themselves.
        for (int i = 0; i < rightList.Count; i++)
        {
            if (rightList[i].GetComponent<StringATKAndDamage>())
            {
                surviveStringATKAndDamageRight.Add(rightList[i].GetComponent<StringATKAndDamage>());
            }
        }

        //右方的木栓
        List<knotATKAndDamage> surviveknotATKAndDamageRight = new List<knotATKAndDamage>();
        for (int i = 0; i < rightList.Count; i++)
        {
            // Knots and boards are searched in each unit's whole child hierarchy, so one unit can
            // add several of them.
            knotATKAndDamage[] knotTemp = rightList[i].GetComponentsInChildren<knotATKAndDamage>();

            for (int j = 0; j < knotTemp.Length; j++)
            {
                if (knotTemp[j].Hp > 0)
                {
                    surviveknotATKAndDamageRight.Add(knotTemp[j]);
                }
            }
        }


        //右方桌板
        List<BoardATKAndDamage> surviveBoardATKAndDamageRight = new List<BoardATKAndDamage>();
        for (int i = 0; i < rightList.Count; i++)
        {
            BoardATKAndDamage[] boardTemp = rightList[i].GetComponentsInChildren<BoardATKAndDamage>();

            for (int j = 0; j < boardTemp.Length; j++)
            {
                if (boardTemp[j].Hp > 0)
                {
                    surviveBoardATKAndDamageRight.Add(boardTemp[j]);
                }
            }
        }


        int rightListLength = surviveAnimalAtkAndDamageRight.Count;

        //从获得左边表格里面存活怪的最高层
        int highLayer = int.MinValue;
        for (int i = 0; i < surviveAnimalAtkAndDamageLeft.Count; i++)
        {
            if (highLayer < surviveAnimalAtkAndDamageLeft[i]._layer)
            {
                highLayer = surviveAnimalAtkAndDamageLeft[i]._layer;
            }
        }


        List<AnimalATKAndDamage> surviveLeftListHighLayer = new List<AnimalATKAndDamage>();
        for (int n = 0; n < surviveAnimalAtkAndDamageLeft.Count; n++)
        {
            if (surviveAnimalAtkAndDamageLeft[n]._layer == highLayer)
            {
                surviveLeftListHighLayer.Add(surviveAnimalAtkAndDamageLeft[n]);
            }
        }

        var attackerAtkDamage = attacker;
            // The WeaponID is read from the attacker's own AnimalATKAndDamage, so attacker must
            // not be null.
            switch (attacker.GetComponent<AnimalATKAndDamage>().WeaponID)
            {
                //1远程攻击血量少的非异形怪兽
                case 1:
                case 19:
                case 20:
                case 21:


                    // maxDis holds the nearest distance found so far across both board layers, so
                    // the nearest living board on layer 0 or 1 ends up as the target. The board's
                    // own transform is returned, not a body transform.
                    float maxDis = float.MaxValue;
                    float shortDis = float.MaxValue;

                    for (int i = 0; i < surviveBoardATKAndDamageRight.Count; i++)
                    {

                        //找到最前排的桌板
                        if (surviveBoardATKAndDamageRight[i]._layer == 0)
                        {
                            float dis = Vector2.Distance(surviveBoardATKAndDamageRight[i].transform.position, attackerAtkDamage.GetBodyTrans().position);
                            if (maxDis > dis)
                            {
                                maxDis = dis;

                                if (shortDis > surviveBoardATKAndDamageRight[i].Hp / 3f)
                                {
                                    target = surviveBoardATKAndDamageRight[i].transform;
                                }
                            }
                        }

                        //找到中间排的桌板
                        if (surviveBoardATKAndDamageRight[i]._layer == 1)
                        {
                            float dis = Vector2.Distance(surviveBoardATKAndDamageRight[i].transform.position, attackerAtkDamage.GetBodyTrans().position);
                            if (maxDis > dis)
                            {
                                maxDis = dis;

                                if (shortDis > surviveBoardATKAndDamageRight[i].Hp / 2f)
                                {
                                    target = surviveBoardATKAndDamageRight[i].transform;
                                }
                            }
                        }
                    }

                    break;
                //3近战攻击右边右边最前面的怪（这里的单位可能是怪兽，也可能是木栓）
                case 3:
                case 7:
                case 8:
                case 12:

                    // Melee picks among living opposing animals on the highest layer only, then
                    // takes the one whose body is nearest. For example, with layers 0, 2 and 2,
                    // only the two layer-2 units are compared.
                    int rightHighLayer = int.MinValue;
                    for (int i = 0; i < surviveAnimalAtkAndDamageRight.Count; i++)
                    {
                        if (rightHighLayer < surviveAnimalAtkAndDamageRight[i]._layer)
                        {
                            rightHighLayer = surviveAnimalAtkAndDamageRight[i]._layer;
                        }
                    }

                    float Dis = float.MaxValue;
                    for (int i = 0; i < surviveAnimalAtkAndDamageRight.Count; i++)
                    {
                        if (rightHighLayer == surviveAnimalAtkAndDamageRight[i]._layer)
                        {
                            float tmpDis = Vector2.Distance(surviveAnimalAtkAndDamageRight[i].GetBodyTrans().position, attackerAtkDamage.GetBodyTrans().position);
                            if (Dis > tmpDis)
                            {
                                Dis = tmpDis;
                                target = surviveAnimalAtkAndDamageRight[i].GetBodyTrans();
                            }
                        }
                    }

                    break;

                case 2:
                case 6:
                case 9:
                case 10:
                case 11:
                case 15:

                    //寻找最近的两个前排结Table
                    int shortStringAmount = 0;
                    StringATKAndDamage targetStringAtkAndDamage = null;
                    StringATKAndDamage backupStringAtkAndDamage = null;
                    float stringShort = float.MaxValue;
                    // Living layer-1 strings are counted and the nearest one is kept. For layer 0, the
                    // last living one in list order is kept, not the nearest.
                    for (int i = 0; i < surviveStringATKAndDamageRight.Count; i++)
                    {
                        if (surviveStringATKAndDamageRight[i]._layer == 1 && surviveStringATKAndDamageRight[i].Hp > 0)
                        {
                            shortStringAmount++;
                            float tmpDis = Vector2.Distance(surviveStringATKAndDamageRight[i].GetBodyTrans().position, attackerAtkDamage.GetBodyTrans().position);
                            if (stringShort > tmpDis)
                            {
                                stringShort = tmpDis;
                                backupStringAtkAndDamage = surviveStringATKAndDamageRight[i];
                            }
                        }

                        if (surviveStringATKAndDamageRight[i]._layer == 0 && surviveStringATKAndDamageRight[i].Hp > 0)
                        {
                            targetStringAtkAndDamage = surviveStringATKAndDamageRight[i];
                        }
                    }

                    // The nearest layer-1 string is used only when exactly two living layer-1
                    // strings exist; with one or three, the choice falls to layer 0. A string
                    // whose ObjIndex typeID is 10003 is skipped at this step.
                    if (shortStringAmount == 2 && backupStringAtkAndDamage.GetComponent<ObjIndex>().typeID != 10003)
                    {
                        target = backupStringAtkAndDamage.GetBodyTrans();
                    }
                    else if (targetStringAtkAndDamage != null && targetStringAtkAndDamage.GetComponent<ObjIndex>().typeID != 10003)
                    {
                        target = targetStringAtkAndDamage.GetBodyTrans();
                    }


                    //如果两排的结Table都不是怪的目标，则受到所有结Table中最少血量的结Table伤害
                    if (target == null)
                    {
                        // Fallback: the living string with the lowest Hp is chosen, and the first
                        // one in list order wins a tie. For example, Hp values 30, 12 and 12 pick
                        // the second string.
                        int shortHp = int.MaxValue;
                        for (int i = 0; i < surviveStringATKAndDamageRight.Count; i++)
                        {
                            if (surviveStringATKAndDamageRight[i].Hp > 0 && surviveStringATKAndDamageRight[i].Hp < shortHp)
                            {
                                shortHp = (int)surviveStringATKAndDamageRight[i].Hp;
                                target = surviveStringATKAndDamageRight[i].GetBodyTrans();
                            }
                        }
                    }

                    break;

                //被敌方任意怪物攻击
                case 4:
                case 5:
                case 14:
                    // The first knot in list order on layer 0 is taken, not the nearest one. If
                    // there is none, the result is null.
                    knotATKAndDamage targetknotAtkAndDamage = null;
                    for (int i = 0; i < surviveknotATKAndDamageRight.Count; i++)
                    {
                        if (surviveknotATKAndDamageRight[i]._layer == 0)
                        {
                            targetknotAtkAndDamage = surviveknotATKAndDamageRight[i];
                            break;
                        }
                    }

                    target = targetknotAtkAndDamage != null ? targetknotAtkAndDamage.transform : null;
                    break;

            }

        return target;
    }

    /// <summary>
    /// 设置物品显示icon
    /// </summary>
    public static void SetItemIcon(UISprite uiSprite, string icon)
    {
        // The match is a case-sensitive substring test. An icon name containing "Bundle" is looked
        // up in the festival atlas, and any other name in the general icon atlas.
        if (icon.Contains("Bundle"))
        {
            uiSprite.atlas = GameRoot.Root.GetComponent<AtlasDefine>().FestivalAtlas;
            uiSprite.spriteName = icon;
        }
        else
        {
            uiSprite.atlas = GameRoot.Root.GetComponent<AtlasDefine>().IconAtlas;
            uiSprite.spriteName = icon;
        }
    }


    /// <summary>
    /// 获得当前JP节日是否开启
    /// </summary>
    public static bool IsFestivalActive()
    {
        // The festival window is built from six entries of FestivalActiveArr, read as year, month
        // and day for the start and then for the end. Both bounds are exclusive, and the current
        // time comes from the server-adjusted clock.
        DateTime begin = new DateTime(GameDefines.FestivalActiveArr[0], GameDefines.FestivalActiveArr[1], GameDefines.FestivalActiveArr[2]);

        DateTime end = new DateTime(GameDefines.FestivalActiveArr[3], GameDefines.FestivalActiveArr[4], GameDefines.FestivalActiveArr[5]);

        return GetCurrentDateTime() > begin && GetCurrentDateTime() < end;
    }

    /// <summary>
    /// 显示信息弹窗
    /// </summary>
    public static void ShowMessageYesNo(TipType _type, string strContent, string okayLabel = null,
     EventDelegate.Callback _yes = null,
     EventDelegate.Callback _close = null,
     EventDelegate.Callback _no = null,
     Action<string> _input = null)
    {
        // The _yes, _no and _close callbacks map to the tip's okay, cancel and close callbacks,
        // and the font size is fixed at 25. A null callback is passed through unchanged.
        SystemBasis<UIFactory>.Instance.TipPanel.GetComponent<UI_Tips>().InitTip(new TipOpenParamter
        {
            Type = _type,
            cOkayCallBack = _yes,
            cCancelCallBack = _no,
            cCloseTipCallBack = _close,
            fontSize = 25,
            okayLabel = okayLabel,
            strContent = strContent,
            cSubmitCallBack = _input,
        });
    }


    /// <summary>
    /// 显示信息弹窗
    /// </summary>
    public static void ShowMessageYesNo(TipType _type, string strContent, string yesLabel, string noLabel,
    EventDelegate.Callback _yes,
    EventDelegate.Callback _close,
    EventDelegate.Callback _no,
    Action<string> _input, bool removeColor = false)
    {
        // Same as the shorter overload, with a separate label for the no button and a flag passed
        // on as removeCancelColor. Every callback argument must be given here.
        SystemBasis<UIFactory>.Instance.TipPanel.GetComponent<UI_Tips>().InitTip(new TipOpenParamter
        {
            Type = _type,
            cOkayCallBack = _yes,
            cCancelCallBack = _no,
            cCloseTipCallBack = _close,
            fontSize = 25,
            okayLabel = yesLabel,
            noLabel = noLabel,
            strContent = strContent,
            cSubmitCallBack = _input,
            removeCancelColor = removeColor,
        });
    }

    //关闭信息弹窗
    public static void CloseMessage()
    {
        SystemBasis<UIFactory>.Instance.TipPanel.GetComponent<UI_Tips>().CloseMsgPanel();
    }


    /// <summary>
    /// 曲线-缓进
    /// </summary>
    public static float LerpEaseIn(float a, float b, float t)
    {
        // If the CurveDefines component is missing, or the curve evaluates to 0 at t = 1, an error
        // is logged and 0 is returned instead of an interpolated value.
        if (GameRoot.Root.GetComponent<CurveDefines>() == null || GameRoot.Root.GetComponent<CurveDefines>().EaseInCurve.Evaluate(1) == 0)
        {
            LogManager.LogError("曲线丢了");
            return 0;
        }

        float c = GameRoot.Root.GetComponent<CurveDefines>().EaseInCurve.Evaluate(t);
        // The curve value scales the span from a to b. For example, a = 2, b = 10 and a curve
        // value of 0.5 give 6. Curve values outside 0 to 1 land outside that span.
        return (b - a) * c + a;
    }

    /// <summary>
    /// 曲线-缓进
    /// </summary>
    public static Vector3 LerpEaseInV3(Vector3 a, Vector3 b, float t)
    {
        // On a missing or zero-ending curve this returns Vector3.zero.
        if (GameRoot.Root.GetComponent<CurveDefines>() == null || GameRoot.Root.GetComponent<CurveDefines>().EaseInCurve.Evaluate(1) == 0)
        {
            LogManager.LogError("曲线丢了");
            return Vector3.zero;
        }
        float c = GameRoot.Root.GetComponent<CurveDefines>().EaseInCurve.Evaluate(t);
        return (b - a) * c + a;
    }


    /// <summary>
    /// 数组洗牌
    /// </summary>
    public static void Shuffle(float rand, ref List<int> randList)
    {
        // This is a local shuffle. Each element starts in its own bucket, may move to a random
        // bucket inside a window around its index, and the buckets are then read in order with a
        // random order inside each bucket. rand sets the window width as a fraction of the count,
        // so elements only move a limited distance.
        int count = randList.Count;
        List<List<int>> int_lists_group = new List<List<int>>();
        List<int> result = new List<int>();
        System.Random ran = new System.Random();
        Console.WriteLine("begin");
        int_lists_group.Clear();
        result.Clear();
        for (int i = 0; i < randList.Count; i++)
        {
            int_lists_group.Add(new List<int>());
            int_lists_group[i].Add(randList[i]);
        }

        // Worked example: with 10 elements and rand 0.4, perSpace is 4 and offset is 2. For ix = 0
        // the window is start 0, end 4. For ix = 9, end is clamped to 9 and start becomes 7.
        int perSpace = (int)(int_lists_group.Count * rand);
        int offset = perSpace / 2;
        for (int ix = 0; ix < count; ix++)
        {
            int start = ix - offset;
            if (start < 0)
            {
                start = 0;
            }
            int end = start + perSpace;
            if (end >= int_lists_group.Count)
            {
                end = int_lists_group.Count - 1;
                start = end - offset;
            }
            // ran.Next(0, 999) gives 0 to 998, so the factor stays below 1 and index runs from
            // start to end - 1. The bucket at end itself is never picked.
            int index = (int)((ran.Next(0, 999) * 1f / 1000) * (end - start)) + start;
            // Bucket ix still has its own element at position 0 here. Other buckets only append,
            // and this bucket only removes on its own turn.
            int val = int_lists_group[ix][0];
            int_lists_group[ix].RemoveAt(0);
            int_lists_group[index].Add(val);
        }

        for (int ix = 0; ix < count; ix++)
        {
            while (int_lists_group[ix].Count > 0)
            {
                // Elements that landed in the same bucket come out in random order, which mixes
                // neighbours within the window.
                int index = ran.Next(0, int_lists_group[ix].Count);
                result.Add(int_lists_group[ix][index]);
                int_lists_group[ix].RemoveAt(index);
            }
        }
        randList.Clear();
        // Because randList is passed by ref, the caller's variable now points to the new result
        // list. For an empty input it becomes an empty list.
        randList = result;
    }

    /// <summary>
    /// 数组洗牌
    /// </summary>
    public static T[] Shuffle<T>(float rand, T[] randLst)
    {

        // Same algorithm as the List<int> overload, but it works on a copy and returns a new
        // array. The input array itself is not reordered.
        List<T> randList = new List<T>();
        foreach (var item in randLst)
        {
            randList.Add(item);
        }
        int count = randList.Count;
        List<List<T>> int_lists_group = new List<List<T>>();
        List<T> result = new List<T>();
        System.Random ran = new System.Random();
        int_lists_group.Clear();
        result.Clear();
        for (int i = 0; i < randList.Count; i++)
        {
            int_lists_group.Add(new List<T>());
            int_lists_group[i].Add(randList[i]);
        }

        int perSpace = (int)(int_lists_group.Count * rand);
        int offset = perSpace / 2;
        for (int ix = 0; ix < count; ix++)
        {
            int start = ix - offset;
            if (start < 0)
            {
                start = 0;
            }
            int end = start + perSpace;
            if (end >= int_lists_group.Count)
            {
                end = int_lists_group.Count - 1;
                start = end - offset;
            }
            int index = (int)((ran.Next(0, 999) * 1f / 1000) * (end - start)) + start;
            T val = int_lists_group[ix][0];
            int_lists_group[ix].RemoveAt(0);
            int_lists_group[index].Add(val);
        }

        for (int ix = 0; ix < count; ix++)
        {
            while (int_lists_group[ix].Count > 0)
            {
                int index = ran.Next(0, int_lists_group[ix].Count);
                result.Add(int_lists_group[ix][index]);
                int_lists_group[ix].RemoveAt(index);
            }
        }
        randList.Clear();
        return result.ToArray();
    }

    /// <summary>
    /// 获得当前UI层级点击的节点
    /// </summary>
    public static GameObject GetUITouchedGameObject(Vector3 touchPos)
    {
        // The ray starts from the NGUI UI camera at the screen position. It only hits colliders
        // within distance 2 on layer 5, Unity's built-in UI layer, and returns null when nothing
        // is hit.
        Ray uiRay = NGUITools.FindUICamera().ScreenPointToRay(touchPos);
        RaycastHit hit;
        GameObject gameObject = null;
        if (Physics.Raycast(uiRay, out hit, 2, 1 << 5))
        {
            gameObject = hit.collider.gameObject;
        }

        return gameObject;
    }


    /// <summary>
    /// 返回标准化时间
    /// </summary>
    public static long GetStandardTime()
    {
        // This uses the local DateTime.Now, not the server-adjusted time from GetCurrentDateTime,
        // and divides its ticks by GameDefines._tick_to_sec.
        DateTime now = DateTime.Now;
        long tick = now.Ticks;

        return tick / GameDefines._tick_to_sec;
    }

    #region 时间处理函数 

    /// <summary>
    /// 返回服务器同步时间
    /// </summary>
    public static DateTime GetCurrentDateTime()
    {
        // The server offset is added to UTC ticks, so the result is server time carried in a
        // DateTime whose Kind is Unspecified.
        long m_nowTicks = Util.ServerToLocalTimeDelta + DateTime.UtcNow.Ticks;
        DateTime dtm = new DateTime(m_nowTicks);
        return dtm;
    }

    //得到指定时间戳和现在的差值
    public static long GetDeltaTime(long timedata)
    {

        DateTime dt_now = GetCurrentDateTime();

        // timedata must be in DateTime ticks. The difference is divided by
        // GameDefines._tick_to_sec and is negative when timedata lies ahead of the server time.
        return (dt_now.Ticks - timedata) / GameDefines._tick_to_sec;
    }


    //当前时间距离第二天0点的时间间隔（秒）
    public static long GetTimeBeforeNestDay()
    {

        long nextDayTicks, currentTicks;

        //当前时间戳
        DateTime dt_2 = GetCurrentDateTime();
        currentTicks = dt_2.Ticks / GameDefines._tick_to_sec;

        //当天0点时间戳
        DateTime dt = new DateTime(GetCurrentDateTime().Year, GetCurrentDateTime().Month, GetCurrentDateTime().Day);
        //第二天0点时间戳
        DateTime dt_1 = dt.AddDays(1.0);
        // Midnight is the start of the next day by server-adjusted time, and the returned gap uses
        // the full-precision ticks of dt_2.
        nextDayTicks = dt_1.Ticks;

        //当前时间距离第二天0点的时间间隔（秒）
        long deltaTick = (nextDayTicks - dt_2.Ticks) / GameDefines._tick_to_sec;

        return deltaTick;
    }

    #endregion


    /// <summary>
    /// 删除指定目录文件
    /// </summary>
    public static bool DeleteADirectory(string strPath)
    {
        try
        {

            // Files are deleted first, then each subdirectory is handled by recursion, so the
            // final Directory.Delete only sees an empty directory.
            foreach (var file in Directory.GetFiles(strPath))
            {
                File.Delete(file);
            }

            foreach (var directory in Directory.GetDirectories(strPath))
            {
                DeleteADirectory(directory);
            }
            Directory.Delete(strPath);
            return true;

        }
        catch (Exception)
        {
            // Any exception, such as a missing path or a locked file, returns false. Whatever was
            // deleted before the failure stays deleted.
            return false;
        }
    }

    /// <summary>
    /// 列表 转换为字符串
    /// </summary>
    public static string ConvertListToString_FormationInfo(List<TreeInfo> datalist, char separator0)
    {
        StringBuilder stringBuilder = new StringBuilder();

        return stringBuilder.ToString();
    }


    /// <summary>
    /// 录制当前战斗数据
    /// </summary>
    public static void RecodeReplayData()
    {
        //记录状态信息
        string data = string.Empty;

        //昵称+左右分数
        data += PlayerData.Instance._leftIcon + ",";
        // The header is twelve comma-separated fields, and ReadReplayData reads them back by
        // position. No field may contain ',' or ';', or the positions shift.
        data += PlayerData.Instance._leftName + ",";
        data += PlayerData.Instance._leftScore + ",";
        data += PlayerData.Instance._rightIcon + ",";
        data += PlayerData.Instance._rightName + ",";
        data += PlayerData.Instance._rightScore + ",";
        data += PlayerData.Instance._leftheadframeID + ",";
        data += PlayerData.Instance._rightheadframeID + ",";
        data += PlayerData.Instance._leftLevel + ",";
        data += PlayerData.Instance._rightLevel + ",";
        data += PlayerData.Instance._leftUserID + ",";
        data += PlayerData.Instance._rightUserID + ";";

        //左右陣型
        data += GetFormationToJson(PlayerData.Instance._leftFormation) + ";";

        // The formation JSON is split on ';' when read back, so it must not contain that
        // character.
        data += GetFormationToJson(PlayerData.Instance._rightFormation) + ";";

        //特殊关卡类型
        string special = string.Empty;
        for (int mmm = 0; mmm < GameConfige._specialTypeList.Count; mmm++)
        {
            // Special types are written as their int values joined by ','. The last one carries
            // the ';' terminator, and an empty list is written as "0;".
            special += ((int)GameConfige._specialTypeList[mmm]);

            if (mmm != GameConfige._specialTypeList.Count - 1)
            {
                special += ",";
            }

            else
            {
                special += ";";
            }

        }

        if (special == string.Empty)
        {
            special = "0;";
        }

        data += special;

        //战斗随机KEY
        data += PlayerData.Instance._rePlayKey + ";";

        //当前战斗状态（比赛or练习） 
        data += (int)GameConfige._gameType + ";";

        //战斗过程记录
        foreach (int i in PlayerData.Instance._rePlayBattleDataDic.Keys)
        {
            // Each step becomes key%1%left%2%right. A missing side writes 0 and an empty value, so
            // a step with only a left value "abc" at key 5 gives "5%1%abc%0%;".
            int key = i;

            int keyLeft = 0;
            int keyRight = 0;
            string valueLeft = string.Empty;
            string valueRight = string.Empty;

            if (PlayerData.Instance._rePlayBattleDataDic.ContainsKey(i))
            {
                if (PlayerData.Instance._rePlayBattleDataDic[i].ContainsKey(1))
                {
                    keyLeft = 1;
                    valueLeft = PlayerData.Instance._rePlayBattleDataDic[i][1];
                }

                if (PlayerData.Instance._rePlayBattleDataDic[i].ContainsKey(2))
                {
                    keyRight = 2;
                    valueRight = PlayerData.Instance._rePlayBattleDataDic[i][2];
                }
            }

            data += key + "%" + keyLeft + "%" + valueLeft + "%" + keyRight + "%" + valueRight + ";";
        }

        // Drops the final ';'. If there are no steps, this removes the terminator after the game
        // type, which still splits into the same six header parts.
        data = data.Substring(0, data.Length - 1);

        // The replay is stored under the PlayerPrefs key "ReplayData", and the current record
        // receives the same string when one exists.
        PlayerPrefs.SetString("ReplayData", data);


        //添加到回放列表中
        if (PlayerData.Instance.CurRecordData != null) PlayerData.Instance.CurRecordData.str_replayData = data;
    }

    /// <summary>
    /// 直接购买
    /// </summary>
    public static void BuyGO(DataShopItem item,
        Action<ActionResult> callback = null, int _priceType = 0, int _price = 0, int selectUnlockPriceType = 0)
    {
        // A null item does nothing, not even the sound.
        if (item == null) return;

        int price;
        int priceType;

        price = item.price;
        priceType = item.pricetype;

        // A nonzero _priceType replaces both the item's price type and its price with the caller's
        // values.
        if (_priceType != 0)
        {
            priceType = _priceType;
            price = _price;
        }

        bool should_wait = false;

        // The request is sent only when the balance check for the price type passes. A price type
        // not listed here never sends a request.
        if (priceType == 10000)//£硬币
        {
            if (MoneyEnough(price))
            {
                should_wait = true;
            }
        }
        else if (priceType == 20000)//€钻石
        {
            if (DiamondEnough(price))
            {
                should_wait = true;
            }
        }
        else if (priceType == 50000)//_棒棒糖钻石（付费钻石）
        {
            if (LolipopEnough(price))
            {
                should_wait = true;
            }
        }
        else if (priceType == 30000)//日元钻石
        {
            if (RMBDiamondEnough(price))
            {
                should_wait = true;
            }
        }

        if (should_wait)
        {
            NetManager.Instance.BuyShopItem((int)item.id, price, item.number[0], selectUnlockPriceType, callback);
        }

        // The start sound plays whether or not a purchase request was sent.
        SystemBasis<AudioManager>.Instance.play(AudioFile.start, Vector3.zero, 1f, false);
    }

    /// <summary>
    /// 设置玩家icon
    /// </summary>
    public static object SetPlayerIcon(UnityEngine.Transform parent, string str_icon, int head_frame_id = 1000, int topPlayerLevel = 0)
    {
        object ret_obj = null;
        if (str_icon.Length > 20)//如果icon长度大于20，则认为不是通用头像，是携带了图片数据的自定义头像
        {
            // For the custom-image branch, the sprite is hidden and the decoded Base64 image goes
            // into the child texture. The UITexture is returned, and in the other branch the
            // UISprite is returned, so callers must check the type.
            parent.Find("SP_Icon").GetComponent<UISprite>().enabled = false;
            parent.Find("SP_Icon").GetComponent<UISprite>().spriteName = str_icon;
            parent.Find("SP_Icon/SP_Icon_Texture").GetComponent<UITexture>().enabled = true;

            Texture2D tex = IOSAlbumCamera.Base64StringToTexture2D(str_icon);
            parent.Find("SP_Icon/SP_Icon_Texture").GetComponent<UITexture>().mainTexture = tex;

            ret_obj = parent.Find("SP_Icon/SP_Icon_Texture").GetComponent<UITexture>();
        }
        else
        {
            parent.Find("SP_Icon/SP_Icon_Texture").GetComponent<UITexture>().enabled = false;
            parent.Find("SP_Icon").GetComponent<UISprite>().enabled = true;
            parent.Find("SP_Icon").GetComponent<UISprite>().spriteName = str_icon;
            ret_obj = parent.Find("SP_Icon").GetComponent<UISprite>();
        }

        // The frame sprite changes only when SP_Rare exists and the head frame table has an entry
        // for the id. Otherwise the old frame stays.
        if (head_frame_id > 0 && parent.Find("SP_Rare") != null)
        {
            DataHeadFrame tableFrame = TableHeadFrame.Instance.GetData(head_frame_id);
            if (tableFrame != null)
            {
                parent.Find("SP_Rare").GetComponent<UISprite>().spriteName = tableFrame.icon;
            }
        }

        if (parent.Find("TotalRank") != null)
        {
            // The rank badge is shown for levels 1 to 100. The label is still set for higher
            // levels even though the badge is hidden.
            parent.Find("TotalRank").gameObject.SetActive(topPlayerLevel <= 100 && topPlayerLevel > 0);
            if (topPlayerLevel > 0)
            {
                parent.Find("TotalRank/Label_Num").GetComponent<UILabel>().text = topPlayerLevel.ToString();
            }

        }

        return ret_obj;
    }

    /// <summary>
    /// 解析回放数据
    /// </summary>
    public static void ReadReplayData(string data)
    {
        //重置回放数据
        PlayerData.Instance._rePlayBattleDataDic.Clear();

        //重置关卡
        GameConfige._specialTypeList.Clear();

        //分割
        string[] dataList = data.Split(';');

        // The parts are read by position in the order RecodeReplayData writes them: header, left
        // formation, right formation, special types, replay key, game type, then one part per
        // battle step. A header with fewer than twelve fields or a non-numeric number throws.
        for (int i = 0; i < dataList.Length; i++)
        {
            //昵称+左右分数
            if (i == 0)
            {
                string[] status = dataList[i].Split(',');

                PlayerData.Instance._leftIcon = status[0];
                PlayerData.Instance._leftName = status[1];
                PlayerData.Instance._leftScore = status[2];
                PlayerData.Instance._rightIcon = status[3];
                PlayerData.Instance._rightName = status[4];
                PlayerData.Instance._rightScore = status[5];
                PlayerData.Instance._leftheadframeID = int.Parse(status[6]);
                PlayerData.Instance._rightheadframeID = int.Parse(status[7]);
                PlayerData.Instance._leftLevel = int.Parse(status[8]);
                PlayerData.Instance._rightLevel = int.Parse(status[9]);
                PlayerData.Instance._leftUserID = int.Parse(status[10]);
                PlayerData.Instance._rightUserID = int.Parse(status[11]);
            }

            //左方陣型
            else if (i == 1)
            {
                PlayerData.Instance._leftFormation = GetJosnToFormationData(dataList[i]);
            }

            //右方陣型
            else if (i == 2)
            {
                PlayerData.Instance._rightFormation = GetJosnToFormationData(dataList[i]);

            }

            //关卡特殊类型
            else if (i == 3)
            {
                // "0" is the marker for no special types. Otherwise each comma-separated value is
                // cast to SpecialGameType.
                if (dataList[i] != "0")
                {
                    string[] special = dataList[i].Split(',');

                    foreach (var item in special)
                    {
                        GameConfige._specialTypeList.Add((SpecialGameType)(int.Parse(item)));
                    }
                }
            }

            //随机KEY
            else if (i == 4)
            {
                string status = dataList[i];
                PlayerData.Instance._rePlayKey = status;
            }

            //战斗状态
            else if (i == 5)
            {
                string status = dataList[i];
                GameConfige._gameType = (GameType)int.Parse(status);
            }

            //战斗过程
            else
            {
                // A step part needs five '%' fields. keyLeft and keyRight are the side markers
                // written as 1, 2 or 0, and 0 means that side is absent.
                string[] battles = dataList[i].Split('%');
                int key = int.Parse(battles[0]);
                int keyLeft = int.Parse(battles[1]);
                int keyRight = int.Parse(battles[3]);
                string valueLeft = battles[2];
                string valueRight = battles[4];

                if (keyLeft != 0)
                {
                    Dictionary<int, string> tempLeft = new Dictionary<int, string>();
                    tempLeft.Add(keyLeft, valueLeft);
                    // A step key that is already in the dictionary makes Dictionary.Add throw, so
                    // each step key must appear only once in the string.
                    PlayerData.Instance._rePlayBattleDataDic.Add(key, tempLeft);
                }

                if (keyRight != 0)
                {
                    // The right value joins the dictionary created for the left side of the same
                    // step, or starts a new one when there was no left value.
                    if (PlayerData.Instance._rePlayBattleDataDic.ContainsKey(key))
                    {
                        PlayerData.Instance._rePlayBattleDataDic[key].Add(keyRight, valueRight);
                    }
                    else
                    {
                        Dictionary<int, string> tempRight = new Dictionary<int, string>();
                        tempRight.Add(keyRight, valueRight);
                        PlayerData.Instance._rePlayBattleDataDic.Add(key, tempRight);
                    }
                }
            }
        }
    }

    public static List<TreeInfo> ConvertStringToList_FormationInfo(string str, char separator0)
    {
        // The first field is the entry count, and each entry then takes four fields. The first
        // three fill typeID, posID and beReplacedType.
        string[] strArray = str.Split(separator0);
        int i = 0;
        // For example, "1,101,3,0,5" with ',' gives one TreeInfo with typeID 101, posID 3 and
        // beReplacedType 0. Too few fields throw IndexOutOfRangeException, and non-numeric ones
        // throw FormatException.
        int num = int.Parse(strArray[i++]);
        List<TreeInfo> list = new List<TreeInfo>();
        for (int j = 0; j < num; j++)
        {
            TreeInfo fi = new TreeInfo();
            fi.typeID = int.Parse(strArray[i++]);
            fi.posID = int.Parse(strArray[i++]);
            fi.beReplacedType = (BeReplacedType)int.Parse(strArray[i++]);
            int tryit = int.Parse(strArray[i++]);
            list.Add(fi);
        }
        return list;
    }
}
