/// <summary>
/// Handler for message 2008: the week's ranking list.
/// </summary>
public class Action2008 : GameAction
{
	private ActionResult actionResult;

	public Action2008()
		: base(2008)
	{
	}

	protected override void SendParameter(NetWriter writer, ActionParam actionParam)
	{
	}

	protected override void DecodePackage(NetReader reader)
	{
		this.actionResult = new ActionResult();
		// The count comes first and sizes the array. A count of 0 yields an empty Children_1
		// array.
		int num = reader.getInt();
		ActionResult[] array = new ActionResult[num];
		for (int i = 0; i < num; i++)
		{
			ActionResult item = new ActionResult();
			// recordBegin and recordEnd bracket each row, which holds user_id, role_name and
			// role_score in that order.
			reader.recordBegin();
			item["user_id"] = reader.getInt();
			item["role_name"] = reader.readString();
			item["role_score"] = reader.getInt();
			reader.recordEnd();
			array[i] = item;
		}
		this.actionResult["Children_1"] = array;
	}

	public override ActionResult GetResponseData()
	{
		return this.actionResult;
	}
}
