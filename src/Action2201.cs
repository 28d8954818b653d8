/// <summary>
/// Handler for message 2201: the level award.
/// </summary>
public class Action2201 : GameAction
{
	private ActionResult actionResult;

	public Action2201()
		: base(2201)
	{
	}

	protected override void SendParameter(NetWriter writer, ActionParam actionParam)
	{
		// The id of the level award to claim goes out as a single int.
		writer.writeInt32("id", actionParam.Get<int>("id"));
	}

	protected override void DecodePackage(NetReader reader)
	{
		this.actionResult = new ActionResult();
		// The status int is kept without checks, and any reaction to it is left to whoever reads
		// result.
		this.actionResult["result"] = reader.getInt();
	}

	public override ActionResult GetResponseData()
	{
		return this.actionResult;
	}
}
