/// <summary>
/// Sends one battle_type integer and reads nothing back; GetResponseData just returns the
/// actionResult field.
/// </summary>
public class Action2154 : GameAction
{
	private ActionResult actionResult;

	public Action2154()
		: base(2154)
	{
	}

	protected override void SendParameter(NetWriter writer, ActionParam actionParam)
	{
		writer.writeInt32("battle_type", actionParam.Get<int>("battle_type"));
	}

	protected override void DecodePackage(NetReader reader)
	{
	}

	public override ActionResult GetResponseData()
	{
		return actionResult;
	}
}
