/*
 * Event payload carrying one int type to its listeners.
 */
using UnityEngine;

public class Event_RefreshPlayerDataUI : EventParam
{
    public int type;
}
