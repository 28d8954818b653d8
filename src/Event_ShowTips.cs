/*
 * Event payload carrying one label string to its listeners.
 */
using UnityEngine;

public class Event_ShowTips : EventParam
{
    public string label;
}
