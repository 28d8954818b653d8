/*
 * Opens ShareSDK share editors and runs a one-shot callback after a share completes. A callback
 * set by SetShareAfterAction runs either through OnShareBack or through ShareResultHandler on
 * success, and both clear it afterwards; the handler also clears it on failure or cancel. Opening
 * a share panel logs an analytics event first.
 */
using System.Collections;
using cn.sharesdk.unity3d;
using UnityEngine;

public class ShareManager : SystemBasis<ShareManager>
{
    public delegate void OnShareCancel(string platform);

    public delegate void OnShareSuccess(string platform);

    #region PlatForm
    /// <summary>
    /// Pending callback shared by both result paths; each new share start overwrites it.
    /// </summary>
    private System.Action shareAction = null;

    public void SetShareAfterAction(System.Action act)
    {
        shareAction = act;
    }

    public void OnShareBack()
    {
        Debug.Log("ios native share success");
        if (shareAction != null)
        {
            Debug.Log("ios native share success");
            shareAction();
            shareAction = null;
        }
    }

    #endregion

    public void OpenSharePanel()
    {
        RYDataAnalyticsManager.Instance.OnEvent(RYDataAnalyticsManager.Point.UI_Share_Begin.ToString(), null);
    }

    /// <summary>
    /// Shares the picture saved at path; onShared runs once the share comes back as done.
    /// </summary>
    public void OpenSharePanelPic(string path, System.Action onShared)
    {
        SetShareAfterAction(onShared);
        OpenSharePanel();
        NativeShare(path);
    }

    public void NativeShare(string text, Texture2D texture = null)
    {
        Debug.Log("NativeShare");
        ShareContent content = new ShareContent();
        content.SetText(text);
        ShareSDK ss = GameRoot.Root.GetComponent<ShareSDK>();
        ss.shareHandler = ShareResultHandler;
        ss.ShowShareContentEditor(PlatformType.Unknown, content);
    }

    public void Share(PlatformType type)
    {
        // The text is a localized string picked at random from ids 20145 to 20152, since the
        // integer Random.Range excludes its upper bound.
        string text = Util.GetLanguageStr((int)Random.Range(20145, 20153));

        ShareContent content = new ShareContent();
        content.SetTitle("Critter Clash");
        content.SetText(text);
        content.SetUrl("http://en.studio.example/assets");
        content.SetShareType(4);
        
        ShareSDK ss = GameRoot.Root.GetComponent<ShareSDK>();
        ss.shareHandler = ShareResultHandler;
        ss.ShowShareContentEditor(type, content);
    }

    /// <summary>
    /// Logs every outcome, but the pending callback runs only on success; it is cleared in all
    /// cases, so a later result does not run it again.
    /// </summary>
    void ShareResultHandler(int reqID, ResponseState state, PlatformType type, Hashtable result)
    {
        if (state == ResponseState.Success)
        {
            Debug.Log("share result :");
            Debug.Log(MiniJSON.jsonEncode(result));
            FloatWord.text = "share succeed";
            if (shareAction != null)
            {
                shareAction();
            }
        }
        else if (state == ResponseState.Fail)
        {
            Debug.LogError("fail! throwable stack = " + result["stack"] + "; error msg = " + result["msg"]);
        }
        else if (state == ResponseState.Cancel)
        {
            Debug.LogError("cancel !");
        }
        shareAction = null;
    }
}
