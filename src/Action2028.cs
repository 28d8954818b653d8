/// <summary>
/// Requests the stored data of one replay by record_type and battle_key, then plays it back by
/// reading the data and loading a BattleScene.
/// </summary>
public class Action2028 : GameAction
{
    private ActionResult actionResult;
    public Action2028()
        : base((int)ActionID.Action2028)
    {
    }
    protected override void SendParameter(NetWriter writer, ActionParam actionParam)
    {
        writer.writeInt32("record_type", actionParam.Get<int>("record_type"));
        writer.writeString("battle_key", actionParam.Get<string>("battle_key"));
    }
    protected override void DecodePackage(NetReader reader)
    {
        actionResult = new ActionResult();
        actionResult["battle_data"] = reader.readString();
    }
    public override ActionResult GetResponseData()
    {
        // These flags mark a PvP replay that is neither client-side nor against AI. They are set
        // before the replay data is read and the scene is loaded.
        GameConfige._isPVP = true;
        GameConfige.isReplay = true;
        GameConfige._isClient = false;
        GameConfige._isPlayWithAI = false;

        Util.ReadReplayData(actionResult.Get<string>("battle_data"));
        BattleScene data = new BattleScene();
        data.Load();
        return actionResult;
    }
}
