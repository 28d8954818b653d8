/*
 * Drives three parts of the battle panel: the emotion picker grid, a night-mode spotlight mask,
 * and a PVP drag preview that stretches an animal's arm and holds a copy of its weapon. Drag input
 * reaches EventGetDragArmInfo, which calls SetDragPos or CancelDrag; these change _dragState only
 * through SetDragState. DrageManagerUpdate then animates the arm through UpdateDrag or
 * UpdateCanelDrag. The drag methods share _curDragAniID, _nextDragAniID, stateTimer, _curDragArm
 * and _curDragWeapon, and they add Time.deltaTime, so they expect to be called once per frame, as
 * UpdateNightMode also does.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public partial class UI_BattleScene : UIBasicPanel
{
    private class TotorialStageTalkInfo
    {
        public TutorialStageTalkType type;
        public int level;
        public int talkID;
    }

    private class TotorialStageVoideInfo
    {
        public TutorialStageVoideType type;
        public int contentID;
        public int voideID;
    }

    /// <summary>
    /// Null means no preview, Drag means the arm is extending or swinging, and Cancel means it is
    /// retracting; every change goes through SetDragState, which resets stateTimer.
    /// </summary>
    enum DragState
    {
        Null,
        Drag,
        Cancel,
    }

    /// <summary>
    /// Reuses the grid's existing children by index and instantiates the hidden Prefab only when
    /// the grid has fewer children than there are emotions, so calling this again does not
    /// duplicate entries.
    /// </summary>
    private void RefreshEmotionList()
    {
        int count = 0;
        var content = tEmotion.Find("Scrollview/grid");
        var emotionTransform = tEmotion.Find("Prefab");
        List<DataEmotion> dataEmotions = new List<DataEmotion>(TableEmotion.Instance.GetMap().Values);
        // The order from sortEmtionList sets each emotion's grid slot, because slots come from the
        // loop counter.
        dataEmotions.Sort(sortEmtionList);
        foreach (var data in dataEmotions)
        {
            Transform emotion = null;
            if (content.childCount > count)
            {
                emotion = content.GetChild(count);
            }
            else
            {
                emotion = GameObject.Instantiate(emotionTransform.gameObject).transform;
                emotion.parent = content;
                emotion.transform.localScale = Vector3.one;
            }
            // Six columns spaced 140 apart, starting at (-350, 116); for example count 7 gives
            // column 1, row 1, so (-210, -24).
            emotion.localPosition = new Vector3(-350 + (count % 6) * 140, 116 - (count / 6) * 140, 0);
            emotion.Find("SP_Emotion").GetComponent<UISprite>().spriteName = data.icon;

            Transform Lock = emotion.Find("SP_Lock");
            bool isUnlock = Util.IsEmotionUnlock((int)data.id);
            Lock.gameObject.SetActive(!isUnlock);
            // Locked emotions are tinted almost black under the lock overlay.
            emotion.Find("SP_Emotion").GetComponent<UISprite>().color = isUnlock ? new Color32(255, 255, 255, 255) : new Color32(1, 1, 1, 255);
            Lock.Find("LB_Unlock").GetComponent<UILabel>().text = Util.GetLanguageStr(data.des_id);

            // Stores id + 100 in the object name so the click handler can recover the id: id 5
            // becomes "105", and parsing gives back 5.
            emotion.name = (100 + data.id).ToString();
            emotion.gameObject.SetActive(true);
            var achieveTran = emotion.Find("FR_Icon");
            for (int i = 0; i < achieveTran.childCount; i++)
            {
                // UnlockArr[0] is a 1-based index of which FR_Icon child to show, and UnlockArr[1]
                // is its parameter. The switch compares the 0-based child index with UnlockType
                // values, so those enum values must follow the child order.
                achieveTran.GetChild(i).gameObject.SetActive(i == data.UnlockArr[0] - 1);
                if (i == data.UnlockArr[0] - 1)
                {
                    switch (i)
                    {
                        case (int)UnlockType.Achieve:
                            achieveTran.GetChild(i).Find("LB_AchievementLevel").GetComponent<UILabel>().text = data.UnlockArr[1].ToString();
                            achieveTran.GetChild(i).Find("SP_AchievementIcon").GetComponent<UISprite>().spriteName = TableAchieveExp.Instance.GetData(data.UnlockArr[1]).icon;
                            break;
                        case (int)UnlockType.VIP:
                            achieveTran.GetChild(i).Find("SP_AchievementIcon").GetComponent<UISprite>().spriteName = string.Format("VIP_Small_{0}", data.UnlockArr[1]);
                            break;
                        case (int)UnlockType.Championship:
                            achieveTran.GetChild(i).Find("SP_AchievementIcon").GetComponent<UISprite>().spriteName = TableChampionConfig.Instance.GetData(data.UnlockArr[1]).grade_cup_icon;
                            break;
                        default:
                            break;
                    }
                }

            }

            // Unlock is checked again at click time instead of using isUnlock from this refresh,
            // so an emotion unlocked since then can be sent.
            UIEventListener.Get(emotion.gameObject).onClick = (go) =>
            {
                var id = int.Parse(go.name) - 100;
                if (Util.IsEmotionUnlock(id))
                {
                    ClickedSendTalk(go);
                    //离开就隐藏界面
                    tEmotion.gameObject.SetActive(false);
                }
                else
                {
                    var dataEmo = TableEmotion.Instance.GetData(id);
                    // A locked emotion shows its unlock description as floating text instead of
                    // being sent.
                    FloatWord.text = Util.GetLanguageStr(dataEmo.des_id);
                }
            };
            count++;
        }
        tEmotion.gameObject.SetActive(true);
        // Assigning onClick with = replaces the previous handler, so repeated refreshes do not
        // stack close handlers.
        UIEventListener.Get(tEmotion.Find("SP_Bg/SP_Close").gameObject).onClick = (go) =>
        {
            tEmotion.gameObject.SetActive(false);
        };
    }

    /// <summary>
    /// Divides the screen position by ratio to reach mask space. A new state (1 = weapon or
    /// attacker, 2 = left root, 3 = right root) restarts the tween from the previous target. When
    /// no target has been set yet (zero vector), it snaps to pos so the spotlight does not slide in
    /// from the origin.
    /// </summary>
    private void SetNightModeTarget(Vector3 pos, int state)
    {
        pos = pos / ratio;
        if (night_mode_lastState != state)
        {
            night_mode_timer = 0;
            night_mode_lastState = state;
            night_mode_lastTargetPos = night_mode_targetPos;
        }
        if (night_mode_lastTargetPos == Vector3.zero)
        {
            night_mode_targetPos = night_mode_lastTargetPos = pos;
        }
        else
        {
            night_mode_targetPos = pos;
        }
    }

    private void UpdateNightMode()
    {
        // The mask works only when this special game type is active for the battle.
        if (!GameConfige._specialTypeList.Contains(SpecialGameType.黑夜))
        {
            return;
        }
        // While a visible weapon exists, the spotlight follows the attacking animal if there is
        // one, otherwise the weapon.
        if (GameManager.Instance.CurrentWeapon != null && GameManager.Instance.CurrentWeapon.layer != LayerMask.NameToLayer(Layers._cannotSee))
        {
            if (AttackManage.Instance.AnimalAttacker != null)
            {
                SetNightModeTarget(CameraManager.Instance.MainCamera.WorldToScreenPoint(AttackManage.Instance.AnimalAttacker.transform.position), 1);
            }
            else
            {
                SetNightModeTarget(CameraManager.Instance.MainCamera.WorldToScreenPoint(GameManager.Instance.CurrentWeapon.transform.position), 1);
            }
        }
        else
        {
            // A negative difference means the left root is closer to the camera, so that side is
            // lit; both targets sit 2 units below their roots.
            var distance = Vector3.Distance(CameraManager.Instance.MainCamera.transform.position, GameManager.Instance._leftRoot.transform.position) - Vector3.Distance(CameraManager.Instance.MainCamera.transform.position, GameManager.Instance._rightRoot.transform.position);
            if (distance < 0)
            {
                var pos = GameManager.Instance._leftRoot.transform.position;
                pos.y -= 2;
                SetNightModeTarget(CameraManager.Instance.MainCamera.WorldToScreenPoint(pos), 2);
            }
            else
            {
                var pos = GameManager.Instance._rightRoot.transform.position;
                pos.y -= 2;
                SetNightModeTarget(CameraManager.Instance.MainCamera.WorldToScreenPoint(pos), 3);
            }
        }

        var minRadius = 500;
        var maxRadius = 200;
        // The radius goes from 500 at the camera's MinSize to 200 at MaxSize. For example, MinSize
        // 5, MaxSize 15 and size 10 give t = 0.5 and a radius of 350. The names are swapped
        // relative to the values.
        var midleRadius = (CameraManager.Instance.MainCamera.orthographicSize - CameraManager.Instance.MinSize) / (CameraManager.Instance.MaxSize - CameraManager.Instance.MinSize) * (maxRadius - minRadius) + minRadius;
        _opAreaMask.gameObject.SetActive(true);
        night_mode_timer += Time.deltaTime;
        // Dividing by 1f makes the ease-in last one second; Mathf.Min holds the spotlight at the
        // target afterwards.
        night_mode_currentPos = Util.LerpEaseInV3(night_mode_lastTargetPos, night_mode_targetPos, Mathf.Min(night_mode_timer / 1f, 1f));
        // The four anchors form a square of side 2 × radius centred on the eased position.
        _opAreaMask.UpdateMaskAnchor(new Vector2(0, night_mode_currentPos.x - midleRadius), new Vector2(0, night_mode_currentPos.x + midleRadius), new Vector2(0, night_mode_currentPos.y - midleRadius), new Vector2(0, night_mode_currentPos.y + midleRadius));
    }

    private void EventGetDragArmInfo(EventParam param)
    {
        var paramEvent = param as EventParamGetDragArmInfo;
        if (paramEvent.isCancel)
        {
            CancelDrag();
        }
        else
        {
            SetDragPos(paramEvent.posid);
        }
    }

    /// <summary>
    /// Drag previews are allowed only in live PVP, not in replays. Position ids above 100 belong to
    /// the left side and react during WaitingForLeftInput; ids below 100 belong to the right side
    /// and react during WaitingForRightInput. Id 100 never qualifies. Against AI, only the human
    /// side's animals qualify; for example, with the AI at left, only ids below 100 pass.
    /// </summary>
    private void SetDragPos(int PosID)
    {
        bool _isEnableDrag = false;
        if (GameConfige._isPVP && !GameConfige.isReplay)
        {
            if (GameConfige._isPlayWithAI)
            {
                _isEnableDrag = ((PosID > 100 && GameManager.Instance.GameState == GameState.WaitingForLeftInput) ||
                (PosID < 100 && GameManager.Instance.GameState == GameState.WaitingForRightInput))
                &&
                ((GameConfige._isPlayWithAIAtLeft && PosID < 100) || (!GameConfige._isPlayWithAIAtLeft && PosID > 100));
            }
            else
            {
                _isEnableDrag = (PosID > 100 && GameManager.Instance.GameState == GameState.WaitingForLeftInput) ||
                (PosID < 100 && GameManager.Instance.GameState == GameState.WaitingForRightInput);
            }

        }
        if (_isEnableDrag)
        {
            // If another arm is already out, the new id is queued and the current arm retracts
            // first; UpdateCanelDrag then starts the queued one.
            if (_curDragAniID != PosID || _dragState == DragState.Cancel)
            {
                if (_curDragAniID != 0)
                {
                    _nextDragAniID = PosID;
                    SetDragState(DragState.Cancel);
                }
                else
                {
                    _curDragAniID = PosID;
                    SetDragState(DragState.Drag);
                }
            }
        }
    }

    /// <summary>
    /// Attacks, or having nothing dragged, skip the retract animation and clear everything at once
    /// through the Null state.
    /// </summary>
    private void CancelDrag(bool isAttack = false)
    {
        if (!isAttack && _curDragAniID != 0)
        {
            SetDragState(DragState.Cancel);
        }
        else
        {
            SetDragState(DragState.Null);
        }
    }

    private void DrageManagerUpdate()
    {
        if (!GameConfige._isPVP) return;

        // Any phase other than waiting for input forces Null, which destroys the preview weapon
        // and clears both ids.
        if (GameManager.Instance.GameState != GameState.WaitingForLeftInput && GameManager.Instance.GameState != GameState.WaitingForRightInput)
        {
            SetDragState(DragState.Null);
        }

        if (_dragState == DragState.Drag)
        {
            UpdateDrag();
        }
        else if (_dragState == DragState.Cancel)
        {
            UpdateCanelDrag();
        }
        else if (_dragState == DragState.Null && _curDragArm != null)
        {
            _curDragArm.Find("arm_long").gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// The full arm length in world units, scaled by the world size factor.
    /// </summary>
    public float MaxMagnitude
    {
        get
        {
            return 7.5f * GameDefines.WorldSizeCoe;
        }
    }

    /// <summary>
    /// During DRAG_TIME the arm scales linearly up to MaxMagnitude, and the weapon is placed the
    /// same distance along the arm's direction. After that, the arm stays at full length and swings
    /// between 10° and 45°, with a two-second cycle; for example, one second after DRAG_TIME the
    /// angle is 45°. Right-side ids (below 100) swing with a negative angle.
    /// </summary>
    private void UpdateDrag()
    {
        stateTimer += Time.deltaTime;
        if (stateTimer < DRAG_TIME)
        {
            float ratio = MaxMagnitude * stateTimer / DRAG_TIME;
            // Dividing by WorldSizeCoe cancels the factor inside MaxMagnitude, so the scale
            // depends only on _armLongCOE and the progress.
            _curDragArm.transform.localScale = new Vector3(ratio * GameDefines._armLongCOE / GameDefines.WorldSizeCoe, 1, 1);
            _curDragWeapon.transform.position = _curDragArm.parent.position + (_curDragArm.GetChild(0).position - _curDragArm.parent.position).normalized * ratio;
        }
        else
        {
            float angle = 35 * Mathf.Abs(Mathf.Sin((stateTimer - DRAG_TIME) * Mathf.PI / 2)) + 10;
            if (_curDragAniID < 100)
            {
                angle = -angle;
            }
            _curDragWeapon.transform.position = _curDragArm.parent.position + (_curDragArm.GetChild(0).position - _curDragArm.parent.position).normalized * MaxMagnitude;
            _curDragArm.rotation = Quaternion.Euler(_curDragArm.rotation.eulerAngles.x, _curDragArm.rotation.eulerAngles.y, angle);
            _curDragArm.transform.localScale = new Vector3(MaxMagnitude * GameDefines._armLongCOE / GameDefines.WorldSizeCoe, 1, 1);
        }

        // Makes the stretched arm visible and hides the face's drawn left hand so the same hand is
        // not shown twice.
        if (!_curDragArm.Find("arm_long").gameObject.activeInHierarchy)
        {
            _curDragArm.Find("arm_long").gameObject.SetActive(true);
            _curDragArm.parent.parent.GetComponent<AnimalATKAndDamage>()._face.ShowLeftHand(false);
        }
    }

    /// <summary>
    /// Mirrors UpdateDrag, shrinking the arm back to zero over DRAG_TIME, then starts the queued
    /// animal or returns to Null.
    /// </summary>
    private void UpdateCanelDrag()
    {
        stateTimer += Time.deltaTime;
        if (stateTimer < DRAG_TIME)
        {
            float ratio = MaxMagnitude * (DRAG_TIME - stateTimer) / DRAG_TIME;
            _curDragArm.transform.localScale = new Vector3(ratio * GameDefines._armLongCOE / GameDefines.WorldSizeCoe, 1, 1);
            _curDragWeapon.transform.position = _curDragArm.parent.position + (_curDragArm.GetChild(0).position - _curDragArm.parent.position).normalized * ratio;
        }
        else
        {
            if (_nextDragAniID != 0)
            {
                _curDragAniID = _nextDragAniID;
                _nextDragAniID = 0;
                SetDragState(DragState.Drag);
            }
            else
            {
                _curDragAniID = 0;
                SetDragState(DragState.Null);
            }
        }
    }

    /// <summary>
    /// Does nothing outside PVP. Every call resets stateTimer, so setting the same state again
    /// restarts its animation.
    /// </summary>
    private void SetDragState(DragState state)
    {
        if (!GameConfige._isPVP) return;
        _dragState = state;
        stateTimer = 0;
        if (state == DragState.Null)
        {
            // Clearing both ids here drops any queued drag.
            _curDragAniID = _nextDragAniID = 0;
            if (_curDragArm != null)
            {
                _curDragArm.Find("arm_long").gameObject.SetActive(false);
                _curDragArm.parent.parent.GetComponent<AnimalATKAndDamage>()._face.ShowLeftHand(true);
            }
            if (_curDragWeapon != null)
            {
                GameObject.Destroy(_curDragWeapon);
            }
        }
        else if (state == DragState.Drag)
        {
            List<GameObject> animalList = GameManager.Instance._leftAnimalList;
            // Position ids below 100 are searched in the right-side list and all others in the
            // left-side list, matching the side rule in SetDragPos.
            if (_curDragAniID < 100)
            {
                animalList = GameManager.Instance._rightAnimalList;
            }
            // Restores the previous animal's arm and hand before switching, so only one preview
            // exists at a time.
            if (_curDragArm != null)
            {
                _curDragArm.Find("arm_long").gameObject.SetActive(false);
                _curDragArm.parent.parent.GetComponent<AnimalATKAndDamage>()._face.ShowLeftHand(true);
            }
            if (_curDragWeapon != null)
            {
                GameObject.Destroy(_curDragWeapon);
            }
            foreach (var a in animalList)
            {
                if (a.GetComponent<ObjIndex>().posID == _curDragAniID)
                {
                    _curDragArm = a.transform.Find("monkeyBody/arm_long");
                    // Starting at zero scale lets UpdateDrag grow the arm from nothing.
                    _curDragArm.transform.localScale = Vector3.zero;
                    _curDragArm.Find("arm_long").gameObject.SetActive(true);

                    _curDragArm.localRotation = Quaternion.Euler(_curDragArm.rotation.eulerAngles.x, _curDragArm.rotation.eulerAngles.y, 0);

                    _curDragWeapon = GameObject.Instantiate(a.GetComponent<AnimalATKAndDamage>().GetAnimalWeapon(), a.transform.Find("monkeyBody").transform.position, Quaternion.identity);
                    _curDragWeapon.GetComponent<Weapon>().InitWeaponData((int)a.GetComponent<ATKAndDamage>()._layer, a.gameObject.layer, a.transform, a.transform, 0, true, false);
                    // A static body keeps physics from moving the preview weapon, so only
                    // UpdateDrag positions it.
                    _curDragWeapon.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Static;
                    _curDragWeapon.layer = LayerMask.NameToLayer(_curDragAniID > 100 ? Layers._left : Layers._right);

                    a.GetComponent<AnimalATKAndDamage>()._face.ShowLeftHand(false);

                    break;
                }
            }
        }
    }
}
