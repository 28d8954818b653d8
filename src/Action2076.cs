/// <summary>
/// Handler for message 2076: a friend's detail: the id asked for and the result.
/// </summary>
public class Action2076 : GameAction
{
	private ActionResult actionResult;

	public Action2076()
		: base(2076)
	{
	}

	protected override void SendParameter(NetWriter writer, ActionParam actionParam)
	{
		writer.writeInt32("friend_id", actionParam.Get<int>("friend_id"));
	}

	protected override void DecodePackage(NetReader reader)
	{
		this.actionResult = new ActionResult();
		this.actionResult["result"] = reader.getInt();
		this.actionResult["friend_id"] = reader.getInt();
	}

	public override ActionResult GetResponseData()
	{
		return this.actionResult;
	}
}
