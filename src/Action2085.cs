
/// <summary>
/// Sends str_id and str_passport and reads back one integer, which GetResponseData copies into
/// PlayerData.InvateOthersCounts; it relies on DecodePackage having run first.
/// </summary>
public class Action2085 : GameAction
{
	private ActionResult actionResult;

	public Action2085()
		: base(2085)
	{
	}

	protected override void SendParameter(NetWriter writer, ActionParam actionParam)
	{
		writer.writeString("str_id", actionParam.Get<string>("str_id"), true);
		writer.writeString("str_passport", actionParam.Get<string>("str_passport"), true);
	}

	protected override void DecodePackage(NetReader reader)
	{
		this.actionResult = new ActionResult();
		this.actionResult["invate_count"] = reader.getInt();
	}

	public override ActionResult GetResponseData()
	{
		PlayerData.Instance.InvateOthersCounts = this.actionResult.Get<int>("invate_count");
		return this.actionResult;
	}
}
