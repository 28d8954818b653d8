/*
 * Drives a step-by-step tutorial overlay. Each step record is applied in a coroutine that resolves
 * the target control's path, works out a highlighted screen rectangle, shows a talk bubble,
 * pointing finger or drag hint, and may freeze game time. Presses are filtered by a custom hit
 * check on the operation-area widget, so only presses inside the rectangle reach the UI beneath.
 * Click and drag notifications from the event manager decide whether the step's closing action has
 * happened; when it has, time scale is restored and the guide controller is told the step ended.
 * Update runs the pulse, cooldown and skip-button timers on unscaled time, so they keep going
 * while the game is paused.
 */
using System;
using System.Collections;
using UnityEngine;

public class NewbeeGuidePanel : UI_BasicObj
{
    /// <summary>
    /// Guards the one-time ResetObj call in Show; it is set after the first Show and never cleared
    /// here.
    /// </summary>
    private bool hasInitLanguage;

    /// <summary>
    /// Screen position of the bottom-left reference point, divided by the UI scale ratio.
    /// Vector2.down means it has not been measured yet, and ShowMask or yieldStart fill it in once.
    /// Its x later shifts horizontal anchors and its y shifts vertical ones when table anchors are
    /// used.
    /// </summary>
    private Vector2 offset_newbee = Vector2.down;

    public UIWidget _opArea;

    public GameObject _talkObject_left;

    public GameObject _talkObject_right;

    public GameObject _drag_left;

    public GameObject _drag_right;

    public GameObject _fingerObject;

    public Transform _skipButton;

    private GameObject _scaledButton;

    private Transform ButtomLeft_Point;

    /// <summary>
    /// Screen-pixel rectangle that HandleHitCheck treats as clickable. SetOpAreaRect sets it, and
    /// Hide zeroes it so no press passes through after hiding.
    /// </summary>
    private Rect _valid_area = new Rect(0f, 0f, 100f, 100f);

    /// <summary>
    /// Path of the control whose click ends a ButtonClick or TalkAndClick step; the value
    /// "anything" accepts a click from any path.
    /// </summary>
    private string _op_ctrl_path = string.Empty;

    /// <summary>
    /// Direction flag for the ping-pong value _repeat_progress that drives the button pulse.
    /// </summary>
    private bool _increase = true;

    private UIEventListener _listner;

    public UINewbeeMask _opAreaMask;

    public Transform _maskAni;

    /// <summary>
    /// Static, so it can be read without a panel reference. It holds the target path only while a
    /// click step whose button has a BoxCollider is shown; Hide and the other step types empty it.
    /// </summary>
    public static string _cur_button_path = string.Empty;

    /// <summary>
    /// The step type whose action ends the current step. Hide sets it to Invalid, so stray clicks
    /// and drags match nothing.
    /// </summary>
    private NewbeeGuidanceType _guide_panel_close_op;

    /// <summary>
    /// Copied from the record. Above zero freezes time scale until HandleEventClose, zero leaves
    /// time running, and below zero disables the op area.
    /// </summary>
    private int _pause_game;

    /// <summary>
    /// When set, the next press inside the valid area ends the step directly from the hit check,
    /// once.
    /// </summary>
    private bool bHandleEventWithoutCollider;

    /// <summary>
    /// True when the step's anchors come from the table rather than from a found collider.
    /// SetOpAreaRect and SetFingerPoint then shift edge-pinned anchors by offset_newbee.
    /// </summary>
    private bool setAreaByTable;

    /// <summary>
    /// Remaining seconds of the button pulse. While it is positive the button stays scaled and
    /// ClickedTalk will not close a ButtonScale step.
    /// </summary>
    private float _scaletime;

    /// <summary>
    /// While positive it also keeps the ping-pong value running and holds off closing a ButtonScale
    /// step; ClickedTalk clears it on Talk steps.
    /// </summary>
    private float _fillamount;

    /// <summary>
    /// Moves between about 0 and 1 in Update and feeds the pulse scale.
    /// </summary>
    private float _repeat_progress;

    private float _zoomTargetTime;

    /// <summary>
    /// One-second lockout set by Talk steps, so a click that arrives as the bubble appears does not
    /// dismiss it.
    /// </summary>
    private float _talktime;

    /// <summary>
    /// Seconds since the first press in this showing; after 5 the skip button appears.
    /// </summary>
    private float _stepTimer;

    /// <summary>
    /// Set by HandleHitCheck when a press is seen; the skip timer only runs after this.
    /// </summary>
    private bool _clickedAnyPos;

    /// <summary>
    /// Record of the step currently shown; TryAgain applies it again.
    /// </summary>
    private NewBeeRecord _rcd;

    private int lastAudioSound;

    /// <summary>
    /// While true, HandleHitCheck blocks every position. ShowMask sets it; SetShowData and Hide
    /// clear it.
    /// </summary>
    private bool isShowMask;

