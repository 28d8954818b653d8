/*
 * Event payload carrying a single isClient flag to its listeners.
 */
using UnityEngine;

public class Event_OpenTalk : EventParam
{
    public bool isClient;
}
