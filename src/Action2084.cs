using System.Collections.Generic;

/// <summary>
/// Handler for message 2084: decodes suggested friends and hands them to listeners.
/// </summary>
public class Action2084 : GameAction
{
	private ActionResult actionResult;

	public Action2084()
		: base(2084)
	{
	}

	protected override void SendParameter(NetWriter writer, ActionParam actionParam)
	{
	}

	protected override void DecodePackage(NetReader reader)
	{
		this.actionResult = new ActionResult();
		int num = reader.getInt();
		ActionResult[] array = new ActionResult[num];
		List<RoleInfo> list = new List<RoleInfo>();
		for (int i = 0; i < num; i++)
		{
			ActionResult actionResult = new ActionResult();
			// Each record is id, sex, icon, name in that order; the RoleInfo list mirrors the
			// result array.
			reader.recordBegin();
			int num2 = reader.getInt();
			int num3 = reader.getInt();
			string icon = reader.readString();
			string name = reader.readString();
			actionResult["role_id"] = num2;
			actionResult["role_sex"] = num3;
			actionResult["role_icon"] = icon;
			actionResult["role_name"] = name;
			reader.recordEnd();
			array[i] = actionResult;
			list.Add(new RoleInfo
			{
				icon = icon,
				id = num2,
				name = name,
				sex = num3
			});
		}
		this.actionResult["Children_1"] = array;
		// The event is raised during decoding, before GetResponseData runs, and fires even when
		// the list is empty.
		SystemBasis<EventManager>.Instance.SendEvent(EventID.EID_GetRecommendFriend, new Event_GetNewRecommendFriend
		{
			list = list
		}, false);
	}

	public override ActionResult GetResponseData()
	{
		return this.actionResult;
	}
}