    /// <summary>
    /// Sends an analytics tag to the server when the current step index is one of the listed entry
    /// or exit steps; any other index sends nothing. yieldStart calls it for every applied record,
    /// so a record reapplied through TryAgain sends its tag again.
    /// </summary>
    private void JudgeUploadLogToServer()
    {
        if (_rcd.stepIndex == 10001u)
        {
            NetManager.Instance.RequestUploadLog("Point04_02Relax_IN");
        }
        else if (_rcd.stepIndex == 10003u)
        {
            NetManager.Instance.RequestUploadLog("Point04_02Relax_OUT");
        }
        else if (_rcd.stepIndex == 10005u)
        {
            NetManager.Instance.RequestUploadLog("Point04_03Chest_IN");
        }
        else if (_rcd.stepIndex == 10009u)
        {
            NetManager.Instance.RequestUploadLog("Point04_03Chest_OUT");
        }
        else if (_rcd.stepIndex == 10011u)
        {
            NetManager.Instance.RequestUploadLog("Point04_04Adjust_IN");
        }
        else if (_rcd.stepIndex == 10015u)
        {
            NetManager.Instance.RequestUploadLog("Point04_04Adjust_OUT");
        }
        else if (_rcd.stepIndex == 20001u)
        {
            NetManager.Instance.RequestUploadLog("Point04_05Chest2_IN");
        }
        else if (_rcd.stepIndex == 20015u)
        {
            NetManager.Instance.RequestUploadLog("Point04_05Chest2_OUT");
        }
        else if (_rcd.stepIndex == 20006u)
        {
            NetManager.Instance.RequestUploadLog("Point04_06Buy_IN");
        }
        else if (_rcd.stepIndex == 20010u)
        {
            NetManager.Instance.RequestUploadLog("Point04_06Buy_OUT");
        }
        else if (_rcd.stepIndex == 20012u)
        {
            NetManager.Instance.RequestUploadLog("Point04_07Adjuest2_IN");
        }
        else if (_rcd.stepIndex == 20016u)
        {
            NetManager.Instance.RequestUploadLog("Point04_07Adjuest2_OUT");
        }
        else if (_rcd.stepIndex == 30001u)
        {
            NetManager.Instance.RequestUploadLog("Point04_08Upgrade_IN");
        }
        else if (_rcd.stepIndex == 30010u)
        {
            NetManager.Instance.RequestUploadLog("Point04_08Upgrade_OUT");
        }
        else if (_rcd.stepIndex == 40001u)
        {
            NetManager.Instance.RequestUploadLog("Point04_09Rank_IN");
        }
        else if (_rcd.stepIndex == 40005u)
        {
            NetManager.Instance.RequestUploadLog("Point04_09Rank_OUT");
        }
    }

    /// <summary>
    /// Makes the panel visible and resets the skip-button state. The mask is a single bit for the
    /// guide layer, e.g. layer 8 gives 256. It is written to eventReceiveMaskOR on every UI camera,
    /// and Hide writes 0 back.
    /// </summary>
    public void Show()
    {
        if (!hasInitLanguage)
        {
            // Runs only on the first Show.
            ResetObj();
            hasInitLanguage = true;
        }
        base.gameObject.SetActive(value: true);
        _maskAni.gameObject.SetActive(value: false);
        _stepTimer = 0f;
        _clickedAnyPos = false;
        int newbeeMask = 1 << NewbeeGuide.NewbeeLayer();
        ChangeUICameraEventMask(newbeeMask);
    }

    /// <summary>
    /// Turns off every guide visual, removes the click handler and zeroes the valid area. It also
    /// resets the step type and paths, so HandleUICameraInput and ClickedTalk match nothing until
    /// the next record is applied.
    /// </summary>
    public void Hide()
    {
        _fingerObject.SetActive(value: false);
        _talkObject_left.SetActive(value: false);
        _talkObject_right.SetActive(value: false);
        _skipButton.gameObject.SetActive(value: false);
        _maskAni.gameObject.SetActive(value: false);
        _drag_left.SetActive(value: false);
        _drag_right.SetActive(value: false);
        _valid_area.Set(0f, 0f, 0f, 0f);
        if (_listner != null)
        {
            _listner.onClick = null;
        }
        base.gameObject.SetActive(value: false);
        int newbeeMask = 0;
        ChangeUICameraEventMask(newbeeMask);
        _guide_panel_close_op = NewbeeGuidanceType.Invalid;
        _op_ctrl_path = string.Empty;
        _cur_button_path = string.Empty;
        _stepTimer = 0f;
        isShowMask = false;
    }

    /// <summary>
    /// Writes the same value to every camera in UICamera.list; the argument is a bit mask, not a
    /// layer index.
    /// </summary>
    private void ChangeUICameraEventMask(int layer)
    {
        for (int i = 0; i < UICamera.list.size; i++)
        {
            UICamera.list[i].eventReceiveMaskOR = (LayerMask)layer;
        }
    }

    /// <summary>
    /// Finds the bottom-left reference point and the mask animation by name, subscribes to guide
    /// trigger events and wires the skip button.
    /// </summary>
    private void Awake()
    {
        _valid_area = new Rect(0f, 0f, 0f, 0f);
        ButtomLeft_Point = GameObject.Find("UIRoot/newbee_lb_point").transform;
        _maskAni = base.transform.Find("maskOBj");
        SystemBasis<EventManager>.Instance.RegisterEvent(EventID.EID_NewbeeGuidance_Trigger, HandleUICameraInput);
        _opArea.ResetAnchors();
        // Skip handler. It stores the done flag in PlayerPrefs, which also makes SetTrainProgress
        // return early, and ends the current big step. It then loads the main scene when a player
        // ID exists, or asks the network layer to log in again otherwise.
        UIEventListener.VoidDelegate cnx = delegate
        {
            PlayerPrefs.SetInt("NEWBEE_IS_DONE", 1);
            SystemBasis<NewbeeGuide>.Instance.EndGuideBigStep();
            if (PlayerData.Instance.ID > 0)
            {
                MainScene mainScene = new MainScene();
                mainScene.Load();
            }
            else
            {
                NetManager.Instance.RequestRelogin();
            }
        };
        UIEventListener.Get(_skipButton.gameObject).onClick = cnx;
    }

    private void Start()
    {
        // From here on, NGUI asks HandleHitCheck whether the op area is hit at each position.
        _opArea.hitCheck = HandleHitCheck;
    }

