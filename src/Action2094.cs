/*
 * Sends an id and reads back a semicolon-separated list of numbers. Each number is passed to
 * PlayerData.SetNewbeeFinish while decoding.
 */
using UnityEngine;

public class Action2094 : GameAction
{
	private ActionResult actionResult;

	public Action2094()
		: base(2094)
	{
	}

	protected override void SendParameter(NetWriter writer, ActionParam actionParam)
	{
		writer.writeInt32("id", actionParam.Get<int>("id"));
	}

	protected override void DecodePackage(NetReader reader)
	{
		this.actionResult = new ActionResult();
		string text = reader.readString();
		// Null or empty text marks nothing; "3;7" marks 3 and then 7, and a part that isn't a
		// number makes int.Parse throw.
		if (text != null && text.Length > 0)
		{
			string[] array = text.Split(new char[]
			{
				';'
			});
			for (int i = 0; i < array.Length; i++)
			{
				PlayerData.Instance.SetNewbeeFinish(int.Parse(array[i]));
			}
		}
	}

	public override ActionResult GetResponseData()
	{
		return this.actionResult;
	}
}
