/// <summary>
/// Handler for message 2001: join matching: the server's state of the match ("WAIT", "FAIL"); the match itself comes as 1001.
/// </summary>
public class Action2001 : GameAction
{
	private ActionResult actionResult;

	public Action2001()
		: base(2001)
	{
	}

	protected override void SendParameter(NetWriter writer, ActionParam actionParam)
	{
		writer.writeInt32("battle_type", actionParam.Get<int>("battle_type"));
		writer.writeInt32("formatoin_power", actionParam.Get<int>("formatoin_power"));
		writer.writeInt32("total_points", actionParam.Get<int>("total_points"));
		writer.writeInt32("isRevenge", actionParam.Get<int>("isRevenge"));
	}

	protected override void DecodePackage(NetReader reader)
	{
		this.actionResult = new ActionResult();
		this.actionResult["match_result"] = reader.readString();
	}

	public override ActionResult GetResponseData()
	{
		return this.actionResult;
	}
}
