/*
 * A panel with two text inputs whose BT_OK button, wired in Awake, runs Centifacate. Centifacate
 * requires both inputs to be non-empty and Util.CentificateRole to accept the cid text before it
 * sends both values through NetManager.Instance.RequestCentificate. A rejected entry only sets a
 * different floating text. Opening the panel logs an analytics event.
 */
using UnityEngine;
using UnityEngine.UI;

[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class UI_CHID : UIBasicPanel
{
    #region Variables

    public UIInput name;
    public UIInput cid;

    #endregion

    #region LifeCycle Methods

    public UI_CHID()
    {
        _resID = EUIResID.UIID_Certificate;
    }

    private void Centifacate(GameObject go)
    {
        bool isCom = true;

        // The && short-circuits, so Util.CentificateRole is never called when either field is
        // empty.
        if(name.value.Length > 0 && cid.value.Length > 0)
        {
            isCom = Util.CentificateRole(cid.value);

        }
        else
        {
            isCom = false;
        }

        if(isCom)
        {
            // The callback ignores r; it sets the floating text, logs the finish event and closes
            // the panel, so the panel stays open until the request answers.
            NetManager.Instance.RequestCentificate(name.value, cid.value, (r) => {

                FloatWord.text = Util.GetLanguageStr(20434);
                SystemBasis<RYDataAnalyticsManager>.Instance.OnEvent(RYDataAnalyticsManager.Point.UI_ShiMing_Finish.ToString(), null);
                Close();
            });
        }
        else
        {
            FloatWord.text = Util.GetLanguageStr(20435);
        }
       
    }

    /// <summary>
   /// important! override parent class method.
   /// This function will be called after Class instantiated and before execute Start().
   /// </summary>
    public override void Awake()
    {
        base.Awake();
        UIEventListener.Get(this.transform.Find("BT_OK").gameObject).onClick = Centifacate;


    }
    public override void Start()
    {
        base.Start();
    }

    public override void OnPanelOpen(UIPanelOpenParamter param)
    {
        base.OnPanelOpen(param);
        SystemBasis<RYDataAnalyticsManager>.Instance.OnEvent(RYDataAnalyticsManager.Point.UI_Bangding_Open.ToString(), null);
        
    }
    public override void OnPanelClose()
    {
        base.OnPanelClose();
    }
    #endregion
}
