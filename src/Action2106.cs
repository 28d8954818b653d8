/// <summary>
/// Handler for message 2106: the video award.
/// </summary>
public class Action2106 : GameAction
{
	private ActionResult actionResult;

	public Action2106()
		: base(2106)
	{
	}

	protected override void SendParameter(NetWriter writer, ActionParam actionParam)
	{
		// id is the only request field, sent as an int.
		writer.writeInt32("id", actionParam.Get<int>("id"));
	}

	protected override void DecodePackage(NetReader reader)
	{
		this.actionResult = new ActionResult();
		// The reply's single int is kept under result, and no award is applied here.
		this.actionResult["result"] = reader.getInt();
	}

	public override ActionResult GetResponseData()
	{
		return this.actionResult;
	}
}
