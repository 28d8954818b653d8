/// <summary>
/// Sends a recipient id and message content, then reads back content, sender id, time and name.
/// When the sender id is positive, GetResponseData builds a PrivateTalkInfo marked new and stores
/// it through PlayerData.UpdatePrivateTalkData under the sender id. It then raises
/// EID_GetNewPrivateTalk carrying that same object. A sender id of 0 or below changes no state and
/// raises nothing.
/// </summary>
public class Action2114 : GameAction
{
	private ActionResult actionResult;

	public Action2114()
		: base(2114)
	{
	}

	protected override void SendParameter(NetWriter writer, ActionParam actionParam)
	{
		writer.writeInt32("recipient_role_id", actionParam.Get<int>("recipient_role_id"));
		writer.writeString("content", actionParam.Get<string>("content"), true);
	}

	protected override void DecodePackage(NetReader reader)
	{
		this.actionResult = new ActionResult();
		this.actionResult["content"] = reader.readString();
		this.actionResult["sender_id"] = reader.getInt();
		this.actionResult["timeData"] = reader.getLong();
		this.actionResult["role_name"] = reader.readString();
	}

	public override ActionResult GetResponseData()
	{
		int num = this.actionResult.Get<int>("sender_id");
		if (num > 0)
		{
			string content = this.actionResult.Get<string>("content");
			long timeData = this.actionResult.Get<long>("timeData");
			string name = this.actionResult.Get<string>("role_name");
			PrivateTalkInfo privateTalkInfo = new PrivateTalkInfo
			{
				id = num,
				content = content,
				isSelf = (num == PlayerData.Instance.ID),
				name = name,
				timeData = timeData,
				isNew = true
			};
			PlayerData.Instance.UpdatePrivateTalkData(num, privateTalkInfo, false);
			SystemBasis<EventManager>.Instance.SendEvent(EventID.EID_GetNewPrivateTalk, new Event_GetNewPrivateTalk
			{
				info = privateTalkInfo
			}, false);
		}
		return this.actionResult;
	}
}
