/*
 * Sends a gift id and reads back the current gift id, a comma-separated gift id string and a
 * receive count. GetResponseData rebuilds PlayerData.GiftIDList from the string, stores the other
 * two values and raises EID_ShopBuySucc.
 */
using System;

public class Action2100 : GameAction
{
	private ActionResult actionResult;

	public Action2100()
		: base(2100)
	{
	}

	protected override void SendParameter(NetWriter writer, ActionParam actionParam)
	{
		writer.writeInt32("id", actionParam.Get<int>("id"));
	}

	protected override void DecodePackage(NetReader reader)
	{
		this.actionResult = new ActionResult();
		this.actionResult["current_gift_id"] = reader.getInt();
		this.actionResult["gift_ids"] = reader.readString();
		this.actionResult["get_gift_times"] = reader.getInt();
	}

	public override ActionResult GetResponseData()
	{
		PlayerData.Instance.CurrtenGiftID = this.actionResult.Get<int>("current_gift_id");
		string text = this.actionResult.Get<string>("gift_ids");
		// Only the first three parts are used, so "4,9,12,20" gives 4, 9 and 12. Fewer than three
		// parts, or a part that isn't a number, throws after the list has already been cleared.
		string[] array = text.Split(new char[]
		{
			','
		});
		PlayerData.Instance.GiftIDList.Clear();
		PlayerData.Instance.GiftIDList.Add(int.Parse(array[0]));
		PlayerData.Instance.GiftIDList.Add(int.Parse(array[1]));
		PlayerData.Instance.GiftIDList.Add(int.Parse(array[2]));
		PlayerData.Instance.PlayerGetGiftTimes = this.actionResult.Get<int>("get_gift_times");
		SystemBasis<EventManager>.Instance.SendEvent(EventID.EID_ShopBuySucc, null, false);
		return this.actionResult;
	}
}
