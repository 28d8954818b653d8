/// <summary>
/// Uploads a battle statistics string and whether the opponent was a robot. The reply carries no
/// fields, so the result stays empty and no local state changes.
/// </summary>
public class Action2030 : GameAction {
	private ActionResult actionResult;

	public Action2030():base((int)ActionID.Action2030){
	}
	protected override void SendParameter(NetWriter writer, ActionParam actionParam)
	{
		writer.writeString("statisticsStr", actionParam.Get<string>("statisticsStr"));
		writer.writeInt32("enemyIsRobot", actionParam.Get<int>("enemyIsRobot"));
	}
	protected override void DecodePackage(NetReader reader)
	{
        actionResult = new ActionResult();
    }
	public override ActionResult GetResponseData()
	{
		return actionResult;
	}
}