    private void Update()
    {
        // Ping-pong step: progress rises until it reaches 1, is clamped to 1, then falls. Once it
        // drops below 0 it rises again without clamping, so it can dip slightly negative for one
        // frame.
        if (_scaletime > 0f || _fillamount > 0f)
        {
            if (_increase)
            {
                _repeat_progress += Time.unscaledDeltaTime;
            }
            else
            {
                _repeat_progress -= Time.unscaledDeltaTime;
            }
            if (Mathf.Floor(_repeat_progress) > 0f)
            {
                _repeat_progress = 1f;
                _increase = false;
            }
            else if (_repeat_progress < 0f)
            {
                _increase = true;
            }
        }
        if (_scaletime > 0f && _scaledButton != null)
        {
            _scaletime -= Time.unscaledDeltaTime;
            // Scale runs from 1 to 1.5 as progress runs from 0 to 1, e.g. progress 0.4 gives 1.2.
            _scaledButton.transform.localScale = Vector3.one * (1f + _repeat_progress * 0.5f);
            // When the pulse ends, the button returns to unit scale and the op area collider is
            // turned back on. Steps with a finish_move trigger then schedule ShowMonsterBuff after
            // 5 seconds through Invoke, which counts scaled time.
            if (_scaletime <= 0f)
            {
                _scaletime = 0f;
                _scaledButton.transform.localScale = Vector3.one;
                _scaledButton = null;
                _opArea.GetComponent<BoxCollider>().enabled = true;
                if (_rcd.triggers.ContainsKey("finish_move"))
                {
                    Invoke("ShowMonsterBuff", 5f);
                }
            }
        }
        // _zoomTargetTime is only counted down here; reaching zero turns the op area collider back
        // on.
        if (_zoomTargetTime > 0f)
        {
            _zoomTargetTime -= Time.unscaledDeltaTime;
            if (_zoomTargetTime <= 0f)
            {
                _zoomTargetTime = 0f;
                _opArea.GetComponent<BoxCollider>().enabled = true;
            }
        }
        if (_talktime > 0f)
        {
            _talktime -= Time.unscaledDeltaTime;
            if (_talktime <= 0f)
            {
                _talktime = 0f;
            }
        }
        // The skip button appears once the panel is active, the button is still hidden, a press
        // has been seen and more than 5 unscaled seconds have passed.
        if (base.gameObject.activeInHierarchy && !_skipButton.gameObject.activeInHierarchy && _clickedAnyPos)
        {
            _stepTimer += Time.unscaledDeltaTime;
            if (_stepTimer > 5f)
            {
                _skipButton.gameObject.SetActive(value: true);
            }
        }
    }

    private void LateUpdate()
    {
    }

    /// <summary>
    /// Starts a 2-second pulse on the GameObject found at the record's path; Update counts it down
    /// only while that object is non-null.
    /// </summary>
    private void SetButtonScale()
    {
        string path = _rcd.buttonPath;
        _scaledButton = GameObject.Find(path);
        _scaletime = 2f;
    }

    /// <summary>
    /// Sets _fillamount to 2, which keeps the ping-pong value running and holds off ClickedTalk
    /// closing a ButtonScale step.
    /// </summary>
    private void SetSpriteFillAmount()
    {
        string path = _rcd.buttonPath;
        _fillamount = 2f;
    }

    /// <summary>
    /// Picks the drag hint from the second stepType entry: 10000 and 30000 show the left hint,
    /// 20000 the right one, and any other value shows neither. stepType needs at least two entries.
    /// </summary>
    private void SetDrag()
    {
        switch (_rcd.stepType[1])
        {
            case 10000:
                _drag_left.SetActive(value: true);
                break;
            case 20000:
                _drag_right.SetActive(value: true);
                break;
            case 30000:
                _drag_left.SetActive(value: true);
                break;
        }
    }

    /// <summary>
    /// Picks the bubble by style: 0 and 2 use the left bubble, 1 and 3 the right. Styles 2 and 3
    /// also play the Animal's position tween instead of resetting it to zero. The bubble is moved
    /// to its local origin and its content tween is replayed.
    /// </summary>
    private void SetTalk(Vector2 la, Vector2 ta, string strContent, int nType, bool bCanClick = false)
    {
        if (PlayerData.Instance != null)
        {
            // The token is replaced with the player's name; with no PlayerData instance the text
            // is shown as given.
            strContent = strContent.Replace("[zhujue]", PlayerData.Instance.Name);
        }
        GameObject talkObj = null;
        bool isChicken = false;
        switch (nType)
        {
            case 0:
                talkObj = _talkObject_left;
                break;
            case 1:
                talkObj = _talkObject_right;
                break;
            case 2:
                talkObj = _talkObject_left;
                isChicken = true;
                break;
            case 3:
                talkObj = _talkObject_right;
                isChicken = true;
                break;
        }
        talkObj.SetActive(value: true);
        talkObj.transform.localPosition = Vector3.zero;
        talkObj.transform.Find("Label_Content").GetComponent<UILabel>().text = strContent;
        if ((bool)talkObj.transform.Find("bg/Animal"))
        {
            talkObj.transform.Find("Label_Content").GetComponent<UITweener>().PlayForward();
            if (isChicken)
            {
                talkObj.transform.Find("bg/Animal").GetComponent<TweenPosition>().PlayForward();
            }
            else
            {
                talkObj.transform.Find("bg/Animal").localPosition = Vector3.zero;
            }
        }
        // Clickable bubbles show the continue label under the child named after the style number
        // and send op-area clicks to ClickedTalk. Non-clickable ones hide that label and remove
        // the click handler, so a handler from an earlier step cannot fire.
        if (bCanClick)
        {
            if ((bool)talkObj.transform.Find(nType + "/Label_continue"))
            {
                talkObj.transform.Find(nType + "/Label_continue").GetComponent<UILabel>().enabled = true;
            }
            if (_listner == null)
            {
                // The listener is fetched once and reused; only its onClick is replaced.
                _listner = UIEventListener.Get(_opArea.gameObject);
                _listner.onClick = ClickedTalk;
            }
            else
            {
                _listner.onClick = ClickedTalk;
            }
            return;
        }
        if ((bool)talkObj.transform.Find(nType + "/Label_continue"))
        {
            talkObj.transform.Find(nType + "/Label_continue").GetComponent<UILabel>().enabled = false;
        }
        if (_listner != null)
        {
            _listner.onClick = null;
        }
    }

