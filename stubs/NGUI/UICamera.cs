// Stand-in for NGUI: UICamera, the event system. There is no touch input: the Player taps an object
// through Tap(), which sends the messages NGUI sends (OnPress, OnClick) with UICamera's state set.
using UnityEngine;

public class UICamera : MonoBehaviour
{
    /// <summary>A touch (or the mouse) and what it is over.</summary>
    public class MouseOrTouch
    {
        public Vector2 pos;
        public Vector2 lastPos;
        public Vector2 delta;
        public Camera pressedCam;
        public GameObject last;
        public GameObject current;
        public GameObject pressed;
        public float pressTime;
        public float clickTime;
    }

    public delegate void VoidDelegate(GameObject go);

    public static BetterList<UICamera> list = new BetterList<UICamera>();

    /// <summary>Told of every click before the clicked object is (NGUI's generic notification).</summary>
    public static VoidDelegate onClick;

    public static UICamera current;
    public static Camera currentCamera;
    public static MouseOrTouch currentTouch;
    public static int currentTouchID = -100;
    public static Vector2 lastTouchPosition = Vector2.zero;
    public static Vector3 lastWorldPosition = Vector3.zero;
    public static RaycastHit lastHit;
    public static GameObject hoveredObject;
    public static bool isDragging = false;

    static GameObject mSelected;
    static int mTouches;

    public LayerMask eventReceiveMask = -1;

    /// <summary>Layers that receive events besides the camera's own (the newbee guide sets it).</summary>
    public LayerMask eventReceiveMaskOR = 0;

    public Camera cachedCamera { get { return NGUITools.Existing<Camera>(gameObject); } }

    /// <summary>The layers whose objects this camera sends events to.</summary>
    public int eventsMask
    {
        get
        {
            Camera cam = cachedCamera;
            int culling = cam != null ? cam.cullingMask : -1;
            return (culling & eventReceiveMask) | eventReceiveMaskOR;
        }
    }

    public static GameObject selectedObject
    {
        get { return mSelected; }
        set
        {
            if (mSelected == value) return;
            GameObject was = mSelected;
            mSelected = value;
            if (was != null) Notify(was, "OnSelect", false);
            if (value != null) Notify(value, "OnSelect", true);
        }
    }

    /// <summary>The UICamera that sends events to objects on this layer.</summary>
    public static UICamera FindCameraForLayer(int layer)
    {
        int bit = 1 << layer;
        for (int i = 0; i < list.size; ++i)
        {
            UICamera cam = list[i];
            if (cam != null && (cam.eventsMask & bit) != 0) return cam;
        }
        return null;
    }

    /// <summary>Sends a message to every MonoBehaviour on the object, as NGUI does for its events.</summary>
    public static void Notify(GameObject go, string funcName, object obj)
    {
        if (go == null || !go.activeInHierarchy) return;
        go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>A tap on the object: press, release and click, with the event state NGUI sets.</summary>
    public static void Tap(GameObject go)
    {
        if (go == null || !go.activeInHierarchy) return;
        UICamera cam = FindCameraForLayer(go.layer);
        if (cam == null && list.size > 0) cam = list[0];
        current = cam;
        if (cam != null) currentCamera = cam.cachedCamera;
        // As NGUI does: a ray from the camera through the object's place on the screen; the hit on
        // the object's collider (if any) is lastHit.
        Vector3 world = go.transform.position;
        lastHit = new RaycastHit();
        lastWorldPosition = world;
        if (currentCamera != null)
        {
            lastTouchPosition = currentCamera.WorldToScreenPoint(world);
            int mask = cam != null ? cam.eventsMask : -1;
            foreach (RaycastHit h in Physics.RaycastAll(currentCamera.ScreenPointToRay(lastTouchPosition), float.PositiveInfinity, mask))
            {
                if (h.collider == null || h.collider.gameObject != go) continue;
                lastHit = h;
                lastWorldPosition = h.point;
                break;
            }
        }
        // A widget's hit check may let the touch pass through it.
        UIWidget w = NGUITools.Existing<UIWidget>(go);
        if (w != null && w.hitCheck != null && !w.hitCheck(lastWorldPosition)) { current = null; return; }
        currentTouchID = -1;
        currentTouch = new MouseOrTouch();
        currentTouch.pos = lastTouchPosition;
        currentTouch.lastPos = lastTouchPosition;
        currentTouch.current = go;
        currentTouch.last = go;
        currentTouch.pressed = go;
        currentTouch.pressedCam = currentCamera;
        currentTouch.pressTime = RealTime.time;
        mTouches = 1;
        hoveredObject = go;
        Notify(go, "OnPress", true);
        selectedObject = go;
        mTouches = 0;
        Notify(go, "OnPress", false);
        if (onClick != null) onClick(go);
        Notify(go, "OnClick", null);
        currentTouch.clickTime = RealTime.time;
        currentTouch = null;
        currentTouchID = -100;
        current = null;
    }

    protected virtual void Awake()
    {
        if (currentCamera == null) currentCamera = cachedCamera;
    }

    protected virtual void OnEnable()
    {
        if (!list.Contains(this)) list.Add(this);
        list.Sort(compare);
    }

    protected virtual void OnDisable() { list.Remove(this); }

    static int compare(UICamera a, UICamera b)
    {
        float da = a.cachedCamera != null ? a.cachedCamera.depth : 0f;
        float db = b.cachedCamera != null ? b.cachedCamera.depth : 0f;
        return db.CompareTo(da);
    }
}
