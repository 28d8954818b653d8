/*
 * OnPanelOpen takes the enemy info from the open parameter, reads the screen-to-UI ratio from the
 * UI root, hides the emote list, operation mask, tutorial talk and battle event banner, wires the
 * emote and auto-play buttons, and subscribes to four battle events. OnPanelClose unsubscribes
 * from the same four and sets the drag state back to Null. Update runs the drag step and then the
 * night mode step every frame, after the base update. The event handlers build a piece's HP bar
 * once, show each tutorial talk at most once per opening, and flash the battle event banner,
 * hiding the talk and the banner again by timed Invoke.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The battle HUD (UIID_BattleMain): this half holds the panel's fields and its open, close and
/// per-frame hooks; the emote picker, night mode and PvP arm preview are in UI_BattleScene.cs.
/// </summary>
public partial class UI_BattleScene : UIBasicPanel
{
    private const float DRAG_TIME = 0.5f;

    /// <summary>
    /// Null when the panel opens without an OpenParamterBattleEnemyInfo; the enemy labels then keep
    /// their prefab text, and ClickedSendTalk sends -1 as the target.
    /// </summary>
    private OpenParamterBattleEnemyInfo _enemyInfo;
    private Transform tEmotion;
    private UINewbeeMask _opAreaMask;
    // Screen pixels per UI unit.
    private float ratio = 1f;

    private int night_mode_lastState;
    private float night_mode_timer;
    private Vector3 night_mode_lastTargetPos;
    private Vector3 night_mode_targetPos;
    private Vector3 night_mode_currentPos;

    /// <summary>
    /// Starts at Null, and OnPanelClose passes Null to SetDragState again.
    /// </summary>
    private DragState _dragState = DragState.Null;
    private int _curDragAniID;
    private int _nextDragAniID;
    private Transform _curDragArm;
    private GameObject _curDragWeapon;
    private float stateTimer;

    // The tutorial stages' talks: the stage each belongs to (第二关 is stage 101, as the senders check) and its language
    // row; a talk shows once a battle, in the TutorialTalk labels, for a few seconds.
    private static readonly TotorialStageTalkInfo[] TutorialTalks =
    {
        new TotorialStageTalkInfo { type = TutorialStageTalkType.第二关石头的第一次伤害砸中棍子, level = 101, talkID = 39571 },
        new TotorialStageTalkInfo { type = TutorialStageTalkType.第二关石头的第一次伤害砸中绳子, level = 101, talkID = 39572 },
        new TotorialStageTalkInfo { type = TutorialStageTalkType.第二关第2回合后石头的砸中顶棍但没坏, level = 101, talkID = 39573 },
        new TotorialStageTalkInfo { type = TutorialStageTalkType.第三关猫咪的第一次伤害击中动物, level = 102, talkID = 39574 },
        new TotorialStageTalkInfo { type = TutorialStageTalkType.第三关猫咪的第一次伤害击中棍子, level = 102, talkID = 39575 },
        new TotorialStageTalkInfo { type = TutorialStageTalkType.第三关第3回合后猫咪割中绳子但绳子没断, level = 102, talkID = 39576 },
        new TotorialStageTalkInfo { type = TutorialStageTalkType.第四关石头的第一次伤害砸中绳子, level = 103, talkID = 39577 },
        new TotorialStageTalkInfo { type = TutorialStageTalkType.第四关猫咪的第一次伤害击中动物, level = 103, talkID = 39578 },
        new TotorialStageTalkInfo { type = TutorialStageTalkType.第四关猫咪的第一次伤害击中棍子, level = 103, talkID = 39579 },
    };
    /// <summary>
    /// Talk types already shown since the last open; OnPanelOpen clears it, so each talk shows at
    /// most once per opening.
    /// </summary>
    private List<TutorialStageTalkType> _talked = new List<TutorialStageTalkType>();

    public override void OnPanelOpen(UIPanelOpenParamter param)
    {
        base.OnPanelOpen(param);
        // The as-cast gives null for a null param or any other param type instead of throwing.
        _enemyInfo = param as OpenParamterBattleEnemyInfo;
        UIRoot root = SystemBasis<UIFactory>.Instance.root.GetComponent<UIRoot>();
        // For example, a 1080-pixel-high screen with an activeHeight of 720 gives 1.5.
        ratio = (float)Screen.height / (float)root.activeHeight;
        tEmotion = transform.Find("Emotion");
        tEmotion.gameObject.SetActive(false);
        _opAreaMask = transform.Find("OpAreaMask").GetComponent<UINewbeeMask>();
        _opAreaMask.gameObject.SetActive(false);
        if (_enemyInfo != null)
        {
            transform.Find("Enemy/LB_Name").GetComponent<UILabel>().text = _enemyInfo.name;
            transform.Find("Enemy/LB_Score").GetComponent<UILabel>().text = _enemyInfo.score.ToString();
        }
        // Assigning onClick replaces any earlier handler, so reopening the panel does not stack
        // clicks.
        UIEventListener.Get(transform.Find("BTN_Emotion").gameObject).onClick = (go) => RefreshEmotionList();
        UIEventListener.Get(transform.Find("BTN_TuoGuan").gameObject).onClick = (go) =>
        {
            // Each click flips the flag, so a second click turns auto-play back off.
            GameManager.Instance.isTuoGuan = !GameManager.Instance.isTuoGuan;
        };
        // Each of the four registrations has a matching UnregisterEvent in OnPanelClose; a handler
        // added here without one there keeps listening after the panel closes.
        SystemBasis<EventManager>.Instance.RegisterEvent(EventID.EID_GetDargArmInfo, new EventCallBack(EventGetDragArmInfo), false);
        SystemBasis<EventManager>.Instance.RegisterEvent(EventID.EID_InitHpBar, new EventCallBack(EventInitHpBar), false);
        transform.Find("TutorialTalk").gameObject.SetActive(false);
        // Clearing here lets each talk show again in a new battle.
        _talked.Clear();
        SystemBasis<EventManager>.Instance.RegisterEvent(EventID.EID_AddTutotialTalk, new EventCallBack(EventAddTutorialTalk), false);
        transform.Find("BattleEvent").gameObject.SetActive(false);
        SystemBasis<EventManager>.Instance.RegisterEvent(EventID.EID_PlayBattleEvent, new EventCallBack(EventShowBattleEvent), false);
    }

    public override void OnPanelClose()
    {
        base.OnPanelClose();
        SystemBasis<EventManager>.Instance.UnregisterEvent(EventID.EID_GetDargArmInfo, new EventCallBack(EventGetDragArmInfo), false);
        SystemBasis<EventManager>.Instance.UnregisterEvent(EventID.EID_InitHpBar, new EventCallBack(EventInitHpBar), false);
        SystemBasis<EventManager>.Instance.UnregisterEvent(EventID.EID_AddTutotialTalk, new EventCallBack(EventAddTutorialTalk), false);
        SystemBasis<EventManager>.Instance.UnregisterEvent(EventID.EID_PlayBattleEvent, new EventCallBack(EventShowBattleEvent), false);
        SetDragState(DragState.Null);
    }

    public override void Update()
    {
        base.Update();
        DrageManagerUpdate();
        UpdateNightMode();
    }

    /// <summary>
    /// Gives a battle piece its HP bar: one fill (with the back fill under it) per tree layer, of
    /// which the piece's own is shown, and the number frames of both sides. Hidden until hit.
    /// </summary>
    private void EventInitHpBar(EventParam param)
    {
        Event_InitHpBar e = param as Event_InitHpBar;
        // Ignores a missing event, a missing piece, or a piece that already has a bar, so a
        // repeated event builds no second bar.
        if (e == null || e.atk == null || e.atk._hpBar != null)
        {
            return;
        }
        GameObject bar = new GameObject("HpBar_" + e.atk.name);
        bar.transform.SetParent(transform, false);
        UIWidget widget = bar.AddComponent<UIWidget>();
        // Alpha 0 keeps the whole bar invisible until something raises it.
        widget.alpha = 0;
        // A piece carrying AnimalATKAndDamage shows the layer one below e.layer, floored at 0;
        // with e.layer 2, an animal shows HP_1 and any other piece shows HP_2.
        int shown = e.atk.GetComponent<AnimalATKAndDamage>() ? Mathf.Max(0, e.layer - 1) : e.layer;
        // There are always four layers, HP_0 to HP_3; a shown index of 4 or more, or a negative
        // one, leaves all of them inactive.
        for (int i = 0; i < 4; i++)
        {
            GameObject layer = new GameObject("HP_" + i);
            layer.transform.SetParent(bar.transform, false);
            GameObject front = new GameObject("BarFT");
            front.transform.SetParent(layer.transform, false);
            UISprite frontSprite = front.AddComponent<UISprite>();
            frontSprite.spriteName = "battle_hp_" + i;
            frontSprite.fillAmount = 1f;
            GameObject back = new GameObject("BarBk");
            // BarBk is a child of BarFT, so it moves and toggles with the front fill.
            back.transform.SetParent(front.transform, false);
            UISprite backSprite = back.AddComponent<UISprite>();
            backSprite.spriteName = "battle_hp_bk";
            backSprite.fillAmount = 1f;
            layer.SetActive(i == shown);
        }
        foreach (string frame in new string[] { "FR_MyHP", "FR_EnemyHP" })
        {
            GameObject fr = new GameObject(frame);
            fr.transform.SetParent(bar.transform, false);
            GameObject label = new GameObject("LB_HP");
            label.transform.SetParent(fr.transform, false);
            label.AddComponent<UILabel>();
            // Both number frames start inactive, each holding an empty LB_HP label.
            fr.SetActive(false);
        }
        // Storing the bar on the piece is what makes the guard above reject later events for it.
        e.atk._hpBar = bar.transform;
    }

    private void EventAddTutorialTalk(EventParam param)
    {
        TutorialStageTalkType type = ((EventAddTutorialTalk)param).type;
        // A talk must match both its type and the current stageID; a type sent during another
        // stage finds no entry and is ignored.
        TotorialStageTalkInfo info = Array.Find(TutorialTalks, t => t.type == type && GameConfige.stageID == t.level);
        if (info == null || _talked.Contains(type))
        {
            return;
        }
        _talked.Add(type);
        Transform talk = transform.Find("TutorialTalk");
        talk.Find("LB_Content").GetComponent<UILabel>().text = Util.GetLanguageStr(info.talkID);
        talk.gameObject.SetActive(true);
        // Cancelling the pending hide restarts the four-second timer, so a talk arriving right
        // after another stays up for its full time. Invoke names the method as a string, so
        // renaming HideTutorialTalk stops the hide without a compile error.
        CancelInvoke("HideTutorialTalk");
        Invoke("HideTutorialTalk", 4f);
    }

    private void HideTutorialTalk()
    {
        transform.Find("TutorialTalk").gameObject.SetActive(false);
    }

    // A battle event (a prop picked up, a special hit): its text and icon in the banner for a moment.
    private void EventShowBattleEvent(EventParam param)
    {
        // Expects an EventPlayBattleEvent; the cast throws for any other type.
        EventPlayBattleEvent e = (EventPlayBattleEvent)param;
        Transform banner = transform.Find("BattleEvent");
        banner.Find("LB_Content").GetComponent<UILabel>().text = e.content;
        banner.Find("SP_Icon").GetComponent<UISprite>().spriteName = e.iconName;
        banner.gameObject.SetActive(true);
        // This uses the same restart pattern as the talk, with two seconds.
        CancelInvoke("HideBattleEvent");
        Invoke("HideBattleEvent", 2f);
    }

    private void HideBattleEvent()
    {
        transform.Find("BattleEvent").gameObject.SetActive(false);
    }

    // Unlocked emotes first, then by id.
    private int sortEmtionList(DataEmotion a, DataEmotion b)
    {
        bool ua = Util.IsEmotionUnlock((int)a.id);
        bool ub = Util.IsEmotionUnlock((int)b.id);
        if (ua != ub)
        {
            // For example, unlocked 7 against locked 3 returns -1, so 7 sorts first; two emotes
            // that are both unlocked or both locked compare by id.
            return ua ? -1 : 1;
        }
        return a.id.CompareTo(b.id);
    }

    private void ClickedSendTalk(GameObject go)
    {
        // Button names hold the emote id plus 100, so a button named 105 sends 5; a name that
        // isn't a number makes int.Parse throw FormatException.
        int id = int.Parse(go.name) - 100;
        // With no enemy info, -1 is sent as the target.
        NetManager.Instance.SendBattleTalk(id, _enemyInfo != null ? _enemyInfo.id : -1);
    }
}
