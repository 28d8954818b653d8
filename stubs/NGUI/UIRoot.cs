// Stand-in for NGUI: UIRoot, the top of the UI that scales it to a fixed virtual height.
using System.Collections.Generic;
using UnityEngine;

public class UIRoot : MonoBehaviour
{
    public enum Scaling { Flexible, Constrained, ConstrainedOnMobiles }

    public static List<UIRoot> list = new List<UIRoot>();

    public Scaling scalingStyle = Scaling.Flexible;
    public int manualWidth = 1280;
    public int manualHeight = 720;
    public int minimumHeight = 320;
    public int maximumHeight = 1536;
    public bool fitWidth = false;
    public bool fitHeight = true;

    /// <summary>The height of the screen in UI units.</summary>
    public int activeHeight
    {
        get
        {
            if (scalingStyle == Scaling.Flexible)
            {
                int h = Screen.height;
                if (h < minimumHeight) return minimumHeight;
                if (h > maximumHeight) return maximumHeight;
                return h;
            }
            float aspect = Screen.height > 0 ? (float)Screen.width / Screen.height : 1f;
            float initial = (float)manualWidth / manualHeight;
            if (fitWidth && fitHeight) return aspect < initial ? Mathf.RoundToInt(manualWidth / aspect) : manualHeight;
            if (fitWidth) return Mathf.RoundToInt(manualWidth / aspect);
            return manualHeight;
        }
    }

    /// <summary>UI units per screen pixel.</summary>
    public float pixelSizeAdjustment
    {
        get { return Screen.height > 0 ? (float)activeHeight / Screen.height : 1f; }
    }

    protected virtual void Awake() { }
    protected virtual void OnEnable() { list.Add(this); }
    protected virtual void OnDisable() { list.Remove(this); }
    protected virtual void Start() { UpdateScale(); }
    void Update() { UpdateScale(); }

    /// <summary>Scales the root so that activeHeight UI units fill the camera's two units of height.</summary>
    public void UpdateScale()
    {
        float s = 2f / activeHeight;
        Vector3 ls = transform.localScale;
        if (Mathf.Abs(ls.x - s) > 1e-6f || Mathf.Abs(ls.y - s) > 1e-6f || Mathf.Abs(ls.z - s) > 1e-6f) transform.localScale = new Vector3(s, s, s);
    }
}
