/// <summary>
/// Sends the current chat count; the reply (also pushed when a world talk is sent) holds the world talks after it,
/// added to PlayerData's world chat list.
/// </summary>
public class Action2144 : GameAction
{
	private ActionResult actionResult;

	public Action2144()
		: base(2144)
	{
	}

	protected override void SendParameter(NetWriter writer, ActionParam actionParam)
	{
		writer.writeInt32("current_talk_counts", actionParam.Get<int>("current_talk_counts"));
	}

	protected override void DecodePackage(NetReader reader)
	{
		actionResult = new ActionResult();
		int num = reader.getInt();
		for (int i = 0; i < num; i++)
		{
			WorldTalkInfo info = new WorldTalkInfo();
			reader.recordBegin();
			info.id = reader.getInt();
			info.name = reader.readString();
			info.content = reader.readString();
			info.key = reader.readString();
			info.type = reader.getInt();
			info.icon = reader.readString();
			info.talk_bg_icon = reader.readString();
			info.timeData = reader.getLong();
			reader.recordEnd();
			PlayerData.Instance._worldTalkList.Add(info);
		}
		SystemBasis<EventManager>.Instance.SendEvent(EventID.EID_GetAWorldTalk, new Event_GetAWorldTalk(), false);
	}

	public override ActionResult GetResponseData()
	{
		return actionResult;
	}
}
