/*
 * Event payload carrying an isCancel flag and an int posid.
 */
using UnityEngine;

public class EventParamGetDragArmInfo : EventParam
{
    public bool isCancel;
    public int posid;
}
