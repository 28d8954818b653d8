/*
 * Sends a gift id and reads back the current gift id and the last choice time. GetResponseData
 * stores both on PlayerData before raising EID_RefreshGiftUI, so listeners see the new values.
 */
using UnityEngine;

public class Action2099 : GameAction
{
	private ActionResult actionResult;

	public Action2099()
		: base(2099)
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
		// Read as a 64-bit long right after the 32-bit gift id; the order must match the packet.
		this.actionResult["lastChooseGiftTime"] = reader.getLong();
	}

	public override ActionResult GetResponseData()
	{
		PlayerData.Instance.LastChooseGiftTimedate = this.actionResult.Get<long>("lastChooseGiftTime");
		PlayerData.Instance.CurrtenGiftID = this.actionResult.Get<int>("current_gift_id");
		SystemBasis<EventManager>.Instance.SendEvent(EventID.EID_RefreshGiftUI, null, false);
		return this.actionResult;
	}
}
