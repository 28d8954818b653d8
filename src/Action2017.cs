/// <summary>
/// Sends the player's province string under str_province. The reply carries no fields, so
/// GetResponseData returns an empty result and changes no local state.
/// </summary>
public class Action2017 : GameAction
{
    private ActionResult actionResult;

    public Action2017() : base((int)ActionID.Action2017)
    {
    }
    protected override void SendParameter(NetWriter writer, ActionParam actionParam)
    {
        writer.writeString("str_province", actionParam.Get<string>("str_province"));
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
