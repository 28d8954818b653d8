/// <summary>
/// Sends two integer display settings and reads back two byte flags, which GetResponseData writes
/// into GameConfige.PROVINCE_ENABLE and GameConfige.ADD_FRIEND_MESSAGE_ENABLE.
/// </summary>
public class Action2091 : GameAction
{
	private ActionResult actionResult;

	public Action2091()
		: base(2091)
	{
	}

	protected override void SendParameter(NetWriter writer, ActionParam actionParam)
	{
		writer.writeInt32("is_show_province", actionParam.Get<int>("is_show_province"));
		writer.writeInt32("is_show_addfriend_msg", actionParam.Get<int>("is_show_addfriend_msg"));
	}

	protected override void DecodePackage(NetReader reader)
	{
		this.actionResult = new ActionResult();
		// The two flags are one byte each, read in this order; 0 gives false and any non-zero byte
		// gives true.
		this.actionResult["is_show_province_back"] = ((reader.getByte() != 0) ? true : false);
		this.actionResult["is_show_addfriend_msg"] = ((reader.getByte() != 0) ? true : false);
	}

	public override ActionResult GetResponseData()
	{
		GameConfige.PROVINCE_ENABLE = this.actionResult.Get<bool>("is_show_province_back");
		GameConfige.ADD_FRIEND_MESSAGE_ENABLE = this.actionResult.Get<bool>("is_show_addfriend_msg");
		return this.actionResult;
	}
}
