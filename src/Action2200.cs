/// <summary>
/// Handler for message 2200: the grade award.
/// </summary>
public class Action2200 : GameAction
{
	private ActionResult actionResult;

	public Action2200()
		: base(2200)
	{
	}

	protected override void SendParameter(NetWriter writer, ActionParam actionParam)
	{
		// The award's id is sent as an int, and the reply holds only a status.
		writer.writeInt32("id", actionParam.Get<int>("id"));
	}

	protected override void DecodePackage(NetReader reader)
	{
		this.actionResult = new ActionResult();
		this.actionResult["result"] = reader.getInt();
	}

	/// <summary>
	/// Returns the decoded status as it is, and no player data is updated here.
	/// </summary>
	public override ActionResult GetResponseData()
	{
		return this.actionResult;
	}
}
