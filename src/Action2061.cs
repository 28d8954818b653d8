/// <summary>
/// Handler for message 2061: other rank lists.
/// </summary>
public class Action2061 : GameAction
{
	private ActionResult actionResult;

	public Action2061()
		: base(2061)
	{
	}

	protected override void SendParameter(NetWriter writer, ActionParam actionParam)
	{
		// rank_type goes out as an int taken from actionParam.
		writer.writeInt32("rank_type", actionParam.Get<int>("rank_type"));
	}

	protected override void DecodePackage(NetReader reader)
	{
		this.actionResult = new ActionResult();
		// The reply echoes the rank type before the rows, so the caller can tell which list the
		// rows belong to.
		this.actionResult["rank_type"] = reader.getInt();
		// The rows use the same layout as message 2036: a count, then an id, name and score for
		// each record. A count of 0 leaves Children_1 as an empty array.
		int num = reader.getInt();
		ActionResult[] array = new ActionResult[num];
		for (int i = 0; i < num; i++)
		{
			ActionResult item = new ActionResult();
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
