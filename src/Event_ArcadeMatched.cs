/*
 * Event payload that carries an int id and a BattleScene reference.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

class Event_ArcadeMatched:EventParam
{
	public int id;
	public BattleScene bs;
}
