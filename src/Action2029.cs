//获取玩家阵型解锁个数的接口
public class Action2029 : GameAction
{
    private ActionResult actionResult;

    public Action2029()
        : base((int)ActionID.Action2029)
    {
    }
    protected override void SendParameter(NetWriter writer, ActionParam actionParam)
    {
        writer.writeInt32("id", actionParam.Get<int>("id"));
    }
    protected override void DecodePackage(NetReader reader)
    {
        actionResult = new ActionResult();

        actionResult["formation_unlock_str"] = reader.readString();
    }
    public override ActionResult GetResponseData()
    {
        // The server sends the unlock count as a string, which int.Parse turns into
        // unlockMapCount. An empty or non-numeric value throws a FormatException, and a null one
        // throws an ArgumentNullException.
        string formation_unlock_str = actionResult.Get<string>("formation_unlock_str");
        PlayerData.Instance.unlockMapCount = int.Parse(formation_unlock_str);
        return actionResult;
    }
}
