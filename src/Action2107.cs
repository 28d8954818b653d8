/*
 * Sends no parameters and reads back the current gift id and a comma-separated gift id string.
 * GetResponseData stores the id, rebuilds PlayerData.GiftIDList from the string and raises
 * EID_RefreshGiftUI.
 */
using System;

public class Action2107 : GameAction
{
	private ActionResult actionResult;

	public Action2107()
		: base(2107)
	{
	}

	protected override void SendParameter(NetWriter writer, ActionParam actionParam)
	{
	}

	protected override void DecodePackage(NetReader reader)
	{
		this.actionResult = new ActionResult();
		this.actionResult["current_gift_id"] = reader.getInt();
		this.actionResult["gift_ids"] = reader.readString();
	}

	public override ActionResult GetResponseData()
	{
		PlayerData.Instance.CurrtenGiftID = this.actionResult.Get<int>("current_gift_id");
		string text = this.actionResult.Get<string>("gift_ids");
		string[] array = text.Split(new char[]
		{
			','
		});
		// The list is cleared before parsing, so "5,6,7" leaves exactly 5, 6 and 7. A string with
		// fewer than three parts throws with the list already empty.
		PlayerData.Instance.GiftIDList.Clear();
		PlayerData.Instance.GiftIDList.Add(int.Parse(array[0]));
		PlayerData.Instance.GiftIDList.Add(int.Parse(array[1]));
		PlayerData.Instance.GiftIDList.Add(int.Parse(array[2]));
		SystemBasis<EventManager>.Instance.SendEvent(EventID.EID_RefreshGiftUI, null, false);
		return this.actionResult;
	}
}
