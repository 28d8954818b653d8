//获取玩家关卡通关情况
public class Action2034 : GameAction
{
    private ActionResult actionResult;

    public Action2034()
        : base((int)ActionID.Action2034)
    {
    }
    protected override void SendParameter(NetWriter writer, ActionParam actionParam)
    {
    }
    /// <summary>
    /// Reads a count and then that many stage records, each holding stage_id, score and open in
    /// that order, into the Children_1 array.
    /// </summary>
    protected override void DecodePackage(NetReader reader)
    {
        actionResult = new ActionResult();
        int resultCount = reader.getInt();

        ActionResult[] childrenResult = new ActionResult[resultCount];

        for (int i = 0; i < resultCount; i++)
        {
            ActionResult result = new ActionResult();
            reader.recordBegin();

            result["stage_id"] = reader.getInt();
            result["score"] = reader.getInt();
            result["open"] = reader.getInt();

            reader.recordEnd();

            childrenResult[i] = result;
        }

        actionResult["Children_1"] = childrenResult;
    }
    public override ActionResult GetResponseData()
    {
        ActionResult[] result = actionResult[ "Children_1"] as ActionResult[];

        int currenStageID = 0;
        int currenScore = 0;
        bool currenStageUnlock = false;
        for (int i = 0; i < result.Length; i++)
        {
            currenStageID = result[i].Get<int>("stage_id");
            currenScore = result[i].Get<int>("score");
            // Any positive open value unlocks the stage; 0 or less passes false.
            currenStageUnlock = result[i].Get<int>("open") > 0 ? true : false;
            // Nothing is cleared before this loop, so stages absent from the reply are not touched
            // here.
            PlayerData.Instance.UpdateStage(currenStageID, currenScore, currenStageUnlock);
        }
        // The update event is sent once, after all stages are applied, even when the list is
        // empty.
        SystemBasis<EventManager>.Instance.SendEvent(EventID.EID_Stages_Update, null);

        return actionResult;
    }
}
