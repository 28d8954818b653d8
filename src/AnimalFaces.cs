/*
 * Drives the NGUI face overlay for one battle animal. InitAnimal looks up the child sprites and
 * transforms, fills them from a DataAnimalFace record and stores the world target to follow, so it
 * must run before the other methods, which nearly all use those references. Callers then switch
 * the face between the normal, scare and laugh states, and show hurt, frozen, sleep, shield,
 * colour, alpha and scale effects. Each LateUpdate moves the overlay onto the target's screen
 * position, counts down the hurt display, animates the current state, steers the eyes toward a
 * look target and fades the lightning tint. The health fraction, the twinkle and sleep flags and
 * the head sprite prefix are shared state that several of these paths read and rewrite.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

//动物状态
public class AnimalFaces : MonoBehaviour
{
    /// <summary>
    /// Face states set by Normal, Scare and DelayLaugh; LateUpdate uses the current one to choose
    /// the per-frame animation.
    /// </summary>
    private enum animal_face_stage
    {
        normal,         //常规
        scare,          //受惊状态
        laugth,         //开心状态
    }

    //活跃状态
    private animal_face_stage curstate;
    #region 动物活跃状态
    //shop里区分具体id
    public int animal_id;
    #endregion

    #region 表情子物体管理
    //动物表情的父节点，从来摇晃
    private Transform m_head;
    //身体节点
    private Transform m_body;
    //动物挂件节点
    private Transform m_additions;

    //眼睛
    private Transform m_eye_left;
    private Transform m_eye_right;

    /// <summary>
    /// Glasses overlay; RefreshState swaps its sprite between the normal variant and three hurt
    /// variants according to the health band.
    /// </summary>
    private UISprite m_sprite_glass;
    //受伤嘴巴
    private UISprite m_sprite_hurt_mouth;
    //加载受伤绷带
    private UISprite m_sprite_bundage;
    //加载受伤肿包
    private UISprite m_sprite_bump;
    //加载受伤眼泪
    private UISprite m_sprite_tear;
    //加载动物头部
    private UISprite m_sprite_head;
    //动物表情
    private UISprite m_sprite_face;
    //眼睛背景
    private UISprite m_sprite_eyebg;
    //动物身体
    private UISprite m_sprite_body;
    //动物左眼
    private UISprite m_sprite_lefteye;
    //动物右眼
    private UISprite m_sprite_righteye;
    //加载被中枪
    private UISprite m_sprite_hit;
    //加载被中枪眼镜
    private UISprite m_sprite_hit_glass;
    //加载被弹反
    private UISprite m_sprite_defence;
    //加载被弹反
    private UISprite m_sprite_defence_wugui;
    //表示被冻结物
    private UISprite m_sprite_frozon;
    //左手
    public UISprite m_sprite_left_hand;
    //右手
    public UISprite m_sprite_right_hand;

    //生气状态头部icon的尾缀
    const string angry_prefix = "_cry";
    #endregion

    #region 表情控制
    //表情创建更新信息记录
    private DataAnimalFace face_data;
    //移动对象
    private Transform look_target;
    //摆动对象
    private Transform pos_target;
    //手双动对象
    private Transform t_left_hand;
    private Transform t_right_hand;
    //被摆动对象
    private Transform t_target_left_hand;
    /// <summary>
    /// These two are found by name under the target's parent in InitAnimal and may be null;
    /// LateUpdate copies their rotation to the face's hands only when they are present.
    /// </summary>
    private Transform t_target_right_hand;
    //是否处于敌对战斗角色
    bool b_is_enemy = false;

    //受伤显示时间
    float DisplayHurtTimer = 0f;

    //是否需要位香蕉变色
    bool _needToBeBananaColor = false;

    //是否处于昏睡
    bool _isSleep = false;
    /// <summary>
    /// Degrees added to the z angle that the left hand copies from its target each LateUpdate; the
    /// right hand copies its target's rotation unchanged.
    /// </summary>
    public float rotatedelta = 0f;

    private Camera _uiCamera;
    #endregion

    /// <summary>
    /// True only in a BattleScene outside PvP, for stage IDs 501 through 505, when the target's
    /// parent object is in GameManager's right animal list and the id is not 10001. When it is
    /// true, InitAnimal swaps the body art and most state methods return early. It reads
    /// pos_target, so it must not be evaluated before InitAnimal sets it.
    /// </summary>
    private bool IsBella
    {
        get
        {
            return SystemBasis<SceneLoadManager>.Instance.CurrentScene is BattleScene
                && !GameConfige._isPVP
                && GameConfige.stageID >= 501
                && GameConfige.stageID <= 505
                && GameManager.Instance._rightAnimalList.Contains(pos_target.parent.gameObject)
                && animal_id != 10001;
        }
    }

    //切换状态
    public void InitAnimal(int id, int layer, float hpPercent, Transform target,  DataAnimalFace _face_data, float _rotatedelta = 0f)
    {
        // The target is stored first because the arm lookups below and the IsBella check at the
        // end read it. layer offsets sprite depth, and hpPercent sets the starting hurt visuals.
        animal_id = id;
        pos_target = target;
        rotatedelta = _rotatedelta;
        // Transform.Find returns null when no child has that name, and LateUpdate skips a hand
        // whose target is null.
        t_target_left_hand = target.parent.Find("arm_shot");
        t_target_right_hand = target.parent.Find("arm_shot2");

        _uiCamera = NGUITools.FindUICamera();
        m_head = transform.Find(AnimalPathDefines.TRANSFORM_HEAD);
        m_body = transform.Find(AnimalPathDefines.TRANSFORM_BODY);
        m_additions = transform.Find(AnimalPathDefines.TRANSFORM_ADDITIONS);
        m_eye_left = transform.Find(AnimalPathDefines.TRANSFORM_EYE_LEFT);
        m_eye_right = transform.Find(AnimalPathDefines.TRANSFORM_EYE_RIGHT);
        t_left_hand = transform.Find(AnimalPathDefines.TRANSFORM_HAND_LEFT);
        t_right_hand = transform.Find(AnimalPathDefines.TRANSFORM_HAND_RIGHT);
      

        // Each of these paths must exist under this object: Find returns null for a missing child
        // and calling GetComponent on that throws, so a prefab without any one of them fails here.
        m_sprite_head = transform.Find(AnimalPathDefines.SPRITE_HEAD_PATH).GetComponent<UISprite>();
        m_sprite_face = transform.Find(AnimalPathDefines.SPRITE_FACE_PATH).GetComponent<UISprite>();
        m_sprite_eyebg = transform.Find(AnimalPathDefines.SPRITE_BGCOLOR_PATH).GetComponent<UISprite>();
        m_sprite_body = transform.Find(AnimalPathDefines.SPRITE_BODY_PATH).GetComponent<UISprite>();
        m_sprite_hit = transform.Find(AnimalPathDefines.SPRITE_HURT_TOTAL).GetComponent<UISprite>();
        m_sprite_hit_glass = transform.Find(AnimalPathDefines.SPRITE_HURT_TOTAL_GLASS).GetComponent<UISprite>();
        m_sprite_hurt_mouth = transform.Find(AnimalPathDefines.SPRITE_HURT_MOUTH_PATH).GetComponent<UISprite>();
        m_sprite_bundage = transform.Find(AnimalPathDefines.SPRITE_BUNDAGE_PATH).GetComponent<UISprite>();
        m_sprite_tear = transform.Find(AnimalPathDefines.SPRITE_TEAR_PATH).GetComponent<UISprite>();
        m_sprite_glass = transform.Find(AnimalPathDefines.SPRITE_GLASS_PATH).GetComponent<UISprite>();
        m_sprite_bump = transform.Find(AnimalPathDefines.SPRITE_HURT_BUMP).GetComponent<UISprite>();
        m_sprite_lefteye = transform.Find(AnimalPathDefines.SPRITE_EYE_LEFT).GetComponent<UISprite>();
        m_sprite_righteye = transform.Find(AnimalPathDefines.SPRITE_EYE_RIGHT).GetComponent<UISprite>();
        m_sprite_left_hand = transform.Find(AnimalPathDefines.SPRITE_LEFT_HAND_PATH).GetComponent<UISprite>();
        m_sprite_right_hand = transform.Find(AnimalPathDefines.SPRITE_RIGHT_HAND_PATH).GetComponent<UISprite>();
        m_sprite_defence = transform.Find(AnimalPathDefines.SPRITE_REBOUND_PATH).GetComponent<UISprite>();
        m_sprite_defence_wugui = transform.Find(AnimalPathDefines.SPRITE_WUGUI_REBOUND_PATH).GetComponent<UISprite>();
        // The turtle shield sprite variant depends only on whether the id exceeds
        // GameDefines._infiniteID.
        m_sprite_defence_wugui.spriteName = id > GameDefines._infiniteID ? "乌龟护盾_01" : "乌龟护盾";
        // The frozen overlay child is optional; when it is absent m_sprite_frozon stays null, and
        // when present it starts hidden.
        if (transform.Find("frozon"))
        {
            m_sprite_frozon = transform.Find("frozon").GetComponent<UISprite>();
            m_sprite_frozon.enabled = false;
        }

        face_data = _face_data;

        //设置面部整体位置偏移
        transform.Find("offset").localPosition = face_data.center_offset;
        // Normalises the id to the 10000 range by keeping its remainder modulo 10000, so 20015 and
        // 10015 both give 10015. The four listed values get a face scale of 0.9.
        int _animalid = (id % 10000) + 10000;
        if (_animalid == 10015
            || _animalid == 10025
            || _animalid == 10021
            || _animalid == 10024)
        {
            transform.Find("offset").localScale = Vector3.one * 0.9f;
        }
        //更新头部icon
        UpdateIcon(m_sprite_head, face_data.head_normal, true).enabled = true;
        UpdateIcon(m_sprite_face, face_data.face_normal).enabled = false;
        UpdateIcon(m_sprite_body, face_data.body).enabled = true;
        UpdateIcon(m_sprite_hurt_mouth, face_data.addition_hurt_mouth, false, true).enabled = false;
        UpdateIcon(m_sprite_bundage, face_data.addition_hurt_bundage).enabled = false;
        UpdateIcon(m_sprite_tear, face_data.addition_tear).enabled = false;
        UpdateIcon(m_sprite_glass, face_data.addition_glass_normal).enabled = true;
        UpdateIcon(m_sprite_bump, face_data.addition_hurt_bump).enabled = false;
        UpdateIcon(m_sprite_hit, face_data.hurt_total).enabled = false;
        UpdateIcon(m_sprite_hit_glass, face_data.hurt_total_glass).enabled = false;
        UpdateIcon(m_sprite_eyebg, face_data.eye_bg_normal).enabled = true;
        UpdateIcon(m_sprite_left_hand, face_data.left_hand).enabled = true;
        UpdateIcon(m_sprite_right_hand, face_data.right_hand).enabled = true;

        //更新动画数值
        mouthoutTime_Interval = Util.RandomRange(3, 10);
        blinkTime_Interval = Util.RandomRange(3, 10);
        cur_mouthoutTime_Interval = mouthoutTime_Interval;
        cur_blinkTime_Interval = blinkTime_Interval;

        // eye_originPos and hand_originPos need at least two entries, index 0 for the left side
        // and 1 for the right. The eye origins are kept because UpdateEyes moves the eyes back to
        // them.
        left_eye_originPos = face_data.eye_originPos[0];
        right_eye_originPos = face_data.eye_originPos[1];

        t_left_hand.localPosition = face_data.hand_originPos[0];
        t_right_hand.localPosition = face_data.hand_originPos[1];

        m_eye_left.localPosition = left_eye_originPos;
        m_eye_right.localPosition = right_eye_originPos;

        m_sprite_lefteye.spriteName = face_data.eye_icon[0];
        m_sprite_righteye.spriteName = face_data.eye_icon[1];
        // MakePixelPerfect resets each eye to its sprite's native size before eye_scale is
        // applied. A 20 by 16 sprite with scale 1.5 becomes 30 by 24, and the int cast drops any
        // fraction.
        m_sprite_lefteye.MakePixelPerfect();
        m_sprite_righteye.MakePixelPerfect();

        m_sprite_lefteye.width = (int)(face_data.eye_scale[0] * m_sprite_lefteye.width);
        m_sprite_lefteye.height = (int)(face_data.eye_scale[0] * m_sprite_lefteye.height);
        m_sprite_righteye.width = (int)(face_data.eye_scale[1] * m_sprite_righteye.width);
        m_sprite_righteye.height = (int)(face_data.eye_scale[1] * m_sprite_righteye.height);

        curstate = animal_face_stage.normal;

        // The offset is layer times ten, so layer 2 adds 20 to each listed sprite's existing
        // depth.
        SetDepth(layer * 10);
        
        // Must follow the head UpdateIcon call above so that normal_head_prefix is already set.
        InitHeadFrameCount(normal_head_prefix);

        // Also set here because RefreshState returns before storing the value when IsBella is
        // true, and Laugh and Normal read blood_percent.
        blood_percent = hpPercent;
        RefreshState(hpPercent);
        // ensure_active turns the GameObject off and on again after one second.
        StartCoroutine(ensure_active());

        //贝拉知识特殊贴图处理
        if (IsBella)
        {
            // In this case the head and hands are hidden, and the body shows an item sprite from
            // LumiAtlas at 100 by 100.
            m_head.gameObject.SetActive(false);
            t_left_hand.gameObject.SetActive(false);
            t_right_hand.gameObject.SetActive(false);
            m_sprite_body.atlas = GameRoot.Root.GetComponent<AtlasDefine>().LumiAtlas;
            // The sprite name is id - 10001, zero-padded to two digits when id - 10001 is 9 or
            // less. For example id 10005 gives item_04 and id 10012 gives item_11.
            string spt = id - 10001 > 9 ? (id - 10001).ToString() : string.Format("0{0}", id - 10001);
            m_sprite_body.spriteName = string.Format("item_{0}", spt);
            m_sprite_body.width = m_sprite_body.height = 100;

            // The arm_hang renderer under the target's parent gets a new Sprite built from a
            // loaded rope texture, reusing the old sprite's texture rect with a centred pivot;
            // arm_hang must exist.
            Texture2D tr = Resources.Load("Texture/Rope/zrope24_0") as Texture2D;
            SpriteRenderer rt = pos_target.parent.Find("arm_hang").GetComponent<SpriteRenderer>();
            Sprite tempsp = Sprite.Create(tr, rt.sprite.textureRect, new Vector2(0.5f,0.5f));
            rt.sprite = tempsp;
            rt.GetComponent<SpriteRenderer>().sprite = tempsp;
        }
    }

    //确保激活
    private IEnumerator ensure_active()
    {
        // Turning the GameObject off also stops every other coroutine on this behaviour, such as
        // twinkle, DelayLaugh or beHurt, that is still running at that moment.
        yield return new WaitForSeconds(1);
        gameObject.SetActive(false);
        gameObject.SetActive(true);
    }

    //初始化动物眨眼的帧数
    void InitHeadFrameCount(string icon_prefix)
    {
        // Probes prefix0 to prefix4 in the head atlas and sets blink_index_max one below the first
        // missing frame, so frames 0 to 2 give 2 and a missing frame 0 gives -1. If all five exist
        // the loop ends without a break, and blink_index_max keeps its previous value.
        for (int i = 0; i < 5; i++)
        {
            if (m_sprite_head.atlas.GetSprite(icon_prefix + i) == null)
            {
                blink_index_max = i - 1;
                break;
            }
        }
    }

    #region 表情控制

    //动物主面部索引偏移
    //动物表情需要漂浮在不同关卡界面的不同物体前，需要设定图层深度需要在UISprite组件的depth属性上根据等级面板的层次进行偏移
    void SetDepth(int depth)
    {
        // Adds to the prefab's own depths rather than replacing them, so a second call would add
        // again. The hit, hit-glass and frozen sprites are not shifted.
        m_sprite_head.depth += depth;
        m_sprite_face.depth += depth;
        m_sprite_body.depth += depth;
        m_sprite_hurt_mouth.depth += depth;
        m_sprite_bundage.depth += depth;
        m_sprite_tear.depth += depth;
        m_sprite_glass.depth += depth;
        m_sprite_bump.depth += depth;
        m_sprite_eyebg.depth += depth;
        m_sprite_lefteye.depth += depth;
        m_sprite_righteye.depth += depth;
        m_sprite_left_hand.depth += depth;
        m_sprite_right_hand.depth += depth;
        m_sprite_defence.depth += depth;
        m_sprite_defence_wugui.depth += depth;
    }

    //UpdateIcon
    UISprite UpdateIcon(UISprite sp, string[,] info, bool isHead = false, bool isMouth = false)
    {
        // info has a row for each setting and two columns. Row 0 column 0 is the sprite name,
        // optional row 1 is the local x and y, and optional row 2 holds width and height
        // multipliers applied after MakePixelPerfect. For example, rows {"e"}, {"3","-2"} and
        // {"0.5","1"} place the sprite at (3,-2) at half its native width. Missing rows default to
        // position zero and scale one.
        Vector2 pos = Vector2.zero;
        Vector2 size = Vector2.one;
        string iconName = string.Empty;
        if (info.GetLength(0) >= 2)
        {
            pos = new Vector2(Util.ParseFloat(info[1, 0]), Util.ParseFloat(info[1, 1]));
        }
        if (info.GetLength(0) >= 3)
        {
            size = new Vector2(Util.ParseFloat(info[2, 0]), Util.ParseFloat(info[2, 1]));
        }
        iconName = info[0, 0];
        // For the head and the mouth, the bare name is stored as the animation prefix and frame 0
        // is shown, so head "h" displays "h0" and later animation appends other indices.
        if (isHead)
        {
            normal_head_prefix = iconName;
            iconName += 0;
        }
        if (isMouth)
        {
            mouth_out_prefix = iconName;
            iconName += 0;
        }
        sp.transform.localPosition = pos;
        sp.spriteName = iconName;
        sp.MakePixelPerfect();
        sp.width = (int)(sp.width * size.x);
        sp.height = (int)(sp.height * size.y);
        return sp;
    }

    //动物是否敌对
    public void IsEnemy(bool bIsEnemy)
    {
        // A red eye background marks an enemy and white marks the rest. Enemy mode hides the
        // pupils, but false does not show them again. Normal and Angry call this again to reapply
        // the colour after they swap the eye background sprite.
        m_sprite_eyebg.color = bIsEnemy ? Color.red : Color.white;
        b_is_enemy = bIsEnemy;

        if (bIsEnemy)
        {
            m_sprite_lefteye.enabled = false;
            m_sprite_righteye.enabled = false;
        }
    }

    //动物身体变成黑色的过程
    public void TurnDark(bool isDark)
    {
        // Does nothing while a twinkle runs. The light colour is white at the alpha from SetAlpha,
        // or the banana tint if TurnToColor last set it; sleeping forces dark grey either way. The
        // colour also goes to every SpriteRenderer under the target's parent, inactive ones
        // included, but not to the eyes or the eye background.
        if (isTwinkle) return;

        Color blackColor = isDark ? new Color(0.3f, 0.3f, 0.3f) : (Color)new Color32(255, 255, 255, (byte)(255 * _needToBeAlpha));
        if (!isDark && _needToBeBananaColor)
        {
            blackColor = new Color(Util.BananaAttackColor.r, Util.BananaAttackColor.g, Util.BananaAttackColor.b, _needToBeAlpha);
        }
        if (_isSleep)
        {
            blackColor = new Color(0.3f, 0.3f, 0.3f);
        }
        m_sprite_head.color = blackColor;
        m_sprite_face.color = blackColor;
        m_sprite_body.color = blackColor;
        m_sprite_hurt_mouth.color = blackColor;
        m_sprite_bundage.color = blackColor;
        m_sprite_tear.color = blackColor;
        m_sprite_glass.color = blackColor;
        m_sprite_bump.color = blackColor;
        
        m_sprite_left_hand.color = blackColor;
        m_sprite_right_hand.color = blackColor;

        foreach (SpriteRenderer sprender in pos_target.parent.transform.GetComponentsInChildren<SpriteRenderer>(true))
        {
            sprender.color = blackColor;
        }
    }

    //处于闪电的情况下
    bool isLightninged = false;
    /// <summary>
    /// Seconds left of the lightning tint; SetUnderLightning sets it and LateUpdate counts it down.
    /// </summary>
    float lightningValue = 0f;
    public void SetUnderLightning()
    {
        // Turns the face black at once. LateUpdate holds the black for about 1.4 seconds and then
        // blends back to white over the last 0.1 seconds.
        lightningValue = 1.5f;
        TurnLightningColor(Util.ColorBlack);
    }

    //获取动物身体的透明度
    public float GetCurrentAlpha()
    {
        // Reads the alpha of the arm_hang renderer under the target's parent, not of a face
        // sprite, so it reflects the last SetAlpha or TurnDark call that recoloured those
        // renderers.
        return pos_target.parent.transform.Find("arm_hang").GetComponent<SpriteRenderer>().color.a;
    }

    public Color GetCurrentColor()
    {
        return m_sprite_head.color;
    }

    /// <summary>
    /// Last alpha passed to SetAlpha. TurnDark reuses it for its light colour, and DisableOnHit
    /// reapplies it after a hurt display.
    /// </summary>
    float _needToBeAlpha = 1f;
    public void SetAlpha(float alpha)
    {
        // Sets the alpha of every face sprite, then replaces the colour of each SpriteRenderer
        // under the target's parent with white at that alpha. Any dark or tinted colour there is
        // lost; alpha 0.4 gives byte 102.
        _needToBeAlpha = alpha;
        m_sprite_glass.alpha = _needToBeAlpha;
        m_sprite_hurt_mouth.alpha = _needToBeAlpha;
        m_sprite_bundage.alpha = _needToBeAlpha;
        m_sprite_bump.alpha = _needToBeAlpha;
        m_sprite_tear.alpha = _needToBeAlpha;

        m_sprite_head.alpha = _needToBeAlpha;
        m_sprite_face.alpha = _needToBeAlpha;
        m_sprite_eyebg.alpha = _needToBeAlpha;
        m_sprite_body.alpha = _needToBeAlpha;
        m_sprite_lefteye.alpha = _needToBeAlpha;
        m_sprite_righteye.alpha = _needToBeAlpha;
        m_sprite_hit.alpha = _needToBeAlpha;
        m_sprite_hit_glass.alpha = _needToBeAlpha;
        m_sprite_defence.alpha = _needToBeAlpha;
        m_sprite_defence_wugui.alpha = _needToBeAlpha;
        m_sprite_frozon.alpha = _needToBeAlpha;
        m_sprite_left_hand.alpha = _needToBeAlpha;
        m_sprite_right_hand.alpha = _needToBeAlpha;
        
        foreach (SpriteRenderer sprender in pos_target.parent.transform.GetComponentsInChildren<SpriteRenderer>(true))
        {
            sprender.color = new Color32(255, 255, 255, (byte)(255 * alpha));
        }
    }

    //动物冰冻开关
    public void SetFrozen(bool isFrozen)
    {
        // Ignored when IsBella is true. Freezing sets DisplayHurtTimer to int.MaxValue, so the
        // LateUpdate countdown effectively never ends and the hit sprites stay up with the head,
        // body and hands hidden. Unfreezing sets 0.01, so LateUpdate ends the display through
        // DisableOnHit almost at once instead of parts being restored here.
        if (IsBella) return;
        m_sprite_frozon.enabled = isFrozen;
        if (isFrozen)
        {
            DisplayHurtTimer = int.MaxValue;
            m_sprite_hit.enabled = true;
            m_sprite_hit_glass.enabled = true;
            m_sprite_left_hand.enabled = false;
            m_sprite_right_hand.enabled = false;
            m_body.gameObject.SetActive(false);
            m_head.gameObject.SetActive(false);
        }
        else
        {
            DisplayHurtTimer = 0.01f;
        }
    }

    //动物是否进入昏睡状态（这种状态下，动物不显示受伤表情）
    public void SetSleep(bool isSleep)
    {
        // TurnDark reads the new flag, so sleeping turns the face grey and waking restores the
        // light colour; waking also resets the face through Normal. While asleep, UpdateNormal
        // shows head frame 2 and most reactions return early.
        _isSleep = isSleep;
        TurnDark(_isSleep);
        if (!isSleep) Normal();
    }

    //动物弹反开关
    public void SetDefence(bool isDefence, bool isWugui)
    {
        // Turning off clears only the sprite chosen by isWugui. Turning on shows that sprite and
        // hides the other, so this method never leaves both shields enabled.
        if (!isDefence)
        {
            if (!isWugui)
            {
                m_sprite_defence.enabled = isDefence;
            }
            else
            {
                m_sprite_defence_wugui.enabled = isDefence;
            }
        }
        else
        {
            if (isWugui)
            {
                m_sprite_defence.enabled = false;
                m_sprite_defence_wugui.enabled = true;
            }
            else
            {
                m_sprite_defence.enabled = true;
                m_sprite_defence_wugui.enabled = false;
            }
        }
    }

    //动物开怀过程
    private IEnumerator DelayLaugh(int LaughAudioID)
    {
        // Waits a random fraction of a second before laughing; if RandomRange returns 13, the
        // delay is 0.65 seconds. The bounce then starts at offset 0 moving down, and UpdateLaugth
        // counts restlaugthTime down from two seconds before calling Normal.
        yield return new WaitForSeconds(Util.RandomRange(20) / 20.0f);
        restlaugthTime = laugthTime;
        increase_laugth = false;
        curFaceY = 0;
        curstate = animal_face_stage.laugth;
        UpdateIcon(m_sprite_face, face_data.face_laugth);
        UpdateIcon(m_sprite_head, face_data.head_laugth);
        UpdateIcon(m_sprite_eyebg, face_data.eye_bg_laugth);
        m_sprite_hurt_mouth.enabled = false;
        m_sprite_eyebg.color = Color.white;
        this.m_sprite_lefteye.enabled = true;
        this.m_sprite_righteye.enabled = true;

        SystemBasis<AudioManager>.Instance.play((AudioFile)LaughAudioID, Vector3.zero, 1f, false);
    }

    //动物开怀
    public void Laugh(int LaughAudioID)
    {
        // Refuses while frozen, at zero health, asleep or when IsBella is true. These checks run
        // when Laugh is called, not when the delayed laugh starts.
        if (this.m_sprite_frozon.enabled || blood_percent <= 0f || _isSleep || IsBella) return;
        StartCoroutine(DelayLaugh(LaughAudioID));
    }
    
    //改变动物的大小
    public void ChangeScale(Vector3 scale)
    {
        // The frozen and shield sprites sit outside offset, so they are scaled separately. This
        // also replaces any 0.9 scale set by InitAnimal.
        transform.Find("offset").localScale = scale;
        m_sprite_frozon.transform.localScale = scale;
        m_sprite_defence.transform.localScale = scale;
        m_sprite_defence_wugui.transform.localScale = scale;
    }

    //动物颜色变幻的过程
    public void TurnToColor(Color color)
    {
        // Skipped during a twinkle and when the head is fully transparent. Records whether the
        // colour is the banana colour: TurnDark returns to that colour, and Hurt and beHurt skip
        // their flash. Unlike TurnDark, it leaves the eyes, the eye background and the target's
        // SpriteRenderers unchanged.
        if (isTwinkle) return;
        if (m_sprite_head.alpha == 0) return;
        if (color == Util.BananaAttackColor)
        {
            _needToBeBananaColor = true;
        }
        else
        {
            _needToBeBananaColor = false;
        }
        m_sprite_hit.color = color;
        m_sprite_head.color = color;
        m_sprite_face.color = color;
        m_sprite_body.color = color;
        m_sprite_hurt_mouth.color = color;
        m_sprite_bundage.color = color;
        m_sprite_tear.color = color;
        m_sprite_glass.color = color;
        m_sprite_bump.color = color;
        
        m_sprite_left_hand.color = color;
        m_sprite_right_hand.color = color;
    }

    //动物颜色变幻的过程
    void TurnLightningColor(Color color)
    {
        // Colours the same sprites as TurnToColor but leaves the banana flag untouched, so
        // blending the lightning tint does not clear the banana state.
        if (isTwinkle) return;
        if (m_sprite_head.alpha == 0) return;
        m_sprite_hit.color = color;
        m_sprite_head.color = color;
        m_sprite_face.color = color;
        m_sprite_body.color = color;
        m_sprite_hurt_mouth.color = color;
        m_sprite_bundage.color = color;
        m_sprite_tear.color = color;
        m_sprite_glass.color = color;
        m_sprite_bump.color = color;
        m_sprite_left_hand.color = color;
        m_sprite_right_hand.color = color;
    }


    //动物受到眩晕闪烁
    bool isTwinkle = false;
    /// <summary>
    /// Each call starts its own coroutine. The first one to finish clears isTwinkle and turns the
    /// face white, even if a longer one is still waiting.
    /// </summary>
    public void SetTwinkle(float durationTime)
    {
        StartCoroutine(twinkle(durationTime));
    }

    private IEnumerator twinkle(float time)
    {
        // The twinkle colour is applied before isTwinkle is set, and the flag is cleared before
        // the white reset, because TurnToColor returns early while the flag is set. In between,
        // other colour calls are ignored.
        TurnToColor(Util.ColorTwinkle);
        isTwinkle = true;
        yield return new WaitForSeconds(time);
        isTwinkle = false;
        TurnToColor(Color.white);
    }

    //动物进入走神状态
    public void Normal()
    {
        // Restores the normal face, head and eye background; this also resets normal_head_prefix
        // to frame 0 and returns the pupils from Scare's 0.75 size to full size. Below 25% health
        // the hurt mouth stays visible. The mouth timer restarts a full period. If the data allows
        // anger and any health is lost, Angry then replaces the head prefix again.
        curstate = animal_face_stage.normal;
        UpdateIcon(m_sprite_face, face_data.face_normal);
        UpdateIcon(m_sprite_head, face_data.head_normal, true);
        UpdateIcon(m_sprite_eyebg, face_data.eye_bg_normal);
        if (blood_percent < 0.25f)
        {
            m_sprite_hurt_mouth.enabled = true;
        }

        m_sprite_lefteye.transform.localScale = Vector3.one;
        m_sprite_righteye.transform.localScale = Vector3.one;
        cur_mouthoutTime_Interval = mouthoutTime_Interval;
        cur_mouthout_Interval = 0f;

        IsEnemy(b_is_enemy);

        if (face_data.can_be_angry)
        {
            if (blood_percent < 1) Angry();
        }
    }

    //动物被激怒后的状态
    public void Angry()
    {
        if (_isSleep) return;

        // Appends angry_prefix to the normal head, eye background and eye sprite names, so head
        // "h" shows "h" + angry_prefix + "0". The eyes are resized to native size, and the blink
        // frame count is probed again for the new prefix.
        string icon_prefix = face_data.head_normal[0, 0];
        string bg_prefix = face_data.eye_bg_normal[0, 0];
        normal_head_prefix = icon_prefix + angry_prefix;
        m_sprite_lefteye.spriteName = face_data.eye_icon[0] + angry_prefix;
        m_sprite_righteye.spriteName = face_data.eye_icon[1] + angry_prefix;
        m_sprite_head.spriteName = normal_head_prefix + 0;
        m_sprite_eyebg.spriteName = bg_prefix + angry_prefix;
        m_sprite_lefteye.MakePixelPerfect();
        m_sprite_righteye.MakePixelPerfect();

        InitHeadFrameCount(normal_head_prefix);
        IsEnemy(b_is_enemy);
    }

    //动物击中关掉敌人显示效果
    void DisableOnHit()
    {
        // Ends the hurt display by hiding the hit sprites and showing the hands, body and head
        // (the head stays hidden when IsBella is true). It then reapplies the stored alpha because
        // Hurt forced SetAlpha(1).
        m_sprite_hit.enabled = false;
        m_sprite_hit_glass.enabled = false;
        m_sprite_left_hand.enabled = true;
        m_sprite_right_hand.enabled = true;
        m_body.gameObject.SetActive(true);
        m_head.gameObject.SetActive(!IsBella);
        SetAlpha(_needToBeAlpha);
    }

    //猪吃钱
    public void PigEat(bool isHero,bool isLeft)
    {
        // Starts 32 coroutines. Coroutine i waits 2i frames and shows eating frame i mod 4, so
        // frames 0 to 3 cycle every two frames for about 64 frames; the hero variant uses names
        // starting with 01_.
        for (int i = 0; i < 32; i++)
        {
            StartCoroutine(delayChangePigFace(isHero ? string.Format("01_pig_eat{0}", i % 4) : string.Format("pig_eat{0}", i % 4), i * 2, isHero, isLeft));
        }
    }

    private IEnumerator delayChangePigFace(string icon, float delay,bool isHero,bool isLeft)
    {
        // delay counts frames, not seconds, because each yield return 0 waits a single frame.
        for (int i = 0; i < delay; i++)
        {
            yield return 0;
        }
        m_sprite_head.GetComponent<UISprite>().spriteName = icon;
        // The delay is always even here, so this sound plays at delays 0, 30 and 60.
        if (delay % 15 == 0)
        {
            SystemBasis<AudioManager>.Instance.play(AudioFile.Area_4_BGM, Vector3.zero, 1f, false);
        }
        // Only the last coroutine, delay 62, waits two more frames, restores the normal pig head
        // and creates a particle effect at the target whose id depends on isLeft.
        if (delay == (32 - 1) * 2)
        {
            yield return 0;
            yield return 0;
            m_sprite_head.GetComponent<UISprite>().spriteName = isHero ? "01_pig_normal0": "pig_normal0";

            SystemBasis<AudioManager>.Instance.play(AudioFile.Area_5_BGM, Vector3.zero, 1f, false);
            if (isLeft)
            {
                SystemBasis<ParticleManager>.Instance.CreateParticleEffect(pos_target, 181, true, false, true);
            }
            else
            {
                SystemBasis<ParticleManager>.Instance.CreateParticleEffect(pos_target, 188, true, false, true);
            }
        }
    }

    //动物受伤
    public void Hurt(float hp_percent, float displayTime)
    {
        // A sleeping animal ignores hits that leave health above zero, and IsBella ignores every
        // hit.
        if (_isSleep && hp_percent > 0f) return;
        if (IsBella) return;

        //猪的受伤有点特殊（如果未受伤就不开启眼泪）
        if (animal_id % 10000 + 10000 == 10025)
        {
            // For normalised id 10025, a non-lethal hit on an awake, unfrozen animal only resets
            // pig_index and returns, skipping the hurt display and RefreshState. Lethal, frozen or
            // sleeping cases continue on the normal path.
            if (hp_percent <= 0f || m_sprite_frozon.enabled || _isSleep)
            {
            }
            else
            {
                pig_index = 0;
                return;
            }   
        }

        // The hit display appears only when health falls below the stored value; healing or an
        // equal value only refreshes the health visuals. LateUpdate times the display with
        // DisplayHurtTimer, and alpha is forced to 1 while it shows.
        if (hp_percent < blood_percent)
        {
            m_sprite_hit.enabled = true;
            m_sprite_hit_glass.enabled = true;
            m_sprite_left_hand.enabled = false;
            m_sprite_right_hand.enabled = false;
            m_body.gameObject.SetActive(false);
            m_head.gameObject.SetActive(false);
            DisplayHurtTimer = displayTime;
            SetAlpha(1.0f);

            // The light flash is skipped under the banana tint and on a lethal hit.
            if (!_needToBeBananaColor && hp_percent > 0f) StartCoroutine(beHurt());
        }
        RefreshState(hp_percent);
    }

    //动物受伤过程
    private IEnumerator beHurt()
    {
        // Flashes the light colour for blink_Interval, 0.1 seconds, then goes back to white. Each
        // step checks the banana flag again, so a banana tint set in between is kept.
        if (!_needToBeBananaColor) TurnToColor(Util.ColorLight);
        yield return new WaitForSeconds(blink_Interval);
        if (!_needToBeBananaColor) TurnToColor(Color.white);
    }

    //动物惊吓
    public void Scare()
    {
        // Switches to the hurt art, shrinks the pupils to 0.75 and gives UpdateHurt two seconds
        // before it calls Normal.
        if (_isSleep || IsBella) return;

        curstate = animal_face_stage.scare;
        UpdateIcon(m_sprite_face, face_data.face_hurt);
        UpdateIcon(m_sprite_head, face_data.head_hurt);
        UpdateIcon(m_sprite_eyebg, face_data.eye_bg_scared);
        m_sprite_lefteye.transform.localScale = Vector3.one * 0.75f;
        m_sprite_righteye.transform.localScale = Vector3.one * 0.75f;
        m_sprite_hurt_mouth.enabled = false;
        curHurtTime = hurtTime;
    }

    //动物注视某一个方向
    public void LookAt(Transform target)
    {
        // UpdateEyes follows the target for eyes_lookat_time, three seconds, unless the target
        // becomes unseeable or the animal sleeps.
        look_target = target;
        cur_lookat_time = eyes_lookat_time;
    }

    //动物健康状态附加动画
    float blood_percent = 1f;
    public void RefreshState(float blood)
    {
        // Ignored when IsBella is true. Four health bands choose the extras. Below 0.25 everything
        // shows, including the bandage; 0.25 to 0.5 drops the bandage; 0.5 to 0.75 keeps only the
        // tear and hurt mouth; 0.75 and above hides the face, bandage, bump and tear. For example,
        // 0.3 shows the face, bump, tear, hurt mouth frame 1 and the second hurt glasses. In the
        // two lowest bands, four specific data ids also hide the head sprite.
        if (IsBella) return;
        blood_percent = blood;
        if (blood < 0.25)
        {
            m_sprite_bundage.enabled = true;
            m_sprite_face.enabled = true;
            m_sprite_bump.enabled = true;
            m_sprite_tear.enabled = true;
            m_sprite_hurt_mouth.enabled = true;
            m_sprite_hurt_mouth.spriteName = mouth_out_prefix + 1;
            UpdateIcon(m_sprite_glass, face_data.addition_glass_hurt_3).enabled = true;

            if (face_data.id == 10101 || face_data.id == 10102 || face_data.id == 10103 || face_data.id == 10104)
            {
                m_sprite_head.enabled = false;
            }
        }
        else if (blood >= 0.25 && blood < 0.5)
        {
            m_sprite_face.enabled = true;
            m_sprite_bundage.enabled = false;
            m_sprite_bump.enabled = true;
            m_sprite_tear.enabled = true;
            m_sprite_hurt_mouth.enabled = true;
            m_sprite_hurt_mouth.spriteName = mouth_out_prefix + 1;
            UpdateIcon(m_sprite_glass, face_data.addition_glass_hurt_2).enabled = true;
            
            if (face_data.id == 10101 || face_data.id == 10102 || face_data.id == 10103 || face_data.id == 10104)
            {
                m_sprite_head.enabled = false;
            }
        }
        else if (blood >= 0.5 && blood < 0.75)
        {
            m_sprite_face.enabled = false;
            m_sprite_bundage.enabled = false;
            m_sprite_bump.enabled = false;
            m_sprite_tear.enabled = true;
            m_sprite_hurt_mouth.enabled = true;
            m_sprite_hurt_mouth.spriteName = mouth_out_prefix + 1;
            UpdateIcon(m_sprite_glass, face_data.addition_glass_hurt_1).enabled = true;
        }
        else
        {
            m_sprite_face.enabled = false;
            m_sprite_bundage.enabled = false;
            m_sprite_bump.enabled = false;
            m_sprite_tear.enabled = false;
            UpdateIcon(m_sprite_glass, face_data.addition_glass_normal).enabled = true;
        }

        // Reapplies the hit pose while DisplayHurtTimer is still running, which includes a frozen
        // animal whose timer is set to int.MaxValue.
        if (DisplayHurtTimer > 0)
        {
            m_sprite_hit.enabled = true;
            m_sprite_hit_glass.enabled = true;
            m_sprite_left_hand.enabled = false;
            m_sprite_right_hand.enabled = false;
            m_body.gameObject.SetActive(false);
            m_head.gameObject.SetActive(false);
        }
    }

    //FaceData Icon素材更新的计时器
    float curFaceY = 0f;
    /// <summary>
    /// These timers are in seconds and are counted down with Time.deltaTime. A current value of
    /// zero means the timer is idle until something reloads it.
    /// </summary>
    const float hurtTime = 2f;
    float curHurtTime = 0f;
    float cur_blink_Interval = 0f;
    const float blink_Interval = 0.1f;
    int blink_index = 0;
    float cur_mouthout_Interval = 0f;
    const float mouthout_Interval = 0.3f;
    int mouth_index = 0;
    float cur_lookat_time = 0f;
    const float eyes_lookat_time = 3f;
    /// <summary>
    /// Largest distance, in local units, that UpdateEyes moves a pupil away from its origin before
    /// any extra scaling.
    /// </summary>
    const float max_eye_distance = 6f;
    string normal_head_prefix = string.Empty;
    string mouth_out_prefix = string.Empty;
    Vector2 left_eye_originPos = Vector2.zero;
    Vector2 right_eye_originPos = Vector2.zero;

    //update不受前的时间计时器管理
    void LateUpdate()
    {
        // LateUpdate runs after other scripts' Update, so the overlay uses the target's position
        // for this frame. The hurt display ends through DisableOnHit when its countdown reaches
        // zero.
        if (DisplayHurtTimer > 0)
        {
            DisplayHurtTimer -= Time.deltaTime;
            if (DisplayHurtTimer <= 0)
            {
                DisableOnHit();
            }
        }

        // The overlay follows the target only in battle, with a main camera, and while the top UI
        // panel is not UIID_ChestGet. Scale is MinSize divided by the camera's orthographic size,
        // so 5 over 10 draws at half size, mirrored in x when the target's lossy x scale is not
        // positive.
        if (pos_target != null)
        {
            //找到面部表情的动物，part发生变化，动物的表情就发生变化
            if (SystemBasis<SceneLoadManager>.Instance.CurrentScene is BattleScene 
                && Camera.main != null
                && SystemBasis<UIFactory>.Instance.GetTopPanel().ResID != EUIResID.UIID_ChestGet )
            {
                transform.position = CameraManager.Instance.GetWorldPosToNGUIWorldPos(pos_target.position);
                transform.rotation = pos_target.rotation;
                float size = CameraManager.Instance.MinSize / Camera.main.orthographicSize;
                transform.localScale = pos_target.lossyScale.x > 0 ? Vector3.one * size : new Vector3(-1, 1, 1) * size;
            }
            if (t_target_left_hand != null)
            {
                // The left hand copies its target's Euler angles with rotatedelta added to z.
                t_left_hand.rotation = Quaternion.Euler(new Vector3(t_target_left_hand.rotation.eulerAngles.x, t_target_left_hand.rotation.eulerAngles.y, t_target_left_hand.rotation.eulerAngles.z + rotatedelta));
            }
            if (t_target_right_hand != null)
            {
                t_right_hand.rotation = t_target_right_hand.rotation;
            }
        }

        //FaceData
        switch (curstate)
        {
            // Laugh and scare each go back to normal through Normal when their own timer ends.
            case animal_face_stage.laugth:
                UpdateLaugth();
                break;
            case animal_face_stage.scare:
                UpdateHurt();
                break;
            case animal_face_stage.normal:
                UpdateNormal();
                break;
        }
       

        // The eyes update in every face state.
        UpdateEyes();
        


        //闪电变色逐渐恢复
        if (lightningValue > 0f)
        {
            // lightningValue starts at 1.5. While it is above 0.1, the early return keeps the face
            // black. In the last 0.1 seconds the blend factor is 1 minus value times 10, so 0.05
            // left gives halfway between black and white, and 0 gives white.
            lightningValue -= Time.deltaTime;
            if (lightningValue > blink_Interval) return;
            if (lightningValue <= 0f) lightningValue = 0f;
            TurnLightningColor(Color.Lerp(Util.ColorBlack, Color.white, 1 - lightningValue * 10));
        }
    }

    private bool _isShowPushBack = false;
    public void ShowLeftHand(bool bShow, bool showPushBack = false)
    {
        m_sprite_left_hand.enabled = bShow;

        // Sends the push-back event only at player level 1 when showPushBack is set. The side
        // comes from the AI side in PvP against AI and from _isClient otherwise. After that, a
        // call without showPushBack sends a hide event; the flag is never cleared here, so later
        // calls send it again.
        if (PlayerData.Instance.Level == 1 && showPushBack)
        {
            bool isLeft = (GameConfige._isPVP && GameConfige._isPlayWithAI) ? GameConfige._isPlayWithAIAtLeft : GameConfige._isClient;
            _isShowPushBack = true;
            SystemBasis<EventManager>.Instance.SendEvent(
                    EventID.EID_ShowPushBack,
                    new EventParamShowPushBack()
                    {
                        isShow = showPushBack,
                        isLeft = isLeft,
                        followTarget = transform
                    }
            );
        }
        else
        {
            if (_isShowPushBack && !showPushBack)
            {
                SystemBasis<EventManager>.Instance.SendEvent(EventID.EID_ShowPushBack, new EventParamShowPushBack() { isShow = false });
            }
        }
    }

    //动物开心的状态下的状态效果持续时间
    bool increase_laugth = false;
    /// <summary>
    /// The laugh lasts laugthTime seconds, and the head bounces between -4.5 and 4.5 at 100 units
    /// per second, so one sweep takes 0.09 seconds.
    /// </summary>
    const float laugthTime = 2f;
    float restlaugthTime = 3f;
    float laugthYoffsetMin = -4.5f;
    float laugthYoffsetMax = 4.5f;
    float laugthSpeed = 100f;
    void UpdateLaugth()
    {
        // When time runs out, the head is recentred and Normal changes the state, but the bounce
        // code below still runs once this frame. That leaves a small offset, which UpdateNormal
        // eases back to zero.
        if (_isSleep || IsBella) return;

        if (restlaugthTime > 0f)
        {
            restlaugthTime -= Time.deltaTime;
            if (restlaugthTime <= 0f)
            {
                restlaugthTime = laugthTime;
                increase_laugth = false;
                m_head.localPosition = Vector2.zero;
                Normal();
            }

            //动物开心状态下，关闭状态前，脸部头部下落的动画
            if (!increase_laugth)
            {
                // Moves down first, then reverses direction at each limit after clamping to it.
                if (curFaceY > laugthYoffsetMin) 
                {
                    curFaceY -= Time.deltaTime * laugthSpeed;
                    if (curFaceY <= laugthYoffsetMin)
                    {
                        curFaceY = laugthYoffsetMin;
                        increase_laugth = !increase_laugth;
                    }
                }
            }
            else 
            {
                if (curFaceY < laugthYoffsetMax)
                {
                    curFaceY += Time.deltaTime * laugthSpeed;
                    if (curFaceY >= laugthYoffsetMax)
                    {
                        curFaceY = laugthYoffsetMax;
                        increase_laugth = !increase_laugth;
                    }
                }
            }
            m_head.localPosition = Vector2.up * curFaceY;
        }
    }
    //放置状态
    void UpdateHurt()
    {
        // Keeps the hurt mouth hidden during the scare. Sleep drops the timer to zero so Normal
        // runs this frame, and the timer is reloaded to two seconds for the next scare.
        if (curHurtTime > 0f)
        {
            curHurtTime -= Time.deltaTime;
            if (_isSleep) curHurtTime = 0f;
            if (m_sprite_hurt_mouth.enabled) m_sprite_hurt_mouth.enabled = false;
            if (curHurtTime <= 0f)
            {
                curHurtTime = hurtTime;
                Normal();
            }
        }
    }

    //动物走神状态更新
    void UpdateNormal()
    {
        // While asleep, head frame 2 is shown and its name is stored as normal_head_prefix;
        // SetSleep(false) calls Normal, which restores the real prefix.
        if (!m_head)
        {
            return;
        }

        if (_isSleep)
        {
            string icon_prefix = face_data.head_normal[0, 0];
            normal_head_prefix = icon_prefix + 2;
            m_sprite_head.spriteName = normal_head_prefix;
            return;
        }
        if (m_head != null)
        {
            // Each frame the head position and tilt move a Time.deltaTime fraction of the way back
            // to zero, undoing the laugh bounce and the look tilt.
            if (m_head.localPosition != Vector3.zero)
            {
                m_head.localPosition = Vector3.Lerp(m_head.localPosition, Vector3.zero, Time.deltaTime);
            }
            if (m_head.localEulerAngles != Vector3.zero)
            {
                m_head.localEulerAngles = new Vector3(0f, 0f, Mathf.LerpAngle(m_head.localEulerAngles.z, 0f, Time.deltaTime));
            }
        }

        // Only above 75% health. After each random pause, the mouth waits 0.3 seconds, shows frame
        // 1 for 0.3 seconds, then goes back to frame 0 and hides. mouth_index goes 0 to 1, and 1
        // to 2 wraps to 0, which stops the cycle.
        if (blood_percent > 0.75)
        {
            if (cur_mouthoutTime_Interval > 0f)
            {
                cur_mouthoutTime_Interval -= Time.deltaTime;
                if (cur_mouthoutTime_Interval <= 0f)
                {
                    cur_mouthoutTime_Interval = mouthoutTime_Interval;
                    cur_mouthout_Interval = mouthout_Interval;
                }
            }
            if (cur_mouthout_Interval > 0f)
            {
                cur_mouthout_Interval -= Time.deltaTime;

                if (cur_mouthout_Interval <= 0f)
                {
                    mouth_index++;
                    if (mouth_index == 2)
                    {
                        mouth_index = 0;
                        cur_mouthout_Interval = 0f;
                        m_sprite_hurt_mouth.enabled = false;
                    }
                    else
                    {
                        m_sprite_hurt_mouth.enabled = true;
                        cur_mouthout_Interval = mouthout_Interval;
                    }
                    m_sprite_hurt_mouth.spriteName = mouth_out_prefix + mouth_index;
                }
            }
        }
               
        // After each random pause, blink frames step up from 0 to blink_index_max and back down,
        // one step every 0.1 seconds. With a maximum of 2, the head shows 1, 2, 1 and 0, then
        // holds 0 until the next pause.
        if (cur_blinkTime_Interval > 0f)
        {
            cur_blinkTime_Interval -= Time.deltaTime;
            if (cur_blinkTime_Interval <= 0f)
            {
                cur_blinkTime_Interval = blinkTime_Interval;
                cur_blink_Interval = blink_Interval;
            }
        }
        if (cur_blink_Interval > 0f)
        {
            cur_blink_Interval -= Time.deltaTime;
            if (cur_blink_Interval <= 0f)
            {
                if (increase_blink)
                {
                    blink_index++;
                    if (blink_index >= blink_index_max)
                    {
                        blink_index = blink_index_max;
                        increase_blink = false;
                    }
                    cur_blink_Interval = blink_Interval;
                }
                else
                {
                    blink_index--;
                    if (blink_index < 0)
                    {
                        blink_index = 0;
                        cur_blink_Interval = 0f;
                        increase_blink = true;
                    }
                    else
                    {
                        cur_blink_Interval = blink_Interval;
                    }
                }
                m_sprite_head.spriteName = normal_head_prefix + (blink_index);
            }
        }

    }

    //****************
    //猪的眼泪状态
    //****************
    int pig_index = -1;

    //动物眨眼
    bool increase_blink = true;
    /// <summary>
    /// These defaults are replaced in InitAnimal by the random periods.
    /// </summary>
    float cur_blinkTime_Interval = 3f;
    float blinkTime_Interval = 3f;
    int blink_index_max = 1;

    //动物嘴巴动作
    float cur_mouthoutTime_Interval = 5f;
    float mouthoutTime_Interval = 5f;

    //更新动物的眼睛
    void UpdateEyes()
    {
        // Stops following when time runs out or the target moves to the Layers._cannotSee layer,
        // and the eyes snap back to their origins. Otherwise each pupil is offset toward three
        // times the target's world position minus the eye's world position, clamped to
        // max_eye_distance. The right eye's offset is also scaled by
        // CurveDefines.EYE_MOVE_RANGE_COE.
        if (cur_lookat_time > 0f)//现在的行为时间
        {
            if (look_target != null && !_isSleep)
            {
                cur_lookat_time -= Time.deltaTime;

                Vector3 pos = CameraManager.Instance.GetWorldPosToNGUIWorldPos(look_target.position);

                if (cur_lookat_time <= 0f || look_target.gameObject.layer == LayerMask.NameToLayer(Layers._cannotSee))
                {
                    cur_lookat_time = 0f;
                    look_target = null;
                    m_eye_left.localPosition = left_eye_originPos;
                    m_eye_right.localPosition = right_eye_originPos;
                    return;
                }
                
                //眨睫毛
                Vector2 distleft = look_target.position * 3 - m_eye_left.position;
                m_eye_left.localPosition = left_eye_originPos + Vector2.ClampMagnitude(distleft, max_eye_distance);
                Vector2 distright = look_target.position * 3 - m_eye_right.position;
                m_eye_right.localPosition = right_eye_originPos + Vector2.ClampMagnitude(distright, max_eye_distance) * GameRoot.Root.GetComponent<CurveDefines>().EYE_MOVE_RANGE_COE; ;
                // The tilt is the angle from the facing direction (left for enemies, right
                // otherwise) to the target, clamped to 0 to 30 degrees. It is negated when the
                // target's NGUI position is below the head, and approached by twice Time.deltaTime
                // each frame.
                float angle = Vector2.Angle(look_target.position - m_head.position, b_is_enemy ? Vector2.left : Vector2.right);
                angle = Mathf.Clamp(angle, 0, 30);
                if (pos.y < m_head.position.y)
                {
                    angle = -angle;
                }
                //读荐方向有朝向问题
                angle = Mathf.LerpAngle(m_head.localEulerAngles.z, angle, Time.deltaTime * 2);
                m_head.localEulerAngles = new Vector3(0, 0, angle);

            }
            else 
            {
                //取消注视
                cur_lookat_time = 0f;
                // With no target, or while asleep, the eyes snap back but the tilt only eases. The
                // timer is now zero, so this branch runs once, and UpdateNormal continues the
                // easing.
                m_eye_left.localPosition = left_eye_originPos;
                m_eye_right.localPosition = right_eye_originPos;
                m_head.localEulerAngles = new Vector3(0f, 0f, Mathf.LerpAngle(m_head.localEulerAngles.z, 0f, Time.deltaTime * 2));
                
            }
        }
    }
    #endregion
}
