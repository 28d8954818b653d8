/*
 * Event argument carrying one EUIResID value in its _resID field.
 */
using UnityEngine;
public class UILoadedEvent : EventParam
{
    public EUIResID _resID;
}
