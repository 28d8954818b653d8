/// <summary>
/// Handler for message 2003: change the formation.
/// </summary>
public class Action2003 : GameAction
{
	private ActionResult actionResult;

	public Action2003()
		: base(2003)
	{
	}

	/// <summary>
	/// Three formation strings are sent with the id of the one in use and a power value, so the
	/// server gets all formations at once.
	/// </summary>
	protected override void SendParameter(NetWriter writer, ActionParam actionParam)
	{
		writer.writeString("formation_info_str1", actionParam.Get<string>("formation_info_str1"));
		writer.writeString("formation_info_str2", actionParam.Get<string>("formation_info_str2"));
		writer.writeString("formation_info_str3", actionParam.Get<string>("formation_info_str3"));
		writer.writeInt32("formation_id", actionParam.Get<int>("formation_id"));
		writer.writeInt32("power", actionParam.Get<int>("power"));
	}

	protected override void DecodePackage(NetReader reader)
	{
		this.actionResult = new ActionResult();
		this.actionResult["result"] = reader.getInt();
	}

	/// <summary>
	/// The result is not checked and local formations are not touched here. The caller acts on the
	/// code.
	/// </summary>
	public override ActionResult GetResponseData()
	{
		return this.actionResult;
	}
}
