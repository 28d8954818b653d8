/// <summary>
/// Sends a win flag and reads back one integer, which GetResponseData stores in
/// PlayerData.Stage_AI_IQ before returning the result.
/// </summary>
public class Action2108 : GameAction
{
	private ActionResult actionResult;

	public Action2108()
		: base(2108)
	{
	}

	protected override void SendParameter(NetWriter writer, ActionParam actionParam)
	{
		writer.writeInt32("isWin", actionParam.Get<int>("isWin"));
	}

	protected override void DecodePackage(NetReader reader)
	{
		this.actionResult = new ActionResult();
		this.actionResult["stageAI"] = reader.getInt();
	}

	public override ActionResult GetResponseData()
	{
		PlayerData.Instance.Stage_AI_IQ = this.actionResult.Get<int>("stageAI");
		return this.actionResult;
	}
}
