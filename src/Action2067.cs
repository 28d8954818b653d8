/// <summary>
/// Handler for message 2067: the diamond spend award.
/// </summary>
public class Action2067 : GameAction
{
	private ActionResult actionResult;

	public Action2067()
		: base(2067)
	{
	}

	protected override void SendParameter(NetWriter writer, ActionParam actionParam)
	{
		// Four ints go out in this fixed order: id, board_id, board_count, ui_get_id, each read
		// from actionParam under the same key.
		writer.writeInt32("id", actionParam.Get<int>("id"));
		writer.writeInt32("board_id", actionParam.Get<int>("board_id"));
		writer.writeInt32("board_count", actionParam.Get<int>("board_count"));
		writer.writeInt32("ui_get_id", actionParam.Get<int>("ui_get_id"));
	}

	protected override void DecodePackage(NetReader reader)
	{
		this.actionResult = new ActionResult();
		// Only result comes back, and no board or award state changes here.
		this.actionResult["result"] = reader.getInt();
	}

	public override ActionResult GetResponseData()
	{
		return this.actionResult;
	}
}
