/*
 * Sends a search string to the server and turns the reply into a list of players. DecodePackage
 * reads a count and then that many records of id, sex, icon and name into an array under
 * Children_1. GetResponseData, which needs that array to exist, copies each record into a RoleInfo
 * and sends the list out in an event.
 */
using System.Collections.Generic;

/// <summary>
/// Handler for message 2166: friend search: the players found, handed to the search list.
/// </summary>
public class Action2166 : GameAction
{
	private ActionResult actionResult;

	public Action2166()
		: base(2166)
	{
	}

	protected override void SendParameter(NetWriter writer, ActionParam actionParam)
	{
		writer.writeString("search_str", actionParam.Get<string>("search_str"));
	}

	protected override void DecodePackage(NetReader reader)
	{
		this.actionResult = new ActionResult();
		// The count comes before the records, so a count of zero gives an empty array and an event
		// with an empty list.
		int num = reader.getInt();
		ActionResult[] array = new ActionResult[num];
		for (int i = 0; i < num; i++)
		{
			ActionResult item = new ActionResult();
			reader.recordBegin();
			item["role_id"] = reader.getInt();
			item["role_sex"] = reader.getInt();
			item["role_icon"] = reader.readString();
			item["role_name"] = reader.readString();
			reader.recordEnd();
			array[i] = item;
		}
		this.actionResult["Children_1"] = array;
	}

	public override ActionResult GetResponseData()
	{
		List<RoleInfo> list = new List<RoleInfo>();
		foreach (ActionResult item in this.actionResult.Get<ActionResult[]>("Children_1"))
		{
			list.Add(new RoleInfo
			{
				id = item.Get<int>("role_id"),
				sex = item.Get<int>("role_sex"),
				icon = item.Get<string>("role_icon"),
				name = item.Get<string>("role_name")
			});
		}
		SystemBasis<EventManager>.Instance.SendEvent(EventID.EID_GetSearchFriendList, new Event_GetNewRecommendFriend
		{
			list = list
		}, false);
		return this.actionResult;
	}
}
