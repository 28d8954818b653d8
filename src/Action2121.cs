using System.Collections.Generic;

/// <summary>
/// Handler for message 2121: decodes a list of spirit records.
/// </summary>
public class Action2121 : GameAction
{
	private ActionResult actionResult;

	public Action2121()
		: base(2121)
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
		List<int> list = new List<int>();
		for (int i = 0; i < num; i++)
		{
			ActionResult actionResult = new ActionResult();
			reader.recordBegin();
			int num2 = reader.getInt();
			int num3 = reader.getInt();
			// The string must still be read to stay aligned even though it is not stored.
			string text = reader.readString();
			int num4 = reader.getInt();
			actionResult["selfincrease_id"] = num2;
			actionResult["spirit_id"] = num3;
			actionResult["exp"] = num4;
			// The collected ids are not stored anywhere after decoding.
			list.Add(num2);
			reader.recordEnd();
			array[i] = actionResult;
		}
		this.actionResult["Children_1"] = array;
	}

	public override ActionResult GetResponseData()
	{
		return this.actionResult;
	}
}
