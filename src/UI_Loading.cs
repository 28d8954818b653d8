using UnityEngine;

/// <summary>
/// The loading screen that covers a scene change: InitLoading shows it, and it hides itself when the
/// new scene has loaded.
/// </summary>
public class UI_Loading : UIBasicPanel
{
    public UI_Loading()
    {
        _resID = EUIResID.UIID_Loading;
    }

    public void InitLoading()
    {
        SystemBasis<EventManager>.Instance.RegisterEvent(EventID.EID_LoadScene_Complete, OnLoadSceneComplete, true);
        UIBasicPanel.Show(this);
    }

    private void OnLoadSceneComplete(EventParam param)
    {
        UIBasicPanel.Hide(this);
    }
}
