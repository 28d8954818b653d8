/*
 * Sends no parameters and reads a counted list of records into child ActionResults under
 * Children_1. Each record holds a self-increase id, a spirit id, a string and an exp value.
 * GetResponseData returns that result unchanged.
 */
using System.Collections.Generic;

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
		int count = reader.getInt();
		ActionResult[] children = new ActionResult[count];
		List<int> selfIncreaseIds = new List<int>();
		for (int i = 0; i < count; i++)
		{
			ActionResult actionResult = new ActionResult();
			reader.recordBegin();
			int selfIncreaseId = reader.getInt();
			int spiritId = reader.getInt();
			// This string must still be read in place so that exp and every later record stay
			// aligned with the packet.
			string text = reader.readString();
			int exp = reader.getInt();
			actionResult["selfincrease_id"] = selfIncreaseId;
			actionResult["spirit_id"] = spiritId;
			actionResult["exp"] = exp;
			selfIncreaseIds.Add(selfIncreaseId);
			reader.recordEnd();
			children[i] = actionResult;
		}
		this.actionResult["Children_1"] = children;
	}

	public override ActionResult GetResponseData()
	{
		return this.actionResult;
	}
}
