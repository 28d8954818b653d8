/*
 * Picks which dimension drives an NGUI widget's keepAspectRatio at wake time, based on whether the
 * screen is wider than 16:9.
 */
using UnityEngine;

public class RYScreenFit : MonoBehaviour {

    private UIWidget.AspectRatioSource Aspect;

    private void Awake()
    {
        // A screen wider than 16:9 follows width; all others, including exactly 16:9, follow
        // height. For example, 2436×1125 (about 2.17) uses BasedOnWidth and 1920×1080 uses
        // BasedOnHeight.
        if ((float)Screen.width / Screen.height > 16f / 9f)
            Aspect = UIWidget.AspectRatioSource.BasedOnWidth;
        else
            Aspect = UIWidget.AspectRatioSource.BasedOnHeight;

        if (GetComponent<UIWidget>())
            GetComponent<UIWidget>().keepAspectRatio = Aspect;
        else if (GetComponent<UISprite>())
            GetComponent<UISprite>().keepAspectRatio = Aspect;
        else
            Debug.LogError(gameObject.name + "这里好像不需要这个脚本？");
    }
}
