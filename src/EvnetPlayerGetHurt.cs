/*
 * Event payload carrying a single isLeft flag to its listeners.
 */
using UnityEngine;

public class EvnetPlayerGetHurt : EventParam
{
    public bool isLeft;
}
