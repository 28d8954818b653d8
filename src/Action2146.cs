/*
 * Sends a counts value and decodes a luck chest result: a counted list of item id and count pairs,
 * then a luck integer and a result string. During decoding it raises EID_GetLuckChestRes with the
 * item dictionary and the string, then stores luck in PlayerData.LuckChestCounts; GetResponseData
 * only returns the result.
 */
using System.Collections.Generic;

public class Action2146 : GameAction
{
	private ActionResult actionResult;

	public Action2146()
		: base(2146)
	{
	}

	protected override void SendParameter(NetWriter writer, ActionParam actionParam)
	{
		writer.writeInt32("counts", actionParam.Get<int>("counts"));
	}

	protected override void DecodePackage(NetReader reader)
	{
		Dictionary<int, int> itemCounts = new Dictionary<int, int>();
		actionResult = new ActionResult();
		int count = reader.getInt();
		ActionResult[] children = new ActionResult[count];
		for (int i = 0; i < count; i++)
		{
			ActionResult child = new ActionResult();
			reader.recordBegin();
			int itemId = reader.getInt();
			int itemCount = reader.getInt();
			child["item_id"] = itemId;
			child["item_counts"] = itemCount;
			// A repeated item id makes Dictionary.Add throw, which ends the decode before the
			// event is raised.
			itemCounts.Add(itemId, itemCount);
			reader.recordEnd();
			children[i] = child;
		}
		actionResult["Children_1"] = children;
		int luck = reader.getInt();
		string resultText = reader.readString();
		actionResult["luck"] = luck;
		actionResult["resStr"] = resultText;
		SystemBasis<EventManager>.Instance.SendEvent(EventID.EID_GetLuckChestRes, new Event_LuckChestCallBack
		{
			dic = itemCounts,
			res = resultText
		}, false);
		PlayerData.Instance.LuckChestCounts = luck;
	}

	public override ActionResult GetResponseData()
	{
		return actionResult;
	}
}
