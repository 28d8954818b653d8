/*
 * Base behaviour for NGUI panels. Awake caches the root UIPanel and makes child UIAnchors
 * reposition every frame until the open animation time has passed. Start swaps tagged labels and
 * sprites for localized text, prices or sprite names. The static Show and Hide methods send
 * guidance events, toggle the GameObject and call the OnShow and OnHide hooks. Animation timings
 * come from a UIConfig entry that is looked up by ResID on first use and then cached, so
 * subclasses must set _resID in their constructor. Close hands removal to UIFactory.PopGamePanel
 * rather than hiding the panel itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UIBasicPanel : MonoBehaviour
{
    protected EUIResID _resID;
    protected UIPanel _panel;
    protected int _depth;

    protected UIPanelConfig _config;
    /// <summary>
    /// Countdown in seconds, refilled by ResetRemainTimeToClose and lowered by
    /// UpdateRemainTimeToClose.
    /// </summary>
    private float remain_to_close;
    private float remain_to_open;

    public EUIResID ResID { get { return _resID; } }
    public int Depth { get { return _depth; } }
    public float Close_Animation_Time
    {
        get
        {
            // The config is fetched once and kept, so ResID must already be correct on the first
            // access.
            if (_config == null) _config = UIConfig.GetUIConfig(ResID);
            return _config._anim_close_time;
        }
    }

    public float Open_Animation_Time
    {
        get
        {
            if (_config == null) _config = UIConfig.GetUIConfig(ResID);
            return _config._anim_open_time;
        }
    }

    #region mono
    /// <summary>
    /// After the open animation duration, marks each anchor run-once so it stops recalculating its
    /// position every frame.
    /// </summary>
    private IEnumerator yieldInitOver(UIAnchor[] anc)
    {
        yield return new WaitForSeconds(Open_Animation_Time);
        for (int i = 0; i < anc.Length; ++i)
        {
            anc[i].runOnlyOnce = true;
        }
    }

    public virtual void Awake()
    {
        _panel = this.GetComponent<UIPanel>();

        UIAnchor[] anc = this.GetComponentsInChildren<UIAnchor>();
        for (int i = 0; i < anc.Length; ++i)
        {
            // Anchors keep updating while the panel animates open; yieldInitOver turns this off
            // afterwards.
            anc[i].runOnlyOnce = false;
            anc[i].enabled = true;
        }
        StartCoroutine(yieldInitOver(anc));
    }

    public virtual void Start()
    {
        RefreshLanguage();
    }
    public void RefreshLanguage()
    {
        UILabel[] labels = this.GetComponentsInChildren<UILabel>(true);
        int str_id;
        string str;
        for (int i = 0; i < labels.Length; i++)
        {
            // Only labels with this tag whose text parses as an integer are replaced, so text
            // "1024" becomes language string 1024. A replaced label is skipped on a later call
            // unless the new text is itself numeric.
            if (labels[i].CompareTag(Tags.ReplacedLabel) && int.TryParse(labels[i].text, out str_id))
            {
                str = Util.GetLanguageStr(str_id);
                labels[i].text = str;
                // Every language except the two Chinese variants gets ShrinkContent, which scales
                // the text down to fit the label bounds.
                if (GameConfige.languageType != LanguageType.中文简体 && GameConfige.languageType != LanguageType.中文正體)
                {
                    labels[i].overflowMethod = UILabel.Overflow.ShrinkContent;
                }
            }
            // The text is an integer id passed to PurchaseManager.getItemPrice, and the label
            // shows the price string it returns.
            if (labels[i].CompareTag(Tags.ReplacedPrice) && int.TryParse(labels[i].text, out str_id))
            {
                str = SystemBasis<PurchaseManager>.Instance.getItemPrice(str_id);
                labels[i].text = str;
            }
        }

        UISprite[] sprites = this.GetComponentsInChildren<UISprite>(true);
        string spriteName = string.Empty;
        for (int i = 0; i < sprites.Length; i++)
        {
            if (sprites[i].CompareTag(Tags.ReplacedSprite))
            {
                spriteName = sprites[i].spriteName;
                // GetSpriteName rewrites the name in place through ref, and MakePixelPerfect then
                // resizes the sprite to the new sprite's native size.
                TableMutiLanguage.Instance.GetSpriteName(ref spriteName);
                sprites[i].spriteName = spriteName;
                sprites[i].MakePixelPerfect();
            }
        }

    }

    protected bool isFirst = true;
    /// <summary>
    /// Moves the selection highlight to go's child "SP_Selected". The previous highlight's UISprite
    /// is only disabled and its GameObject stays active. The caller keeps the current highlight in
    /// the ref field between calls.
    /// </summary>
    protected void SeletedSprite(GameObject go, ref UISprite _sprite_seleted)
    {
        if (_sprite_seleted == null)
        {
            _sprite_seleted = go.transform.Find("SP_Selected").GetComponent<UISprite>();
            _sprite_seleted.enabled = true;
            _sprite_seleted.gameObject.SetActive(true);
        }
        else
        {
            _sprite_seleted.enabled = false;
            _sprite_seleted = go.transform.Find("SP_Selected").GetComponent<UISprite>();
            _sprite_seleted.enabled = true;
            _sprite_seleted.gameObject.SetActive(true);
        }
    }

    public virtual void Update()
    {
    }

    public virtual void LateUpdate()
    {
    }

    public virtual void OnShow()
    {
    }

    public virtual void OnHide()
    {
    }

    #endregion

    #region animation
    public bool UpdateRemainTimeToClose()
    {
        // Uses RealTime.deltaTime, so the countdown ignores timeScale. With a close time of 0.3 at
        // 60 fps, it returns true after about 18 frames.
        remain_to_close -= RealTime.deltaTime;
        return remain_to_close <= 0;
    }

    public void ResetRemainTimeToClose()
    {
        if (_config == null)
            _config = UIConfig.GetUIConfig(ResID);
        remain_to_close = _config._anim_close_time;
    }

    /// <summary>
    /// depth改变的时候 设置panel的depth 并且调整内部所有panel的depth
    /// </summary>
    /// <param name="depth"></param>
    public void DepthSetup(int depth)
    {
        // The stored depth is one above the requested depth. For example, with depth 10, _depth is
        // 11. If the root panel is at 5, the offset is 6 and a child panel at 7 moves to 13.
        // GetComponentsInChildren also returns the root panel, so every panel keeps its relative
        // order.
        _depth = depth + 1;
        if (null != _panel)
        {
            int offset = Depth - _panel.depth;
            UIPanel[] panels = transform.GetComponentsInChildren<UIPanel>(true);
            for (int i = 0; i < panels.Length; i++)
            {
                int curDepth = panels[i].depth + offset;
                panels[i].depth = curDepth;
            }

            _panel.depth = Depth;
        }
    }

    public static void Show(UIBasicPanel panel_to_show)
    {
        // The guidance event goes out before the panel is activated or OnShow runs.
        SystemBasis<EventManager>.Instance.SendEvent(EventID.EID_NewbeeGuidance_OpenUI, new LoadUIEvent { _ui_id = panel_to_show.ResID });

        panel_to_show.gameObject.SetActive(true);
        panel_to_show.OnShow();
        // Restores full opacity in case an earlier fade left alpha below 1.
        if (panel_to_show.GetComponent<UIPanel>() && panel_to_show.GetComponent<UIPanel>().alpha != 1f)
        {
            panel_to_show.GetComponent<UIPanel>().alpha = 1f;
        }
        // The loading panel fades in from 0 to 1 over 0.3 seconds. ResetToBeginning restarts the
        // tween on every show, and a TweenAlpha is added if the panel has none.
        if (panel_to_show._resID == EUIResID.UIID_Loading)
        {
            TweenAlpha _alpha = panel_to_show.GetComponent<TweenAlpha>();
            if (_alpha == null) _alpha = panel_to_show.gameObject.AddComponent<TweenAlpha>();
            _alpha.from = 0;
            _alpha.to = 1;
            _alpha.duration = 0.3f;
            _alpha.enabled = true;
            _alpha.ResetToBeginning();
        }
    }

    public static void Hide(UIBasicPanel panel_to_hide)
    {
        SystemBasis<EventManager>.Instance.SendEvent(EventID.EID_NewbeeGuidance_CloseUI, new LoadUIEvent { _ui_id = panel_to_hide.ResID });

        // OnHide runs while the GameObject is still active, so overrides can still reach active
        // children.
        panel_to_hide.OnHide();
        panel_to_hide.gameObject.SetActive(false);
    }
    #endregion

    #region close ui
    public void Close()
    {
        SystemBasis<UIFactory>.Instance.PopGamePanel(_resID);
    }

    public void CloseWithSoundEffect(uint effectID)
    {
        SystemBasis<UIFactory>.Instance.PopGamePanel(_resID);
    }

    /// <summary>
    /// The back key on the top panel closes it; panels with overlays close those first.
    /// </summary>
    public virtual void OnEscapeClickedTopPanelCallBack()
    {
        Close();
    }
    #endregion

    #region control panel's event
    /// <summary>
    /// Uploads a log tag for a fixed set of panel ids and then broadcasts EID_UILoaded_Complete.
    /// Overrides need to call base for that event to be sent.
    /// </summary>
    public virtual void OnPanelOpen(UIPanelOpenParamter param)
    {
        // Statistic
        if (ResID == EUIResID.UIID_ShopNew)
        {
            NetManager.Instance.RequestUploadLog("Point07_Moveto_UIRoom");
        }
        else if (ResID == EUIResID.UIID_MyRoomNew)
        {
            NetManager.Instance.RequestUploadLog("Point07_Moveto_UIShop");
        }
        else if (ResID == EUIResID.UIID_Rank)
        {
            NetManager.Instance.RequestUploadLog("Point07_Moveto_UIRank");
        }
        else if (ResID == EUIResID.UIID_Mission)
        {
            NetManager.Instance.RequestUploadLog("Point07_Moveto_UIMission");
        }
        else if (ResID == EUIResID.UIID_Recharge)
        {
            NetManager.Instance.RequestUploadLog("Point07_Moveto_UIRecharge");
        }
        else if (ResID == EUIResID.UIID_Replays)
        {
            NetManager.Instance.RequestUploadLog("Point07_Moveto_UIReplay");
        }
        else if (ResID == EUIResID.UIID_Mail)
        {
            NetManager.Instance.RequestUploadLog("Point07_Moveto_UIMail");
        }
        else if (ResID == EUIResID.UIID_EventFirstPay)
        {
            NetManager.Instance.RequestUploadLog("Point08_Click_FirstPay");
        }
        else if (ResID == EUIResID.UIID_Event)
        {
            NetManager.Instance.RequestUploadLog("Point08_Click_Event");
        }
        else if (ResID == EUIResID.UIID_EventCandy)
        {
            NetManager.Instance.RequestUploadLog("Point08_Click_CandyShop");
        }
        else if (ResID == EUIResID.UIID_EventFirstSign)
        {
            NetManager.Instance.RequestUploadLog("Point08_Click_FirstSign");
        }

        // This event is sent for every panel, whether or not its id matched a log tag above.
        SystemBasis<EventManager>.Instance.SendEvent(EventID.EID_UILoaded_Complete, new UILoadedEvent { _resID = _resID });
    }

    public virtual void OnPanelClose()
    {
    }

    public virtual void OnPanelPrevBack()
    {
    }

    public virtual void OnPanelProceed(UIPanelOpenParamter param)
    {
    }

    public virtual void OnPanelRecede(ref UIPanelOpenParamter param)
    {
    }

    public virtual void CustomOpenAnim()
    {
    }

    public virtual void CustomCloseAnim()
    {
    }
    #endregion

    #region Guidance

    // 此方法用于子类重写，新手引导 需要获取按钮锚点时 动态计算按钮位置
    public virtual GameObject GetTeachButtonObject(int nButtonID)
    {
        // The base class returns null for every button id.
        return null;
    }

    #endregion

    #region view transform

    protected Transform selfRoot;

    protected int MaxPrefabCount;

    protected List<GameObject> SliderItemList;
    #endregion
}
