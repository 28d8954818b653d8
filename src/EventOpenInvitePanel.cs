/*
 * Event payload carrying a content string and two ints, time and type.
 */
using UnityEngine;

public class EventOpenInvitePanel : EventParam
{
    public string content;
    public int time;
    public int type;
}
