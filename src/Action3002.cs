/// <summary>
/// Handler for message 3002: search for a robot.
/// </summary>
public class Action3002 : GameAction
{
	private ActionResult actionResult;

	public Action3002()
		: base(3002)
	{
	}

	protected override void SendParameter(NetWriter writer, ActionParam actionParam)
	{
		// The battle type goes out as an int, and the reply says nothing about a robot beyond a
		// status.
		writer.writeInt32("battle_type", actionParam.Get<int>("battle_type"));
	}

	protected override void DecodePackage(NetReader reader)
	{
		this.actionResult = new ActionResult();
		// Only a status int is decoded.
		this.actionResult["result"] = reader.getInt();
	}

	public override ActionResult GetResponseData()
	{
		return this.actionResult;
	}
}
