/*
 * When this object is clicked, opens the URL found on its own label at the last UI hit point, if
 * there is one.
 */
using UnityEngine;

public class ClickLabelUrl : MonoBehaviour
{
    void OnClick()
    {
        UILabel lbl = GetComponent<UILabel>();

        if (lbl != null)
        {
            string url = lbl.GetUrlAtPosition(UICamera.lastHit.point);

            if (!string.IsNullOrEmpty(url))
                Application.OpenURL(url);
        }
    }
}
