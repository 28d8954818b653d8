/*
 * Event payload carrying one int time value to its listeners.
 */
using UnityEngine;

public class EventTimeParam : EventParam
{
    public int time;
}
