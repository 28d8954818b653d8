/*
 * Sends a device token string and a type, expects no payload, and returns an empty result without
 * touching shared state.
 */
using UnityEngine;

public class Action2101 : GameAction
{
	private ActionResult actionResult;

	public Action2101()
		: base(2101)
	{
	}

	protected override void SendParameter(NetWriter writer, ActionParam actionParam)
	{
		writer.writeString("device_token", actionParam.Get<string>("device_token"), true);
		writer.writeInt32("type", actionParam.Get<int>("type"));
	}

	protected override void DecodePackage(NetReader reader)
	{
		this.actionResult = new ActionResult();
	}

	public override ActionResult GetResponseData()
	{
		return this.actionResult;
	}
}
