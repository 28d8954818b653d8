/// <summary>
/// Sends an actor flag, a key id, a type id and a cost string, and reads back the actor flag, key
/// id and type id; a positive returned type_id raises EID_ObjLevelUpFinished.
/// </summary>
public class Action2131 : GameAction
{
	private ActionResult actionResult;

	public Action2131()
		: base(2131)
	{
	}

	protected override void SendParameter(NetWriter writer, ActionParam actionParam)
	{
		writer.writeInt32("is_actor", actionParam.Get<int>("is_actor"));
		writer.writeString("key_id", actionParam.Get<string>("key_id"), true);
		writer.writeInt32("type_id", actionParam.Get<int>("type_id"));
		writer.writeString("cost_obj_id_str", actionParam.Get<string>("cost_obj_id_str"), true);
	}

	protected override void DecodePackage(NetReader reader)
	{
		actionResult = new ActionResult();
		actionResult["is_actor"] = reader.getInt();
		actionResult["key_id"] = reader.readString();
		actionResult["type_id"] = reader.getInt();
	}

	public override ActionResult GetResponseData()
	{
		// A type_id of zero or below returns the result without raising the event.
		if (actionResult.Get<int>("type_id") > 0)
		{
			SystemBasis<EventManager>.Instance.SendEvent(EventID.EID_ObjLevelUpFinished, null, false);
		}
		return actionResult;
	}
}
