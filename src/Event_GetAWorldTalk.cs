/*
 * Event payload carrying a single goToButton flag to its listeners.
 */
using UnityEngine;

public class Event_GetAWorldTalk : EventParam
{
    public bool goToButton;
}
