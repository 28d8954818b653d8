/*
 * Shows the time left on the double-bonus buff, recomputed every frame, and closes when OK is
 * clicked.
 */
using System;
using UnityEngine;
using DG.Tweening;

// cookbook双倍奖励时间到提示
public class UI_Buff : UIBasicPanel
{

    public Transform _tOK;
    public UILabel _lTime;

    public UI_Buff()
    {
        _resID = EUIResID.UIID_Buff;
    }

    public override void Awake()
    {
        base.Awake();

        UIEventListener.Get(_tOK.gameObject).onClick = (_) =>
        {
            Close();
        };
    }

    public override void Update()
    {
        base.Update();
        TimeSpan ts = PlayerData.Instance.DoubleBonusEndTime - Util.GetCurrentDateTime();
        int t = (int)ts.TotalSeconds;
        // Formats the time as minutes:seconds with no hour field, so 125 s shows 02:05 and 3700 s
        // shows 61:40.
        _lTime.text = (t / 60).ToString().PadLeft(2, '0') + ":" + (t % 60).ToString().PadLeft(2, '0');
    }
}
