/*
 * Event payload carrying one int, deletedMail, to its listeners.
 */
using UnityEngine;

public class EventParam_UpdateMail : EventParam
{
    public int deletedMail;
}
