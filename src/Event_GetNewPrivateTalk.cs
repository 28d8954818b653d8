/*
 * Event payload carrying one PrivateTalkInfo reference, which may be null.
 */
using UnityEngine;

public class Event_GetNewPrivateTalk : EventParam
{
    public PrivateTalkInfo info;
}
