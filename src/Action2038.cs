/// <summary>
/// Handler for message 2038: send a world talk.
/// </summary>
public class Action2038 : GameAction
{
	private ActionResult actionResult;

	public Action2038()
		: base(2038)
	{
	}

	protected override void SendParameter(NetWriter writer, ActionParam actionParam)
	{
		// The caller must supply five keys in actionParam: content, replayKey and talkBgIcon as
		// strings, and type and isSystem as ints, matching the Get types used here.
		writer.writeString("content", actionParam.Get<string>("content"));
		writer.writeString("replayKey", actionParam.Get<string>("replayKey"));
		writer.writeInt32("type", actionParam.Get<int>("type"));
		writer.writeInt32("isSystem", actionParam.Get<int>("isSystem"));
		writer.writeString("talkBgIcon", actionParam.Get<string>("talkBgIcon"));
	}

	protected override void DecodePackage(NetReader reader)
	{
		this.actionResult = new ActionResult();
		// The reply holds just the result int, and GetResponseData returns it without changing any
		// client state.
		this.actionResult["result"] = reader.getInt();
	}

	public override ActionResult GetResponseData()
	{
		return this.actionResult;
	}
}
