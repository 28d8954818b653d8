// Stand-in for Unity Ads (UnityEngine.Advertisements): a plain ad service with no ads behind it. Once initialized it is
// ready, and Show answers its resultCallback with ShowResult.Finished on the next frame.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Failed,
        Skipped,
        Finished
    }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        public static bool isSupported { get { return true; } }
        public static bool isInitialized { get; private set; }

        public static void Initialize(string gameId, bool testMode)
        {
            Debug.Log("Unity Ads initialize " + gameId);
            isInitialized = true;
        }

        public static bool IsReady() { return isInitialized; }

        public static void Show(ShowOptions showOptions = null)
        {
            ShowResult result = isInitialized ? ShowResult.Finished : ShowResult.Failed;
            Engine.Post(() => { if (showOptions != null && showOptions.resultCallback != null) showOptions.resultCallback(result); });
        }
    }
}
