/*
 * Dims or blurs the screen behind one target panel and, when asked, closes that panel on a click.
 * SetTarget records the target and its close flag, places this mask's panel one depth below the
 * target, picks the sprite look and then calls Show, which fades in and enables the click
 * collider; Hide reverses that and clears the target. Awake has to run before SetTarget, since it
 * fetches the panel and sprite that SetTarget uses. A once-per-second tick pushes the mask down to
 * depth -1, and pops a closable target, when the active login panel sits below it or after the
 * static relogined flag is set.
 */
using System;
using UnityEngine;

[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class UI_MaskBackGround : MonoBehaviour
{
    public GameObject _bg;
    [NonSerialized]
    private UIPanel _panel;
    [NonSerialized]
    private UIBasicPanel _target;
    [NonSerialized]
    private bool _close_target;
    public TweenAlpha _alpha;
    private UISprite _sprite;
    public void Show()
    {
        _alpha.PlayForward();
        _bg.GetComponent<BoxCollider>().enabled = true;

        clicked_times = 0;
    }
    /// <summary>
    /// Counts clicks since the last Show, Hide or SetTarget; after more than five, HandleClick
    /// drops the mask to depth 0.
    /// </summary>
    private int clicked_times = 0;
    public void Hide()
    {
        _alpha.PlayReverse();
        _bg.GetComponent<BoxCollider>().enabled = false;
        _target = null;
        _close_target = false;
        clicked_times = 0;
    }
    public void SetTarget(UIBasicPanel target, bool close, bool showBlur = false)
    {
        clicked_times = 0;
        _target = target;
        _close_target = close;
        // Example: a target with Depth 10 gives the mask depth 9 and local z of -9, so it draws
        // just under the target.
        _panel.depth = _target.Depth - 1;
        _panel.transform.localPosition = new Vector3(0,0,-(_target.Depth - 1));

        // The blurred look applies only in MainScene with showBlur; an unlisted focus value keeps
        // whatever sprite name was set before.
        if (SystemBasis<SceneLoadManager>.Instance.CurrentScene is MainScene && showBlur)
        {
            switch ((SystemBasis<SceneLoadManager>.Instance.CurrentScene as MainScene).CurrentFocusOn)
            {
                case MainScene.CurrentMainFocusOn.center:
                    _sprite.spriteName = "center_blured";
                    break;
                case MainScene.CurrentMainFocusOn.left:
                    _sprite.spriteName = "left_blured";
                    break;
                case MainScene.CurrentMainFocusOn.right:
                    _sprite.spriteName = "right_blured";
                    break;
                default:
                    break;
            }
            _alpha.to = 1f;
            _sprite.color = Color.white;
        }
        else
        {
            _sprite.spriteName = "white_44";
            _alpha.to = 0.7f;
            _sprite.color = Util.ColorBlack;
        }
        Show();
    }
    private void Awake()
    {
        var l = UIEventListener.Get(_bg);
        l.onClick = HandleClick;
        _panel = GetComponent<UIPanel>();
        _sprite = _bg.GetComponent<UISprite>();
        // Ticking is registered once here and runs every second for this component's lifetime.
        SystemBasis<EventManager>.Instance.RegisterEvent(EventID.EID_SecondTicking, new EventCallBack(Ticking));

    }
    private void Start()
    {
    }
    private void HandleClick(GameObject go)
    {
        clicked_times++;
        if (clicked_times > 5)
        {
            _panel.depth = 0;
            if (_close_target)
            {
                SystemBasis<UIFactory>.Instance.PopGamePanel(_target.ResID);
            }
        }
		if (_close_target)
			SystemBasis<UIFactory>.Instance.PopGamePanel (_target.ResID);
    }
    private void Ticking(EventParam p)
    {
        var login_panel = SystemBasis<UIFactory>.Instance.GetUiPanel(EUIResID.UIID_Login);
        if (login_panel == null)
            return;
        // Example: mask depth 9 over an active login panel at depth 5 drops the mask to -1.
        if (login_panel.gameObject.activeInHierarchy && _panel.depth > login_panel.Depth)
        {
            _panel.depth = -1;
            if (_close_target)
            {
                SystemBasis<UIFactory>.Instance.PopGamePanel(_target.ResID);
            }
        }

        // The static flag is shared by every mask; the first one that ticks handles it and resets
        // it to false.
        if (UI_MaskBackGround.relogined)
        {
            if (_close_target)
            {
                _panel.depth = -1;
                SystemBasis<UIFactory>.Instance.PopGamePanel(_target.ResID);
            }
            else
                _panel.depth = -1;

            UI_MaskBackGround.relogined = false;
        }

    }
    public static bool relogined = false;
}
