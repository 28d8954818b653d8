/// <summary>
/// Sends a position id, a cancel flag and a battle_key, then reads back the position id and cancel
/// flag; when the returned position id is positive, an EID_GetDargArmInfo event carries both values
/// to listeners.
/// </summary>
public class Action2128 : GameAction
{
	private ActionResult actionResult;

	public Action2128()
		: base(2128)
	{
	}

	protected override void SendParameter(NetWriter writer, ActionParam actionParam)
	{
		writer.writeInt32("ani_pos_id", actionParam.Get<int>("ani_pos_id"));
		writer.writeInt32("is_cancel", actionParam.Get<int>("is_cancel"));
		writer.writeString("battle_key", actionParam.Get<string>("battle_key"), true);
	}

	protected override void DecodePackage(NetReader reader)
	{
		actionResult = new ActionResult();
		actionResult["ani_pos_id"] = reader.getInt();
		actionResult["is_cancel"] = reader.getInt();
	}

	public override ActionResult GetResponseData()
	{
		int num = actionResult.Get<int>("ani_pos_id");
		// A position id of zero or below raises no event, though the decoded result is still
		// returned.
		if (num > 0)
		{
			EventParamGetDragArmInfo eventParamGetDragArmInfo = new EventParamGetDragArmInfo();
			eventParamGetDragArmInfo.isCancel = (actionResult.Get<int>("is_cancel") > 0);
			eventParamGetDragArmInfo.posid = num;
			SystemBasis<EventManager>.Instance.SendEvent(EventID.EID_GetDargArmInfo, eventParamGetDragArmInfo, false);
		}
		return actionResult;
	}
}
