/*
 * Event parameter naming a screen; the newbee guide reads it on open and close.
 */
using UnityEngine;

public class LoadUIEvent : EventParam
{
    public EUIResID _ui_id;
}
