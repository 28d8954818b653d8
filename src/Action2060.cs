/// <summary>
/// Handler for message 2060: add a like to a talk.
/// </summary>
public class Action2060 : GameAction
{
	private ActionResult actionResult;

	public Action2060()
		: base(2060)
	{
	}

	protected override void SendParameter(NetWriter writer, ActionParam actionParam)
	{
		// Two ints go out in this order: the talk's id, then the user id under add_zan_user_id.
		writer.writeInt32("talk_id", actionParam.Get<int>("talk_id"));
		writer.writeInt32("add_zan_user_id", actionParam.Get<int>("add_zan_user_id"));
	}

	protected override void DecodePackage(NetReader reader)
	{
		this.actionResult = new ActionResult();
		// Only the result int is read, so this reply holds no updated like count.
		this.actionResult["result"] = reader.getInt();
	}

	public override ActionResult GetResponseData()
	{
		return this.actionResult;
	}
}
