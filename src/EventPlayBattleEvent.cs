/*
 * Event payload carrying two strings, content and iconName, to listeners.
 */
using UnityEngine;

public class EventPlayBattleEvent : EventParam
{
    public string content;
    public string iconName;
}
