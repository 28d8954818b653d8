/*
 * Panel with no behaviour beyond binding itself to the gift resource id.
 */
using UnityEngine;
using XLua;

public class UI_Gift: UIBasicPanel
{
    public UI_Gift()
    {
        _resID = EUIResID.UIID_Gift;
    }
    
}
