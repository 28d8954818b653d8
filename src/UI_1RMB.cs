/*
 * Purchase panel whose constructor sets ResID before Awake, so config lookups find the right
 * entry. Awake wires the BT_Buy click to Buy.
 */
using UnityEngine;

public class UI_1RMB : UIBasicPanel
{
    public UI_1RMB()
    {
        _resID = EUIResID.UIID_OneYuanPay;
    }

    #region Event Handle

    private void Buy(GameObject go)
    {
        // Requests purchase of item 30001 and closes the panel immediately without waiting for the
        // outcome.
        SystemBasis<PurchaseManager>.Instance.Purchase(30001);

        Close();
    }

    #endregion Event Handle

    #region UIBasicPanel Callback

    public override void Awake()
    {
        base.Awake();

        UIEventListener.Get(transform.Find("FR_Main/BT_Buy").gameObject).onClick = Buy;
    }

    public override void Start()
    {
        base.Start();
    }

    public override void OnPanelOpen(UIPanelOpenParamter param)
    {
        base.OnPanelOpen(param);
    }

    public override void OnPanelClose()
    {
        base.OnPanelClose();
    }

    #endregion UIBasicPanel Callback
}
