/// <summary>
/// Handler for message 2042: mission progress.
/// </summary>
public class Action2042 : GameAction
{
	private ActionResult actionResult;

	public Action2042()
		: base(2042)
	{
	}

	protected override void SendParameter(NetWriter writer, ActionParam actionParam)
	{
		writer.writeInt32("mission_id", actionParam.Get<int>("mission_id"));
		writer.writeInt32("counts", actionParam.Get<int>("counts"));
	}

	protected override void DecodePackage(NetReader reader)
	{
		this.actionResult = new ActionResult();
		this.actionResult["result"] = reader.getInt();
	}

	public override ActionResult GetResponseData()
	{
		return this.actionResult;
	}
}
