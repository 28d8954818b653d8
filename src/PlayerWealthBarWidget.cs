/*
 * Embeds the shared PlayerWealthBar prefab under this widget when the object wakes. The bar's
 * visible groups are set from ShowType, and its widget depths are layered on top of the host's.
 * ShowType is read only in Awake, so changing it later has no effect.
 */
using UnityEngine;

[RequireComponent(typeof(UIWidget))]
public class PlayerWealthBarWidget : MonoBehaviour
{
	public PlayerWealthBar.ShowTheway ShowType;
    private PlayerWealthBar wealth_panel = null;
    void Awake()
    {
        // Util.ReturnToZero is given the bar's object and this object, and the bar is kept only if
        // the lookup returned a non-null component.
        PlayerWealthBar  asset = SystemBasis<ResourceManager>.Instance.GetResource<PlayerWealthBar>(PlayerWealthBar.PrefabeName);
        if (null != asset)
        {
            Util.ReturnToZero(asset.gameObject, this.gameObject, true);
			asset.SetShowState(ShowType);
            wealth_panel = asset;

            UIWidget wgt = GetComponent<UIWidget>();
            if (wgt != null)
            {
                UIWidget[] list = wealth_panel.gameObject.GetComponentsInChildren<UIWidget>(true);
                for (int i = 0; i < list.Length; ++i)
                {
                    // Child depths are shifted by the host depth. For example, a child at depth 5
                    // under a host at depth 20 becomes 25.
                    list[i].depth = list[i].depth + wgt.depth;
                }
                UILabel[] labels = wealth_panel.gameObject.GetComponentsInChildren<UILabel>(true);
                for (int i = 0; i < labels.Length; ++i)
                {
                    // Labels are also widgets, so they were shifted in the loop above. This loop
                    // then overwrites every label depth with the fixed value 101.
                    labels[i].depth = 101;
                }
            }
        }
    }
}
