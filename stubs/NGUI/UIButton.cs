// Stand-in for NGUI: UIButton, which runs its onClick delegates when clicked and tints or swaps the
// sprite of its target for the normal, hover, pressed and disabled states.
using System.Collections.Generic;
using UnityEngine;

public class UIButton : MonoBehaviour
{
    public enum State { Normal, Hover, Pressed, Disabled }

    public static UIButton current;

    public GameObject tweenTarget;
    public Color hover = new Color(225f / 255f, 200f / 255f, 150f / 255f, 1f);
    public Color pressed = new Color(183f / 255f, 163f / 255f, 123f / 255f, 1f);
    public Color disabledColor = new Color(0.5f, 0.5f, 0.5f, 1f);
    /// <summary>
    /// This stub never reads duration, so colours change at once; NGUI tweens the target's colour
    /// over this many seconds.
    /// </summary>
    public float duration = 0.2f;
    public string hoverSprite;
    public string pressedSprite;
    public string disabledSprite;
    public List<EventDelegate> onClick = new List<EventDelegate>();

    [SerializeField] string mNormalSprite;
    [System.NonSerialized] State mState = State.Normal;
    [System.NonSerialized] bool mInit;
    Color mDefaultColor = new Color(1f, 1f, 1f, 1f);
    UISprite mSprite;
    UIWidget mWidget;

    public State state { get { return mState; } set { SetState(value, false); } }

    /// <summary>Whether the button reacts: its collider, if it has one, is enabled.</summary>
    public bool isEnabled
    {
        get
        {
            if (!enabled) return false;
            Collider c = NGUITools.Existing<Collider>(gameObject);
            if (c != null) return c.enabled;
            Collider2D c2 = NGUITools.Existing<Collider2D>(gameObject);
            if (c2 != null) return c2.enabled;
            return true;
        }
        set
        {
            if (isEnabled == value) return;
            Collider c = NGUITools.Existing<Collider>(gameObject);
            if (c != null) c.enabled = value;
            Collider2D c2 = NGUITools.Existing<Collider2D>(gameObject);
            if (c2 != null) c2.enabled = value;
            if (c == null && c2 == null) enabled = value;
            SetState(value ? State.Normal : State.Disabled, false);
        }
    }

    void Init()
    {
        mInit = true;
        if (tweenTarget == null) tweenTarget = gameObject;
        mWidget = NGUITools.Existing<UIWidget>(tweenTarget);
        mSprite = NGUITools.Existing<UISprite>(tweenTarget);
        if (mWidget != null) mDefaultColor = mWidget.color;
        if (mSprite != null && string.IsNullOrEmpty(mNormalSprite)) mNormalSprite = mSprite.spriteName;
    }

    protected virtual void Awake() { if (!mInit) Init(); }

    protected virtual void OnEnable()
    {
        if (!mInit) Init();
        SetState(isEnabled ? State.Normal : State.Disabled, true);
    }

    /// <summary>Shows the state: the target takes that state's colour and sprite at once.</summary>
    public void SetState(State state, bool instant)
    {
        if (!mInit) Init();
        if (mState == state && !instant) return;
        mState = state;
        if (mWidget != null)
        {
            switch (state)
            {
                case State.Hover: mWidget.color = hover; break;
                case State.Pressed: mWidget.color = pressed; break;
                case State.Disabled: mWidget.color = disabledColor; break;
                default: mWidget.color = mDefaultColor; break;
            }
        }
        if (mSprite != null)
        {
            string name = mNormalSprite;
            if (state == State.Hover && !string.IsNullOrEmpty(hoverSprite)) name = hoverSprite;
            else if (state == State.Pressed && !string.IsNullOrEmpty(pressedSprite)) name = pressedSprite;
            else if (state == State.Disabled && !string.IsNullOrEmpty(disabledSprite)) name = disabledSprite;
            if (!string.IsNullOrEmpty(name)) mSprite.spriteName = name;
        }
    }

    protected virtual void OnPress(bool isPressed)
    {
        if (!isEnabled) return;
        // On release this stub always goes back to Normal. NGUI goes to Hover when the touch is
        // still over the button. This stub also has no OnHover handler, so events never put it in
        // the Hover state.
        SetState(isPressed ? State.Pressed : State.Normal, false);
    }

    protected virtual void OnClick()
    {
        if (current == null && isEnabled)
        {
            current = this;
            EventDelegate.Execute(onClick);
            current = null;
        }
    }
}
