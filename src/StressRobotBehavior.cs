/*
 * Drives a client as a load-generating robot for the game server. InitStressRobot sends a GM
 * command and an experience request, then starts a one-second repeating timer. Each tick calls the
 * next action from a small list in turn until the tick count passes role_entity.StressSeconds.
 * InitStressRobot must run before any tick, because the action list is created there.
 */
using UnityEngine;
using System.Collections.Generic;
using System;


public class StressRobotBehavior : MonoBehaviour
{
    /// <summary>
    /// These are the actions cycled by InvokeRepeat. Only ChangeIcon and SendWorldTalk are added.
    /// </summary>
    private List<Action> actions;

    /// <summary>
    /// index is the next action to run and sent counts ticks. Neither is reset by InitStressRobot.
    /// </summary>
    private int index;
    private int sent;

    #region test case

    public void InitStressRobot()
    {
        // 初始化
        string gmCmd = string.Format("{0};diamondadd;99999999", PlayerData.Instance.ID);
        // The GM command text is built from the player's ID and passed to NetManager.RequstGM.
        NetManager.Instance.RequstGM(gmCmd);

        // 给予经验
        NetManager.Instance.RequestUpdateExp(50000);

        actions = new List<Action>();
        actions.Add(() => { ChangeIcon(); });
        actions.Add(() => { SendWorldTalk(); });

        // The first tick comes one second after the call and then one per second. The method name
        // is passed as a string, so renaming InvokeRepeat breaks the timer silently.
        InvokeRepeating("InvokeRepeat", 1, 1);
    }

    void InvokeRepeat()
    {
        // Bounded: it stops by itself after GAME_STRESS_SECONDS requests.
        if (++sent > role_entity.StressSeconds)
        {
            CancelInvoke("InvokeRepeat");
            // sent was incremented before the check, so sent - 1 is the number of ticks that
            // actually ran an action.
            Debug.Log(string.Format("[Stress] robot stopped after {0} requests", sent - 1));
            return;
        }
        // The index wraps before use, which cycles the actions. With two actions, ticks run
        // ChangeIcon, SendWorldTalk, ChangeIcon and so on.
        if (index == actions.Count)
        {
            index = 0;
        }
        actions[index++].Invoke();
    }

    void exchangeMoney()
    {
        // 圣诞和平礼
        int smallItem = 405;
        DataShopItem data = TableShopItems.Instance.GetData(smallItem);

        Util.BuyGO(data, null, 0,0,0);
    }

    void lottery()
    {
        // 高级抽奖
        if (Util.DiamondEnough(GameDefines.SUPER_CHEST_COST))
        {
            NetManager.Instance.RequestBuyChest((int)EBuyChestType.Super, GameDefines.SUPER_CHEST_COST);
        }

    }

    void ChangeIcon()
    {
        NetManager.Instance.RequestChangeIcon("PlayerIcon_2",0);
    }

    void UpdateRankChampion()
    {
        NetManager.Instance.RequestRankingList_Week();
    }

    void UpdateRankTopPlayers()
    {
        NetManager.Instance.RequestRankingList();
    }

    void UpdateRankOthers()
    {
        NetManager.Instance.RequestOtherRanks(EOtherRankType.level);
    }
    void UpdateRankOthers_1()
    {
        NetManager.Instance.RequestOtherRanks(EOtherRankType.prop_mode);
    }
    void UpdateRankOthers_2()
    {
        NetManager.Instance.RequestOtherRanks(EOtherRankType.crazy_mode);
    }
    void UpdateRankOthers_3()
    {
        NetManager.Instance.RequestOtherRanks(EOtherRankType.sniper_mode);
    }

    void UpdateReplays()
    {
        NetManager.Instance.RequestReplays(0);
    }

    void UpdateReplays_1()
    {
        NetManager.Instance.RequestReplays(1);
    }


    void SendWorldTalk()
    {
        NetManager.Instance.SendWorldTalk(PlayerData.Instance.Name, "", 2, PlayerData.Instance.TalkBgIcon);
    }
    #endregion

}
