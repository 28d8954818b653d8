/*
 * Sends a user id and reads back one string stored under str_icon; GetResponseData returns it
 * without touching shared state.
 */
using UnityEngine;

public class Action2093 : GameAction
{
	public Action2093()
		: base(2093)
	{
	}

	protected override void SendParameter(NetWriter writer, ActionParam actionParam)
	{
		writer.writeInt32("user_id", actionParam.Get<int>("user_id"));
	}

	protected override void DecodePackage(NetReader reader)
	{
		this.actionResult = new ActionResult();
		this.actionResult["str_icon"] = reader.readString();
	}

	public override ActionResult GetResponseData()
	{
		return this.actionResult;
	}

	private ActionResult actionResult;
}
