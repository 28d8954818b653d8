/// <summary>
/// Sends a battle key and a formation string and expects no payload. The formation comes from the
/// formationStr parameter and is written under the field name FormationStr.
/// </summary>
public class Action2098 : GameAction
{
	private ActionResult actionResult;

	public Action2098()
		: base(2098)
	{
	}

	protected override void SendParameter(NetWriter writer, ActionParam actionParam)
	{
		writer.writeString("battle_key", actionParam.Get<string>("battle_key"), true);
		writer.writeString("FormationStr", actionParam.Get<string>("formationStr"), true);
	}

	protected override void DecodePackage(NetReader reader)
	{
		this.actionResult = new ActionResult();
	}

	public override ActionResult GetResponseData()
	{
		return this.actionResult;
	}
}
