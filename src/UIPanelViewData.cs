/*
 * Pairs a panel resource ID with an open-parameter object.
 */
using UnityEngine;


public class UIPanelViewData
{
    public EUIResID _resID;
	public UIPanelOpenParamter _param;
	
}
