//上传关卡通关信息
public class Action2035 : GameAction
{
    private ActionResult actionResult;
    public Action2035()
        : base((int)ActionID.Action2035)
    {
    }
    /// <summary>
    /// Uploads a cleared stage's id and score together with the exp and money earned.
    /// </summary>
    protected override void SendParameter(NetWriter writer, ActionParam actionParam)
    {
        writer.writeInt32("stage_id", actionParam.Get<int>("stage_id"));
        writer.writeInt32("score", actionParam.Get<int>("score"));
        writer.writeInt32("exp", actionParam.Get<int>("exp"));
        writer.writeInt32("money", actionParam.Get<int>("money"));
    }
    /// <summary>
    /// Only exp and money come back; the stage id and score are not echoed.
    /// </summary>
    protected override void DecodePackage(NetReader reader)
    {
        actionResult = new ActionResult();
        actionResult["exp"] = reader.getInt();
        actionResult["money"] = reader.getInt();
    }
    public override ActionResult GetResponseData()
    {
        // The reply's money and exp replace the player's values outright rather than being added
        // to them.
        PlayerData.Instance.Money = actionResult.Get<int>("money");
        PlayerData.Instance.Exp = actionResult.Get<int>("exp");
        return actionResult;
    }
}
