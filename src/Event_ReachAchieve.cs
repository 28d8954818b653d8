/*
 * Event payload carrying one int id to its listeners.
 */
using UnityEngine;

public class Event_ReachAchieve : EventParam
{
    public int id;
}
