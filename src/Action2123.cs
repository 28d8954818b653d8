/// <summary>
/// Sends no parameters and decodes a counted list of records, each holding one integer kept as
/// selfincrease_id under Children_1; GetResponseData raises EID_SpiritDeleted with no payload and
/// returns the result.
/// </summary>
public class Action2123 : GameAction
{
	private ActionResult actionResult;

	public Action2123()
		: base(2123)
	{
	}

	protected override void SendParameter(NetWriter writer, ActionParam actionParam)
	{
	}

	protected override void DecodePackage(NetReader reader)
	{
		actionResult = new ActionResult();
		// A count of zero gives an empty Children_1 array, and the event is still raised later.
		int num = reader.getInt();
		ActionResult[] array = new ActionResult[num];
		for (int i = 0; i < num; i++)
		{
			ActionResult child = new ActionResult();
			reader.recordBegin();
			int key = reader.getInt();
			child["selfincrease_id"] = key;
			reader.recordEnd();
			array[i] = child;
		}
		actionResult["Children_1"] = array;
	}

	public override ActionResult GetResponseData()
	{
		SystemBasis<EventManager>.Instance.SendEvent(EventID.EID_SpiritDeleted, null, false);
		return actionResult;
	}
}
