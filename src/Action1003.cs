/// <summary>
/// Handler for message 1003: the server's turn change, pushed to both players once the side on turn has sent its sync (1006).
/// </summary>
public class Action1003 : GameAction
{
	private ActionResult actionResult;

	public Action1003()
		: base(1003)
	{
	}

	protected override void SendParameter(NetWriter writer, ActionParam actionParam)
	{
	}

	protected override void DecodePackage(NetReader reader)
	{
		this.actionResult = new ActionResult();
		this.actionResult["turn_index"] = reader.getInt();
		this.actionResult["need_sync_all_info"] = reader.getInt();
	}

	public override ActionResult GetResponseData()
	{
		NetManager.Instance.ReceiveChangeTurn(this.actionResult.Get<int>("turn_index"), this.actionResult.Get<int>("need_sync_all_info") == 1);
		return this.actionResult;
	}
}
