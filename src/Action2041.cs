/// <summary>
/// Handler for message 2041: the mission data (as 2042's reply), also pushed at login.
/// </summary>
public class Action2041 : GameAction
{
	private ActionResult actionResult;

	public Action2041()
		: base(2041)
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
