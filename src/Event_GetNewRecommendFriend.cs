/*
 * Event payload that carries a RoleInfo list, which starts empty rather than null.
 */
using System.Collections.Generic;

public class Event_GetNewRecommendFriend : EventParam
{
	public List<RoleInfo> list = new List<RoleInfo>();
}
