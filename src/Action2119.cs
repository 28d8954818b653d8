using System;

/// <summary>
/// Handler for message 2119: the server's time in DateTime ticks: the offset from this machine's UTC clock becomes
/// Util.ServerToLocalTimeDelta, which Util.GetCurrentDateTime adds.
/// </summary>
public class Action2119 : GameAction
{
	private ActionResult actionResult;

	public Action2119()
		: base(2119)
	{
	}

	protected override void SendParameter(NetWriter writer, ActionParam actionParam)
	{
	}

	protected override void DecodePackage(NetReader reader)
	{
		this.actionResult = new ActionResult();
		this.actionResult["server_time"] = reader.getLong();
	}

	public override ActionResult GetResponseData()
	{
		Util.ServerToLocalTimeDelta = this.actionResult.Get<long>("server_time") - DateTime.UtcNow.Ticks;
		return this.actionResult;
	}
}
