/// <summary>
/// Sends the player's answer to a battle invitation: the b_accept flag together with the
/// invitation's battle key and type. The reply carries no fields, so the result is always empty.
/// </summary>
public class Action2014 : GameAction
{
    private ActionResult actionResult;

    public Action2014()
        : base((int)ActionID.Action2014)
    {
    }
    protected override void SendParameter(NetWriter writer, ActionParam actionParam)
    {
        writer.writeInt32("b_accept", actionParam.Get<int>("b_accept"));
        writer.writeString("battle_key", actionParam.Get<string>("battle_key"));
        writer.writeInt32("battle_type", actionParam.Get<int>("battle_type"));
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
