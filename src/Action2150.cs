/// <summary>
/// Sends a select id and index, then reads a group gift string and a select id; GetResponseData
/// rebuilds PlayerData.groupGiftList from the string, stores the id and raises
/// EID_RefreshGroupGift.
/// </summary>
public class Action2150 : GameAction
{
	private ActionResult actionResult;

	public Action2150()
		: base(2150)
	{
	}

	protected override void SendParameter(NetWriter writer, ActionParam actionParam)
	{
		writer.writeInt32("select_id", actionParam.Get<int>("select_id"));
		writer.writeInt32("select_index", actionParam.Get<int>("select_index"));
	}

	protected override void DecodePackage(NetReader reader)
	{
		actionResult = new ActionResult();
		actionResult["group_gift_str"] = reader.readString();
		actionResult["select_id"] = reader.getInt();
	}

	public override ActionResult GetResponseData()
	{
		PlayerData.Instance.groupGiftList.Clear();
		// Items are separated by semicolons and each is giftId,endTime; for example, 5,100;7,200;
		// gives 5 with 100, 7 with 200 and a trailing empty item, which is skipped, and only items
		// whose Util.GetDeltaTime is negative are kept.
		string[] array = actionResult.Get<string>("group_gift_str").Split(';');
		foreach (string text in array)
		{
			if (text != string.Empty)
			{
				int giftId = int.Parse(text.Split(',')[0]);
				long endTime = long.Parse(text.Split(',')[1]);
				if (Util.GetDeltaTime(endTime) < 0)
				{
					PlayerData.Instance.UpdateGroupGifrList(giftId, endTime);
				}
			}
		}
		PlayerData.Instance.GroupGiftToSelectID = actionResult.Get<int>("select_id");
		SystemBasis<EventManager>.Instance.SendEvent(EventID.EID_RefreshGroupGift, null, false);
		return actionResult;
	}
}
