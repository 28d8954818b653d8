/*
 * Panel that sends one of three battle invitations (fair, friendly or duel) to a selected player,
 * whose id, level and friend flag arrive through the open parameter. Each click handler first
 * passes through Ready, which blocks a repeat invite to the same target while its cooldown in
 * CdDic runs and blocks all invites when the chat section differs from the player's own server
 * section. After a successful check the handler sends the request, pops the panel, logs a friend
 * or world analytics point and calls SetCD to start that target's next cooldown. Duel is offered
 * only to friends, and both the player and the target must be at least level 10.
 */
using System.Collections.Generic;
using UnityEngine;

using XLua;

[Hotfix(HotfixFlag.Stateless)]
public class UI_FriendBattle : UIBasicPanel
{

    public Transform tFairBattle; //公平对战
    public Transform tFreeBattle; //自由决斗
    public Transform tFriendlyBattle; //友谊娱乐

    /// <summary>
    /// Target of the invite; an id of 0 gets the longer 60-second cooldown in SetCD.
    /// </summary>
    private int _cur_select_friend_id;
    private int _cur_select_friend_level;
    /// <summary>
    /// Chooses between friend and world analytics points, and decides whether the duel button shows
    /// its lock overlay.
    /// </summary>
    private bool _isFriend;

    /// <summary>
    /// Maps a target id to the tick count at which its cooldown ends; entries are overwritten but
    /// never removed, so cooldowns last as long as this panel object.
    /// </summary>
    Dictionary<int, long> CdDic = new Dictionary<int,long>();
    public UI_FriendBattle()
    {
        _resID = EUIResID.UIID_FriendBattle;
    }

    public override void OnPanelOpen(UIPanelOpenParamter param)
    {
        base.OnPanelOpen(param);
        // With a null param the target fields keep their values from the previous opening.
        if (param != null)
        {
            // A non-null param must be a UIOpenFriendBattle; any other type makes openParamter
            // null and the next line throws.
            var openParamter = param as UIOpenFriendBattle;
            _isFriend = openParamter.isFriend;
            _cur_select_friend_id = openParamter.curSelectFriendID;
            _cur_select_friend_level = openParamter.curSelectFriendLevel;
        }

        // Restarts every child position tween from its start, so the panel slides in again on each
        // opening.
        TweenPosition[] tweens = this.GetComponentsInChildren<TweenPosition>();
        for(int i = 0; i < tweens.Length; ++i)
        {
            tweens[i].ResetToBeginning();
            tweens[i].PlayForward();
        }

        // Non-friends see the lock overlay on the duel button, matching the notice
        // OnClickFreeBattle shows them.
        tFreeBattle.Find("FR_Locked").gameObject.SetActive(!_isFriend);

    }

    public override void Awake()
    {
        base.Awake();

        UIEventListener.Get(tFairBattle.gameObject).onClick = OnClickFairBattle;
        UIEventListener.Get(tFreeBattle.gameObject).onClick = OnClickFreeBattle;
        UIEventListener.Get(tFriendlyBattle.gameObject).onClick = OnClickFriendlyBattle;
        	
    }

    //公平对战
    public void OnClickFairBattle(GameObject go)
    {
        if (Ready())
        {
            NetManager.Instance.RequestInvateIntoFight(_cur_select_friend_id, GameType.FairBattle, _isFriend);
            // The panel is popped before SetCD runs, but SetCD still reads the stored target id,
            // so the cooldown is recorded for the right target.
            SystemBasis<UIFactory>.Instance.PopGamePanel(this._resID);

            if (_isFriend)
            {
                SystemBasis<RYDataAnalyticsManager>.Instance.OnEvent(RYDataAnalyticsManager.Point.PVP_Friend_gongping.ToString());
            }
            else
            {
                SystemBasis<RYDataAnalyticsManager>.Instance.OnEvent(RYDataAnalyticsManager.Point.PVP_World_gongping.ToString());
            }
            SetCD();
        }
    }

    //友谊
    public void OnClickFriendlyBattle(GameObject go)
    {
        if (Ready())
        {
            NetManager.Instance.RequestInvateIntoFight(_cur_select_friend_id, GameType.FriendBattle, _isFriend);
            SystemBasis<UIFactory>.Instance.PopGamePanel(this._resID);

            if (_isFriend)
            {
                SystemBasis<RYDataAnalyticsManager>.Instance.OnEvent(RYDataAnalyticsManager.Point.PVP_Friend_youyi.ToString());
            }
            else
            {
                SystemBasis<RYDataAnalyticsManager>.Instance.OnEvent(RYDataAnalyticsManager.Point.PVP_World_youyi.ToString());
            }
            SetCD();
        }
    }

    //自由对战
    public void OnClickFreeBattle(GameObject go)
    {
        // Non-friends only get a notice here: no request is sent and no cooldown is set.
        if (_isFriend)
        {
            if(Ready())
            {
                // The level checks run after Ready, so an attempt blocked by level sets no
                // cooldown.
                if (PlayerData.Instance.Level < 10)
                {
                    FloatWord.text = Util.GetLanguageStr(20356);
                    return;
                }
                else if (_cur_select_friend_level < 10)
                {
                    FloatWord.text = Util.GetLanguageStr(20357);
                    return;
                }

                NetManager.Instance.RequestInvateIntoFight(_cur_select_friend_id, GameType.Duel, _isFriend);
                SystemBasis<UIFactory>.Instance.PopGamePanel(this._resID);
                SetCD();
                SystemBasis<RYDataAnalyticsManager>.Instance.OnEvent(RYDataAnalyticsManager.Point.PVP_Friend_juedou.ToString());
            } 
        }
        else
        {
            FloatWord.text = Util.GetLanguageStr(20461);
        }
    }

    //判断能否发送（网络友好，没有发送同一人）
    bool Ready()
    {
        // A negative result from Util.GetDeltaTime means the stored end time has not passed, and
        // -dt is inserted into the wait message.
        if (CdDic.ContainsKey(_cur_select_friend_id))
        {
            long dt = Util.GetDeltaTime(CdDic[_cur_select_friend_id]);
            if (dt < 0)
            {
                FloatWord.text = string.Format(Util.GetLanguageStr(20020), -dt);
                return false;
            }
        }

        //判断段位是否一致
        if (PlayerData.Instance.cur_chat_section != PlayerData.Instance.my_server_section)
        {
            FloatWord.text = Util.GetLanguageStr(20431);
            return false;
        }

        return true;
    }

    //加入发送队列
    void SetCD()
    {
        // The cooldown is 20 seconds, or 60 for target id 0; for example, an invite to id 0 blocks
        // that id for the next 60 seconds.
        int dt = 20;
        if(_cur_select_friend_id  == 0)
        {
            dt = 60;
        }

        if (CdDic.ContainsKey(_cur_select_friend_id))
        {
            CdDic[_cur_select_friend_id] = Util.GetCurrentDateTime().AddSeconds(dt).Ticks;
        }
        else
        {
            CdDic.Add(_cur_select_friend_id, Util.GetCurrentDateTime().AddSeconds(dt).Ticks);
        }

        return;
    }
}
