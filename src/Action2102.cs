/// <summary>
/// Sends a type and reads back today's shared count, which GetResponseData copies into
/// PlayerData._today_share_pic_times before returning the result.
/// </summary>
public class Action2102 : GameAction
{
	private ActionResult actionResult;

	public Action2102()
		: base(2102)
	{
	}

	protected override void SendParameter(NetWriter writer, ActionParam actionParam)
	{
		writer.writeInt32("type", actionParam.Get<int>("type"));
	}

	protected override void DecodePackage(NetReader reader)
	{
		this.actionResult = new ActionResult();
		this.actionResult["today_shared_count"] = reader.getInt();
	}

	public override ActionResult GetResponseData()
	{
		PlayerData.Instance._today_share_pic_times = this.actionResult.Get<int>("today_shared_count");
		return this.actionResult;
	}
}