    /// <summary>
    /// Each anchor is a (relative, absolute) pair: x is the fraction along the parent edge and y is
    /// a pixel offset. Left and right get the same value, as do bottom and top, so the finger
    /// widget collapses to a point at that position.
    /// </summary>
    public void SetFingerPoint(Vector2 la, Vector2 ta, bool bHasCollider = false, bool bHandleEventWithoutCollider = false)
    {
        // Table anchors pinned to an edge (relative 0 or 1) are moved inward by the measured
        // offset. With offset (40, 20), la (0, 100) becomes (0, 140) and la (1, -50) becomes (1,
        // -90). Other relative values are left unchanged.
        if (setAreaByTable)
        {
            if (la.x == 0f)
            {
                la += Vector2.up * offset_newbee.x;
            }
            else if (la.x == 1f)
            {
                la -= Vector2.up * offset_newbee.x;
            }
            if (ta.x == 0f)
            {
                ta += Vector2.up * offset_newbee.y;
            }
            else if (ta.x == 1f)
            {
                ta -= Vector2.up * offset_newbee.y;
            }
        }
        _fingerObject.SetActive(value: true);
        _fingerObject.GetComponent<UIWidget>().leftAnchor.relative = la.x;
        _fingerObject.GetComponent<UIWidget>().leftAnchor.absolute = (int)la.y;
        _fingerObject.GetComponent<UIWidget>().bottomAnchor.relative = ta.x;
        _fingerObject.GetComponent<UIWidget>().bottomAnchor.absolute = (int)ta.y;
        _fingerObject.GetComponent<UIWidget>().rightAnchor.relative = la.x;
        _fingerObject.GetComponent<UIWidget>().rightAnchor.absolute = (int)la.y;
        _fingerObject.GetComponent<UIWidget>().topAnchor.relative = ta.x;
        _fingerObject.GetComponent<UIWidget>().topAnchor.absolute = (int)ta.y;
        _fingerObject.GetComponent<UIWidget>().UpdateAnchors();
        // Resets the first child's position and the second child's scale, then restarts every
        // child tween from its beginning so a repeated finger starts from its first frame.
        _fingerObject.transform.GetChild(0).localPosition = Vector3.zero;
        _fingerObject.transform.GetChild(1).localScale = Vector3.one;
        UITweener[] tweens = _fingerObject.GetComponentsInChildren<UITweener>();
        for (int i = 0; i < tweens.Length; i++)
        {
            tweens[i].ResetToBeginning();
            tweens[i].PlayForward();
        }
        // Both flags default to false, so a plain call leaves the finger's collider off and the
        // hit check does not close the step by itself.
        _fingerObject.GetComponent<BoxCollider>().enabled = bHasCollider;
        this.bHandleEventWithoutCollider = bHandleEventWithoutCollider;
    }

    /// <summary>
    /// Turns four anchors into the screen-pixel valid area and moves the black mask to match. Each
    /// pixel value is relative × screen size + absolute × ratio, where ratio is screen height over
    /// the UI root's active height. Example: screen 1920×1080, active height 720, ratio 1.5; la (0,
    /// 100) gives min x 150, and ra (0, 400) gives max x 600.
    /// </summary>
    public void SetOpAreaRect(Vector2 la, Vector2 ra, Vector2 ba, Vector2 ta)
    {
        UIRoot root = SystemBasis<UIFactory>.Instance.root.GetComponent<UIRoot>();
        float ratio = (float)Screen.height / (float)root.activeHeight;
        float screenHeight = Screen.height;
        float screenWidth = Screen.width;
        // Same edge-pin shift as in SetFingerPoint: horizontal anchors use offset x, vertical ones
        // offset y.
        if (setAreaByTable)
        {
            if (la.x == 0f)
            {
                la += Vector2.up * offset_newbee.x;
            }
            else if (la.x == 1f)
            {
                la -= Vector2.up * offset_newbee.x;
            }
            if (ra.x == 0f)
            {
                ra += Vector2.up * offset_newbee.x;
            }
            else if (ra.x == 1f)
            {
                ra -= Vector2.up * offset_newbee.x;
            }
            if (ba.x == 0f)
            {
                ba += Vector2.up * offset_newbee.y;
            }
            else if (ba.x == 1f)
            {
                ba -= Vector2.up * offset_newbee.y;
            }
            if (ta.x == 0f)
            {
                ta += Vector2.up * offset_newbee.y;
            }
            else if (ta.x == 1f)
            {
                ta -= Vector2.up * offset_newbee.y;
            }
        }
        _valid_area.min = new Vector2(la.x * screenWidth + la.y * ratio, ba.x * screenHeight + ba.y * ratio);
        _valid_area.max = new Vector2(ra.x * screenWidth + ra.y * ratio, ta.x * screenHeight + ta.y * ratio);
        // The mask gets the shifted anchors, so the mask and the valid area describe the same
        // region.
        _opAreaMask.UpdateMaskAnchor(la, ra, ba, ta);
    }

