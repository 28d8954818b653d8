/// <summary>
/// Handler for message 2075: ask to add a friend.
/// </summary>
public class Action2075 : GameAction
{
	private ActionResult actionResult;

	public Action2075()
		: base(2075)
	{
	}

	protected override void SendParameter(NetWriter writer, ActionParam actionParam)
	{
		// target_role_id is sent as a string, while role ids in messages 2076 and 2082 are ints,
		// so the caller must put a string under this key.
		writer.writeString("target_role_id", actionParam.Get<string>("target_role_id"));
		writer.writeInt32("add_type", actionParam.Get<int>("add_type"));
	}

	protected override void DecodePackage(NetReader reader)
	{
		this.actionResult = new ActionResult();
		// The reply is just the result int; the friend list is not touched here.
		this.actionResult["result"] = reader.getInt();
	}

	public override ActionResult GetResponseData()
	{
		return this.actionResult;
	}
}
