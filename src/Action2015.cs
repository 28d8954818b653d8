/// <summary>
/// Fetches the online player count with no request parameters. GetResponseData copies the single
/// decoded integer into PlayerData.Online_count and returns the result unchanged.
/// </summary>
public class Action2015 : GameAction
{
    private ActionResult actionResult;

    public Action2015()
        : base((int)ActionID.Action2015)
    {
    }
    protected override void SendParameter(NetWriter writer, ActionParam actionParam)
    {
    }
    protected override void DecodePackage(NetReader reader)
    {
        actionResult = new ActionResult();

        actionResult["online_count"] = reader.getInt();
    }
    public override ActionResult GetResponseData()
    {
        PlayerData.Instance.Online_count = actionResult.Get<int>("online_count");
        return actionResult;
    }
}
