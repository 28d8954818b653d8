/// <summary>
/// Handler for message 2080: check for added missions; the reply holds the player's missions (as 2042's).
/// </summary>
public class Action2080 : GameAction
{
	private ActionResult actionResult;

	public Action2080()
		: base(2080)
	{
	}

	protected override void SendParameter(NetWriter writer, ActionParam actionParam)
	{
	}

	protected override void DecodePackage(NetReader reader)
	{
		this.actionResult = new ActionResult();
		this.actionResult["result"] = reader.getInt();
		Action2042.ReadMissions(reader, this.actionResult);
	}

	public override ActionResult GetResponseData()
	{
		Action2042.UpdateMissions(this.actionResult);
		return this.actionResult;
	}
}
