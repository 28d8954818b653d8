/// <summary>
/// Sends a formation id and index and reads back a string under formation_str; GetResponseData
/// returns it without changing shared state.
/// </summary>
public class Action2109 : GameAction
{
	private ActionResult actionResult;

	public Action2109()
		: base(2109)
	{
	}

	protected override void SendParameter(NetWriter writer, ActionParam actionParam)
	{
		writer.writeInt32("formation_id", actionParam.Get<int>("formation_id"));
		writer.writeInt32("formation_index", actionParam.Get<int>("formation_index"));
	}

	protected override void DecodePackage(NetReader reader)
	{
		this.actionResult = new ActionResult();
		this.actionResult["formation_str"] = reader.readString();
	}

	public override ActionResult GetResponseData()
	{
		return this.actionResult;
	}
}
