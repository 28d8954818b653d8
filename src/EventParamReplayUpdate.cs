/*
 * Event payload carrying one int, replay_type, to its listeners.
 */
using UnityEngine;

public class EventParamReplayUpdate : EventParam
{
    public int replay_type;
}
