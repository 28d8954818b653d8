/// <summary>
/// Handler for message 3003: a package index test.
/// </summary>
public class Action3003 : GameAction
{
	private ActionResult actionResult;

	public Action3003()
		: base(3003)
	{
	}

	protected override void SendParameter(NetWriter writer, ActionParam actionParam)
	{
		// Two ints go out, pak_index before user_id, both taken from the caller's parameters.
		writer.writeInt32("pak_index", actionParam.Get<int>("pak_index"));
		writer.writeInt32("user_id", actionParam.Get<int>("user_id"));
	}

	protected override void DecodePackage(NetReader reader)
	{
		this.actionResult = new ActionResult();
		// Only pak_index comes back, stored under the same key as in the request, so a caller can
		// compare the two.
		this.actionResult["pak_index"] = reader.getInt();
	}

	public override ActionResult GetResponseData()
	{
		return this.actionResult;
	}
}