    /// <summary>
    /// Handles op-area clicks on talk bubbles and ignores any click during the 1-second _talktime
    /// lockout. A Talk step clears the pulse, fill and zoom timers and always closes. A ButtonScale
    /// step closes only after all three timers have reached zero. No other step type closes from
    /// here.
    /// </summary>
    private void ClickedTalk(GameObject go)
    {
        if (_talktime > 0f)
        {
            return;
        }
        if (_guide_panel_close_op == NewbeeGuidanceType.Talk)
        {
            _scaletime = 0f;
            _fillamount = 0f;
            _zoomTargetTime = 0f;
        }
        if ((_guide_panel_close_op == NewbeeGuidanceType.Talk || _guide_panel_close_op == NewbeeGuidanceType.ButtonScale) && ((!(_scaletime > 0f) && !(_fillamount > 0f) && !(_zoomTargetTime > 0f)) || _guide_panel_close_op == NewbeeGuidanceType.Talk))
        {
            _talkObject_left.SetActive(value: false);
            HandleEventClose();
        }
    }

    /// <summary>
    /// In NGUI a hit check that returns true makes the op area count as hit, so it takes the event.
    /// Drag steps and the ShowMask state return true everywhere. Otherwise the world position is
    /// turned into screen pixels and tested against _valid_area. Inside returns false, so the press
    /// reaches the control beneath; outside returns true.
    /// </summary>
    private bool HandleHitCheck(Vector3 worldPos)
    {
        if (_guide_panel_close_op == NewbeeGuidanceType.Drag || isShowMask)
        {
            return true;
        }
        Vector3 uiPos = SystemBasis<UIFactory>.Instance._UICamera.WorldToScreenPoint(worldPos);
        // Any held Fire1 seen here starts the skip-button timer in Update.
        if (Input.GetButton("Fire1"))
        {
            _clickedAnyPos = true;
        }
        bool ret = _valid_area.Contains(uiPos);
        // With the flag set, a press inside the area ends the step here. The flag is cleared
        // first, so later checks during the same press do not close the step again.
        if (ret && bHandleEventWithoutCollider && Input.GetButton("Fire1"))
        {
            bHandleEventWithoutCollider = false;
            HandleEventClose();
        }
        return !ret;
    }

    /// <summary>
    /// Receives guide trigger events while the panel is active. An OnClick ends a ButtonClick or
    /// TalkAndClick step only if its button path equals _op_ctrl_path or that path is "anything".
    /// An OnDrag ends a Drag step, but first sends one camera-target event for each stepType entry
    /// after the first: 10000 left, 20000 right, 30000 center.
    /// </summary>
    private void HandleUICameraInput(EventParam param)
    {
        if (!base.gameObject.activeInHierarchy)
        {
            return;
        }
        // The cast result is used without a null check, so the event parameter must be a
        // NewbeeGuidanceEvent.
        NewbeeGuidanceEvent in_data = param as NewbeeGuidanceEvent;
        bool handled = false;
        if (in_data._fun_name.CompareTo("OnClick") == 0)
        {
            if ((_guide_panel_close_op == NewbeeGuidanceType.ButtonClick || _guide_panel_close_op == NewbeeGuidanceType.TalkAndClick) && (_op_ctrl_path.Equals(in_data._button_path) || _op_ctrl_path == "anything"))
            {
                handled = true;
            }
        }
        else if (in_data._fun_name.CompareTo("OnPress") != 0 && in_data._fun_name.CompareTo("OnDrag") == 0 && _guide_panel_close_op == NewbeeGuidanceType.Drag)
        {
            handled = true;
            if (_rcd.stepType.Length > 1)
            {
                for (int i = 1; i < _rcd.stepType.Length; i++)
                {
                    switch (_rcd.stepType[i])
                    {
                        case 10000:
                            SystemBasis<EventManager>.Instance.SendEvent(EventID.EID_NewbeeGuidance_TargetMainLeft);
                            break;
                        case 20000:
                            SystemBasis<EventManager>.Instance.SendEvent(EventID.EID_NewbeeGuidance_TargetMainRight);
                            break;
                        case 30000:
                            SystemBasis<EventManager>.Instance.SendEvent(EventID.EID_NewbeeGuidance_TargetMainCenter);
                            break;
                    }
                }
            }
        }
        if (handled)
        {
            HandleEventClose();
        }
    }

    /// <summary>
    /// Shared exit for every step. If this step paused the game, it sets time scale back to 1 and
    /// clears the pause count, so a second call leaves time scale alone; it then tells NewbeeGuide
    /// that the step ended.
    /// </summary>
    private void HandleEventClose()
    {
        if (_pause_game > 0)
        {
            GameRoot.SetTimeScale(1f);
            _pause_game = 0;
        }
        SystemBasis<NewbeeGuide>.Instance.EndGuide();
    }

    /// <summary>
    /// Waits half a second of real time, which time scale does not affect, and applies the current
    /// record again. yieldStart starts it again each time the button is still missing, so it keeps
    /// polling every 0.5 s.
    /// </summary>
    private IEnumerator TryAgain()
    {
        yield return new WaitForSecondsRealtime(0.5f);
        SetShowData(_rcd);
    }

