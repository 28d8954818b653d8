/*
 * Event payload carrying a key string when a level-up finishes.
 */
using UnityEngine;

public class EventObjLevelUpFinishedParam : EventParam
{
	public string keyID;
}
