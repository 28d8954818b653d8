/*
 * Reward popup that shows one item at a time. The OK button takes the next queued reward from
 * PlayerData and shows it; once the queue is empty, it hides the popup, runs the one-shot close
 * callback and broadcasts the OK-clicked event.
 */
using System;
using UnityEngine;
using XLua;

[Hotfix(HotfixFlag.Stateless)]
public class UI_Get : UI_BasicObj
{
    public Transform bt_Okay;

    public UILabel lb_num;
    public UISprite sp_icon;
    public TweenScale tween_scale;

    /// <summary>
    /// Runs once and is then cleared, so SetOnClose must be called again before each showing that
    /// needs it.
    /// </summary>
    System.Action _close_act = null;

    private void Awake()
    {
        UIEventListener.Get(bt_Okay.gameObject).onClick = ClickedOkay;
    }

    void ClickedOkay(GameObject go)
    {

        var reward = PlayerData.Instance.DequeneRewards();
        if (reward != null)
        {
            ShowReward(reward);
        }
        else
        {
            this.gameObject.SetActive(false);
            if (_close_act != null)
            {
                _close_act();
                _close_act = null;
            }
            SystemBasis<EventManager>.Instance.SendEvent(EventID.EID_GetUIOkButtonBeClicked, null, false);
        }
    }

    

    /// <summary>
    /// Wraps the id and count in a RewardData and plays a sound; the sound plays only through this
    /// overload, not when ClickedOkay advances the queue.
    /// </summary>
    public void ShowReward(int id,int num)
    {
        PlayerData.RewardData tempReward = new PlayerData.RewardData();
        tempReward.item_id = id;
        tempReward.num = num;
        SystemBasis<AudioManager>.Instance.play(AudioFile.leg04, Vector3.zero);
        ShowReward(tempReward);
    }

    public void SetOnClose(System.Action close_act)
    {
        _close_act = close_act;
    }

    public void ShowReward(PlayerData.RewardData reward)
    {
       // An item id missing from TableItem leaves the previous icon and count on screen and skips
       // the tween.
       var data = TableItem.Instance.GetData(reward.item_id);
        if (data != null)
        {
            lb_num.text = "x" + reward.num;
            Util.SetItemIcon(sp_icon, data.icon);
            sp_icon.MakePixelPerfect();
            sp_icon.GetComponent<FloatGoodsItem>().InitGoods(reward.item_id);
            // The red-packet marker is shown only for items whose type is REDPACKET.
            transform.Find("an_center/up/RedPacket").gameObject.SetActive(data.itemtype == (int)eMasterPiecePropType.REDPACKET);
            tween_scale.ResetToBeginning();
            tween_scale.PlayForward();
        }
    }
}
