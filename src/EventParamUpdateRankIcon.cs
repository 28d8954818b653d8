/*
 * Holds a rank number, its rank type and an icon string as event data.
 */
using UnityEngine;

public class EventParamUpdateRankIcon : EventParam
{
	public int rank;
	public ERankType rankType;
	public string icon;
}
