/*
 * Plays a two-frame preview of temporary screenshots on a UITexture. StartStaticPreview fetches
 * captures sized to the UI camera and puts the first one on the GIF_bg child. It then starts a
 * coroutine that shows frame 0, switches to frame 1 half a second later, holds it for two seconds
 * and restarts itself.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class RYGifPreview : MonoBehaviour {

    private UITexture mTexture;

    private List<ResourceManager.CapturedTexture> texs;

    void Start()
    {
        mTexture = GetComponent<UITexture>();
    }

    public void StartStaticPreview()
    {
        Camera cam = SystemBasis<UIFactory>.Instance._UICamera;

        // Start must have run before this call, because the coroutine writes to mTexture.
        texs = SystemBasis<ResourceManager>.Instance.GetAllScreenShotsTemp(cam.pixelWidth, cam.pixelHeight);

        Transform root = transform.Find("GIF_bg");
        if (root != null)
        {
            ResourceManager.CapturedTexture tex_item = texs[0];
            if (tex_item != null)
            {
                root.GetComponent<UITexture>().mainTexture = tex_item.tex;
            }
        }

        StartCoroutine(replayPreviewTexture());
    }

    IEnumerator replayPreviewTexture()
    {
        ResourceManager.CapturedTexture tex_item = texs[0];
        if (tex_item != null)
        {
            mTexture.mainTexture = tex_item.tex;
        }

        yield return new WaitForSeconds(0.5f);
        tex_item = texs[1];
        if (tex_item != null)
        {
            mTexture.mainTexture = tex_item.tex;
        }

        yield return new WaitForSeconds(2.0f);
        // Each pass starts a fresh copy of itself, so the preview loops until the object is
        // deactivated or destroyed.
        StartCoroutine(replayPreviewTexture());
    }
}