    /// <summary>
    /// Highlights the named object with the mask animation and makes the hit check block
    /// everything; show turns the op area on or off. If the object exists and has a BoxCollider, a
    /// rectangle 100 units wider than the collider on every side is built around its screen
    /// position. Otherwise the new record's default anchors are used.
    /// </summary>
    public void ShowMask(bool show, string buttonPath)
    {
        GameObject go = GameObject.Find(buttonPath);
        NewBeeRecord record = new NewBeeRecord();
        if (go != null)
        {
            UIRoot root = SystemBasis<UIFactory>.Instance.root.GetComponent<UIRoot>();
            float ratio = (float)Screen.height / (float)root.activeHeight;
            // Measures the bottom-left point once, in UI units. For example, screen (60, 30) with
            // ratio 1.5 gives an offset of (40, 20).
            if (offset_newbee == Vector2.down)
            {
                offset_newbee = SystemBasis<UIFactory>.Instance._UICamera.WorldToScreenPoint(ButtomLeft_Point.position);
                offset_newbee /= ratio;
            }
            if ((bool)go.GetComponent<BoxCollider>())
            {
                // Dividing the screen position by ratio gives UI units that match the anchors'
                // absolute values.
                Vector3 buttonpos = SystemBasis<UIFactory>.Instance._UICamera.WorldToScreenPoint(go.transform.position) / ratio;
                BoxCollider boxcollider = go.GetComponent<BoxCollider>();
                // Example: a button at x 400 with collider center 0 and width 120 gives left 400 −
                // 60 − 100 = 240 and right 400 + 60 + 100 = 560.
                record._leftAnchor = new Vector2(0f, buttonpos.x + boxcollider.center.x - boxcollider.size.x / 2f - 100f);
                record._rightAnchor = new Vector2(0f, buttonpos.x + boxcollider.center.x + boxcollider.size.x / 2f + 100f);
                record._bottomAnchor = new Vector2(0f, buttonpos.y + boxcollider.center.y - boxcollider.size.y / 2f - 100f);
                record._topAnchor = new Vector2(0f, buttonpos.y + boxcollider.center.y + boxcollider.size.y / 2f + 100f);
                record._fingerleftAnchor = new Vector2(0f, buttonpos.x + boxcollider.center.x);
                record._fingerTopAnchor = new Vector2(0f, buttonpos.y + boxcollider.center.y);
            }
        }
        _opArea.enabled = show;
        _opAreaMask.gameObject.SetActive(value: false);
        _maskAni.gameObject.SetActive(value: true);
        _maskAni.GetComponent<UIWidget>().alpha = 0f;
        _maskAni.GetComponent<TweenAlpha>().ResetToBeginning();
        _maskAni.GetComponent<TweenAlpha>().PlayForward();
        SetOpAreaRect(record._leftAnchor, record._rightAnchor, record._bottomAnchor, record._topAnchor);
        // As with the finger, opposite anchors are set equal, which places the mask animation at
        // the collider's center.
        _maskAni.GetComponent<UIWidget>().leftAnchor.relative = record._fingerleftAnchor.x;
        _maskAni.GetComponent<UIWidget>().leftAnchor.absolute = (int)record._fingerleftAnchor.y;
        _maskAni.GetComponent<UIWidget>().bottomAnchor.relative = record._fingerTopAnchor.x;
        _maskAni.GetComponent<UIWidget>().bottomAnchor.absolute = (int)record._fingerTopAnchor.y;
        _maskAni.GetComponent<UIWidget>().rightAnchor.relative = record._fingerleftAnchor.x;
        _maskAni.GetComponent<UIWidget>().rightAnchor.absolute = (int)record._fingerleftAnchor.y;
        _maskAni.GetComponent<UIWidget>().topAnchor.relative = record._fingerTopAnchor.x;
        _maskAni.GetComponent<UIWidget>().topAnchor.absolute = (int)record._fingerTopAnchor.y;
        _maskAni.GetComponent<UIWidget>().UpdateAnchors();
        isShowMask = true;
    }

