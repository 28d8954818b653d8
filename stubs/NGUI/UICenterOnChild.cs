// Stand-in for NGUI: UICenterOnChild, moves the scroll view so that a child lies at the centre of
// its panel (at once: there is no spring animation here).
using UnityEngine;

public class UICenterOnChild : MonoBehaviour
{
    public delegate void OnCenterCallback(GameObject centeredObject);

    public OnCenterCallback onCenter;

    GameObject mCenteredObject;
    UIScrollView mScrollView;

    protected virtual void OnEnable() { Recenter(); }

    /// <summary>Centres on the active child nearest to the panel's centre.</summary>
    public void Recenter()
    {
        if (!findScrollView()) return;
        Transform panelT = mScrollView.panel.transform;
        Vector4 clip = mScrollView.panel.finalClipRegion;
        Vector3 centre = new Vector3(clip.x, clip.y, 0f);
        Transform closest = null;
        float best = float.MaxValue;
        for (int i = 0; i < transform.childCount; ++i)
        {
            Transform t = transform.GetChild(i);
            if (!t.gameObject.activeInHierarchy) continue;
            Vector3 d = panelT.InverseTransformPoint(t.position) - centre;
            float sq = d.x * d.x + d.y * d.y;
            if (sq < best) { best = sq; closest = t; }
        }
        if (closest != null) CenterOn(closest);
    }

    /// <summary>Moves the scroll view so the target is at the panel's centre.</summary>
    public void CenterOn(Transform target)
    {
        if (target == null || !findScrollView()) return;
        UIPanel panel = mScrollView.panel;
        Vector4 clip = panel.finalClipRegion;
        Vector3 local = panel.transform.InverseTransformPoint(target.position);
        Vector3 offset = new Vector3(mScrollView.canMoveHorizontally ? local.x - clip.x : 0f, mScrollView.canMoveVertically ? local.y - clip.y : 0f, 0f);
        mScrollView.MoveRelative(new Vector3(-offset.x, -offset.y, 0f));
        mScrollView.currentMomentum = Vector3.zero;
        mCenteredObject = target.gameObject;
        if (onCenter != null) onCenter(mCenteredObject);
    }

    bool findScrollView()
    {
        if (mScrollView == null) mScrollView = NGUITools.FindInParents<UIScrollView>(gameObject);
        return mScrollView != null && mScrollView.panel != null;
    }
}
