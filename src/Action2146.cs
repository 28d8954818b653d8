using System.Collections.Generic;

/// <summary>
/// Sends a chest count and reports the items, luck value and result string.
/// </summary>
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
		Dictionary<int, int> dictionary = new Dictionary<int, int>();
		actionResult = new ActionResult();
		int num = reader.getInt();
		ActionResult[] array = new ActionResult[num];
		for (int i = 0; i < num; i++)
		{
			ActionResult child = new ActionResult();
			reader.recordBegin();
			int num2 = reader.getInt();
			int num3 = reader.getInt();
			child["item_id"] = num2;
			child["item_counts"] = num3;
			// Add throws on a repeated item id, so the server must send each id once.
			dictionary.Add(num2, num3);
			reader.recordEnd();
			array[i] = child;
		}
		actionResult["Children_1"] = array;
		int num4 = reader.getInt();
		string text = reader.readString();
		actionResult["luck"] = num4;
		actionResult["resStr"] = text;
		// The event fires before LuckChestCounts is updated, so listeners still read the old
		// count.
		SystemBasis<EventManager>.Instance.SendEvent(EventID.EID_GetLuckChestRes, new Event_LuckChestCallBack
		{
			dic = dictionary,
			res = text
		}, false);
		PlayerData.Instance.LuckChestCounts = num4;
	}

	public override ActionResult GetResponseData()
	{
		return actionResult;
	}
}