    /// <summary>
    /// Applies one step record after waiting one frame. It resolves placeholder paths of the form
    /// prefix:typeID to a real object's full path and takes the closing action and pause setting
    /// from the record. It then works out the target button's rectangle and runs the branch for the
    /// step type, which shows that step's visuals.
    /// </summary>
    private IEnumerator yieldStart(NewBeeRecord record)
    {
        yield return 1;
        // The training header shows only when the record has a following small step.
        transform.Find("FR_Training").gameObject.SetActive(record.nextSmallIndex > 0);
        UIRoot root = SystemBasis<UIFactory>.Instance.root.GetComponent<UIRoot>();
        float ratio = (float)Screen.height / (float)root.activeHeight;
        if (offset_newbee == Vector2.down)
        {
            offset_newbee = SystemBasis<UIFactory>.Instance._UICamera.WorldToScreenPoint(ButtomLeft_Point.position);
            offset_newbee /= ratio;
        }
        _rcd = record;
        JudgeUploadLogToServer();
        int typeID = 0;
        _guide_panel_close_op = (NewbeeGuidanceType)record.stepType[0];
        // For unequipped placeholders, the first GoodsObj that has that typeID, a name longer than
        // 5 characters and the matching replace type wins. The record's buttonPath is overwritten
        // in place, so if the same record is applied again it no longer holds the placeholder.
        if (record.buttonPath.StartsWith("animaltype_unequiped"))
        {
            // The text after the first colon must parse as an integer, or int.Parse throws.
            typeID = int.Parse(record.buttonPath.Split(':')[1]);
            GoodsObj[] gos = UnityEngine.Object.FindObjectsOfType<GoodsObj>();
            for (int i = 0; i < gos.Length; i++)
            {
                if (gos[i].typeID == typeID && gos[i].name.Length > 5 && gos[i].beReplacedType == BeReplacedType.Animal)
                {
                    record.buttonPath = Util.GetFullPath(gos[i].transform);
                    break;
                }
            }
        }
        if (record.buttonPath.StartsWith("boardtype_unequiped"))
        {
            typeID = int.Parse(record.buttonPath.Split(':')[1]);
            GoodsObj[] gos2 = UnityEngine.Object.FindObjectsOfType<GoodsObj>();
            for (int j = 0; j < gos2.Length; j++)
            {
                if (gos2[j].typeID == typeID && gos2[j].name.Length > 5 && gos2[j].beReplacedType == BeReplacedType.Board)
                {
                    record.buttonPath = Util.GetFullPath(gos2[j].transform);
                    break;
                }
            }
        }
        // Equipped animals are looked up among CanReplacedObj whose names start with SP_Animal.
        // When one is found, the record for the next step index also gets a path to the upgrade
        // button under that object.
        if (record.buttonPath.StartsWith("animaltype_equiped"))
        {
            typeID = int.Parse(record.buttonPath.Split(':')[1]);
            CanReplacedObj[] gos3 = UnityEngine.Object.FindObjectsOfType<CanReplacedObj>();
            for (int k = 0; k < gos3.Length; k++)
            {
                if (gos3[k].info.typeID == typeID && gos3[k].name.StartsWith("SP_Animal") && gos3[k].info.beReplacedType == BeReplacedType.Animal)
                {
                    record.buttonPath = Util.GetFullPath(gos3[k].transform);
                    NewBeeRecord tmpOpenBoardRcd = NewBeeTable.Instance.GetData((int)record.stepIndex + 1);
                    tmpOpenBoardRcd.buttonPath = record.buttonPath + "/tempInfoObj/FR_Buttons_Obj/BT_Upgrade";
                    break;
                }
            }
        }
        _op_ctrl_path = record.buttonPath;
        _pause_game = record.bPauseGame;
        _opAreaMask.enabled = (record.bShowBlackMask > 0);
        // Only click-type steps look up the button; other step types clear the static path.
        if (_guide_panel_close_op == NewbeeGuidanceType.ButtonClick || _guide_panel_close_op == NewbeeGuidanceType.TalkAndClick)
        {
            GameObject opButton = GameObject.Find(_rcd.buttonPath);
            // With a typeID, the last active sibling GoodsObj of that type replaces the found
            // button, because the loop does not stop at the first match.
            if (typeID > 0 && opButton != null)
            {
                Transform parent = opButton.transform.parent;
                for (int ichild = 0; ichild < parent.childCount; ichild++)
                {
                    GoodsObj tmpChild = parent.GetChild(ichild).GetComponent<GoodsObj>();
                    if (tmpChild != null && tmpChild.typeID == typeID && tmpChild.gameObject.activeInHierarchy)
                    {
                        opButton = tmpChild.gameObject;
                    }
                }
            }
            if (opButton != null)
            {
                if ((bool)opButton.GetComponent<BoxCollider>())
                {
                    opButton.GetComponent<BoxCollider>().enabled = true;
                    _cur_button_path = _rcd.buttonPath;
                    // A zero left anchor means the table gave no rectangle. The rectangle is then
                    // built from the collider plus a 100-unit margin and the edge shift is turned
                    // off; otherwise the table anchors are kept and shifted.
                    if (record._leftAnchor == Vector2.zero)
                    {
                        Vector3 buttonpos = SystemBasis<UIFactory>.Instance._UICamera.WorldToScreenPoint(opButton.transform.position) / ratio;
                        BoxCollider boxcollider = opButton.GetComponent<BoxCollider>();
                        record._leftAnchor = new Vector2(0f, buttonpos.x + boxcollider.center.x - boxcollider.size.x / 2f - 100f);
                        record._rightAnchor = new Vector2(0f, buttonpos.x + boxcollider.center.x + boxcollider.size.x / 2f + 100f);
                        record._bottomAnchor = new Vector2(0f, buttonpos.y + boxcollider.center.y - boxcollider.size.y / 2f - 100f);
                        record._topAnchor = new Vector2(0f, buttonpos.y + boxcollider.center.y + boxcollider.size.y / 2f + 100f);
                        record._fingerleftAnchor = new Vector2(0f, buttonpos.x + boxcollider.center.x);
                        record._fingerTopAnchor = new Vector2(0f, buttonpos.y + boxcollider.center.y);
                        setAreaByTable = false;
                    }
                    else
                    {
                        setAreaByTable = true;
                    }
                }
            }
            else
            {
                // The button is not in the scene yet, so the whole record is tried again in 0.5 s.
                StartCoroutine(TryAgain());
            }
        }
        else
        {
            _cur_button_path = string.Empty;
        }
        string talkContent = record.talkContent;
        int talkContentID = 0;
        // Numeric talk text is a language table ID and is replaced with the localized string; any
        // other text is shown as written.
        if (int.TryParse(talkContent, out talkContentID))
        {
            talkContent = Util.GetLanguageStr(talkContentID);
        }
        // Continue labels and bubble fingers are hidden first; only Talk turns the labels back on.
        _talkObject_left.transform.Find("bg/LB_Continue").GetComponent<UILabel>().enabled = false;
        _talkObject_right.transform.Find("bg/LB_Continue").GetComponent<UILabel>().enabled = false;
        _talkObject_left.transform.Find("Finger").gameObject.SetActive(value: false);
        _talkObject_right.transform.Find("Finger").gameObject.SetActive(value: false);
        switch (_guide_panel_close_op)
        {
            case NewbeeGuidanceType.Talk:
                // Talk starts the one-second click lockout and collapses the mask anchors to zero
                // height. It plays the audio keyed by talkContentID and shows a clickable bubble,
                // so ClickedTalk ends the step.
                _talktime = 1f;
                _opAreaMask.UpdateMaskAnchor(new Vector2(0f, 0f), new Vector2(1f, 0f), new Vector2(0f, 0f), new Vector2(1f, 0f));
                _talkObject_left.transform.Find("bg/LB_Continue").GetComponent<UILabel>().enabled = true;
                _talkObject_right.transform.Find("bg/LB_Continue").GetComponent<UILabel>().enabled = true;
                SystemBasis<AudioManager>.Instance.play(record.talkContentID, Vector3.zero);
                lastAudioSound = record.talkContentID;
                SetTalk(record._talkLeftAnchor, record._talkTopAnchor, talkContent, record._talkStyle, bCanClick: true);
                break;
            case NewbeeGuidanceType.ButtonClick:
                SetOpAreaRect(record._leftAnchor, record._rightAnchor, record._bottomAnchor, record._topAnchor);
                SetFingerPoint(record._fingerleftAnchor, record._fingerTopAnchor);
                break;
            case NewbeeGuidanceType.TalkAndClick:
                SystemBasis<AudioManager>.Instance.play(record.talkContentID, Vector3.zero);
                lastAudioSound = record.talkContentID;
                SetTalk(record._talkLeftAnchor, record._talkTopAnchor, talkContent, record._talkStyle);
                SetOpAreaRect(record._leftAnchor, record._rightAnchor, record._bottomAnchor, record._topAnchor);
                SetFingerPoint(record._fingerleftAnchor, record._fingerTopAnchor);
                break;
            // ButtonScale pulses the button and sets the rectangle only when the black mask is
            // wanted. Its bubble is clickable, so ClickedTalk decides when the step ends.
            case NewbeeGuidanceType.ButtonScale:
                SetButtonScale();
                if (record.bShowBlackMask > 0)
                {
                    SetOpAreaRect(record._leftAnchor, record._rightAnchor, record._bottomAnchor, record._topAnchor);
                }
                SetTalk(record._talkLeftAnchor, record._talkTopAnchor, talkContent, record._talkStyle, bCanClick: true);
                break;
            case NewbeeGuidanceType.Drag:
                SetTalk(record._talkLeftAnchor, record._talkTopAnchor, talkContent, record._talkStyle);
                SetOpAreaRect(record._leftAnchor, record._rightAnchor, record._bottomAnchor, record._topAnchor);
                SetDrag();
                break;
            // DONOTHING ends the step at once and skips the pause handling below.
            case NewbeeGuidanceType.DONOTHING:
                HandleEventClose();
                yield break;
        }
        // A positive pause freezes time scale while Update keeps going on unscaled time. Zero
        // keeps time running, and a negative value turns the op area off.
        if (_pause_game > 0)
        {
            GameRoot.SetTimeScale(0f);
            _opArea.enabled = true;
            _opAreaMask.gameObject.SetActive(value: true);
        }
        else if (_pause_game == 0)
        {
            _opArea.enabled = true;
            _opAreaMask.gameObject.SetActive(value: true);
        }
        else
        {
            _opArea.enabled = false;
            _opAreaMask.gameObject.SetActive(value: false);
        }
        _opAreaMask.gameObject.SetActive(value: false);
    }

