/// <summary>
/// Handler for message 2043: achievement progress.
/// </summary>
public class Action2043 : GameAction
{
	private ActionResult actionResult;

	public Action2043()
		: base(2043)
	{
	}

	protected override void SendParameter(NetWriter writer, ActionParam actionParam)
	{
		writer.writeString("idStr", actionParam.Get<string>("idStr"));
		writer.writeString("countStr", actionParam.Get<string>("countStr"));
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
