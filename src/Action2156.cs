/// <summary>
/// Sends one ab_str string and reads nothing back; GetResponseData just returns the actionResult
/// field.
/// </summary>
public class Action2156 : GameAction
{
	private ActionResult actionResult;

	public Action2156()
		: base(2156)
	{
	}

	protected override void SendParameter(NetWriter writer, ActionParam actionParam)
	{
		writer.writeString("ab_str", actionParam.Get<string>("ab_str"), true);
	}

	protected override void DecodePackage(NetReader reader)
	{
	}

	public override ActionResult GetResponseData()
	{
		return actionResult;
	}
}