    /// <summary>
    /// Entry point for each step. It clears the ShowMask block state and, unless the record is
    /// null, applies the record one frame later through yieldStart.
    /// </summary>
    public void SetShowData(NewBeeRecord record)
    {
        isShowMask = false;
        if (record == null)
        {
            return;
        }
        StartCoroutine(yieldStart(record));
    }

    /// <summary>
    /// Updates the training progress header from the stage saved for each player ID under
    /// "&lt;ID&gt;TeachStageID", defaulting to 101, and returns at once if the tutorial is marked
    /// done. Stages 102 to 106 map to 1/5 through 5/5, with the bar 64 units wider per stage; e.g.
    /// 104 gives "3/5" and width 192. Each shows the next topic label, or the completion label at
    /// 106. Other values hide all five topics and leave the label and bar unchanged.
    /// </summary>
    public void SetTrainProgress()
    {
        if (PlayerPrefs.GetInt("NEWBEE_IS_DONE") == 1)
        {
            return;
        }
        base.transform.Find("FR_Training/FR_Topic/LB_Topic_1").gameObject.SetActive(value: false);
        base.transform.Find("FR_Training/FR_Topic/LB_Topic_2").gameObject.SetActive(value: false);
        base.transform.Find("FR_Training/FR_Topic/LB_Topic_3").gameObject.SetActive(value: false);
        base.transform.Find("FR_Training/FR_Topic/LB_Topic_4").gameObject.SetActive(value: false);
        base.transform.Find("FR_Training/FR_Topic/LB_Topic_5").gameObject.SetActive(value: false);
        int Iindex = 101;
        string KeyName = $"{PlayerData.Instance.ID}TeachStageID";
        if (PlayerPrefs.HasKey(KeyName))
        {
            Iindex = PlayerPrefs.GetInt(KeyName);
        }
        if (Iindex == 102)
        {
            base.transform.Find("FR_Training/LB_Progress").GetComponent<UILabel>().text = "1/5";
            base.transform.Find("FR_Training/SP_Progress").GetComponent<UISprite>().width = 64;
            base.transform.Find("FR_Training/FR_Topic/LB_Topic_2").gameObject.SetActive(value: true);
        }
        if (Iindex == 103)
        {
            base.transform.Find("FR_Training/LB_Progress").GetComponent<UILabel>().text = "2/5";
            base.transform.Find("FR_Training/SP_Progress").GetComponent<UISprite>().width = 128;
            base.transform.Find("FR_Training/FR_Topic/LB_Topic_3").gameObject.SetActive(value: true);
        }
        if (Iindex == 104)
        {
            base.transform.Find("FR_Training/LB_Progress").GetComponent<UILabel>().text = "3/5";
            base.transform.Find("FR_Training/SP_Progress").GetComponent<UISprite>().width = 192;
            base.transform.Find("FR_Training/FR_Topic/LB_Topic_4").gameObject.SetActive(value: true);
        }
        if (Iindex == 105)
        {
            base.transform.Find("FR_Training/LB_Progress").GetComponent<UILabel>().text = "4/5";
            base.transform.Find("FR_Training/SP_Progress").GetComponent<UISprite>().width = 256;
            base.transform.Find("FR_Training/FR_Topic/LB_Topic_5").gameObject.SetActive(value: true);
        }
        if (Iindex == 106)
        {
            base.transform.Find("FR_Training/LB_Progress").GetComponent<UILabel>().text = "5/5";
            base.transform.Find("FR_Training/SP_Progress").GetComponent<UISprite>().width = 320;
            base.transform.Find("FR_Training/FR_Topic/LB_Complete").gameObject.SetActive(value: true);
        }
    }
}
