/// <summary>
/// Uploads a finished battle for sharing. The upload carries the battle key and name and the replay
/// string. For each of the left and right sides it adds the name, score, icon, animals, head id,
/// total rank, formation power and user id. It also sends the left-win flag, the push type and the
/// battle type. The reply's share_successed flag is decoded into the result, but GetResponseData
/// acts on none of it.
/// </summary>
public class Action2026 : GameAction
{
    private ActionResult actionResult;

    public Action2026()
        : base((int)ActionID.Action2026)
    {
    }
    protected override void SendParameter(NetWriter writer, ActionParam actionParam)
    {
        // Every value is looked up in actionParam under the same key it is written with, so the
        // caller has to put each of these keys into the ActionParam.
        writer.writeString("battle_name", actionParam.Get<string>("battle_name"));
        writer.writeString("str_replay", actionParam.Get<string>("str_replay"));
        writer.writeString("battle_key", actionParam.Get<string>("battle_key"));
        writer.writeString("left_name", actionParam.Get<string>("left_name"));
        writer.writeInt32("left_score", actionParam.Get<int>("left_score"));
        writer.writeString("right_name", actionParam.Get<string>("right_name"));
        writer.writeInt32("right_score", actionParam.Get<int>("right_score"));
        writer.writeInt32("left_win", actionParam.Get<int>("left_win"));
        writer.writeString("left_icon", actionParam.Get<string>("left_icon"));
        writer.writeString("right_icon", actionParam.Get<string>("right_icon"));

        writer.writeString("left_animals", actionParam.Get<string>("left_animals"));
        writer.writeString("right_animals", actionParam.Get<string>("right_animals"));
        writer.writeInt32("push_type", actionParam.Get<int>("push_type"));
        // str_player_battle_key is sent separately from battle_key, and both come straight from
        // the caller.
        writer.writeString("str_player_battle_key", actionParam.Get<string>("str_player_battle_key"));
        writer.writeInt32("left_head_id", actionParam.Get<int>("left_head_id"));
        writer.writeInt32("right_head_id", actionParam.Get<int>("right_head_id"));
        writer.writeInt32("left_total_rank", actionParam.Get<int>("left_total_rank"));
        writer.writeInt32("right_total_rank", actionParam.Get<int>("right_total_rank"));
        writer.writeInt32("left_formation_power", actionParam.Get<int>("left_formation_power"));
        writer.writeInt32("right_formation_power", actionParam.Get<int>("right_formation_power"));
        writer.writeInt32("battle_type", actionParam.Get<int>("battle_type"));
        writer.writeInt32("left_userid", actionParam.Get<int>("left_userid"));
        writer.writeInt32("right_userid", actionParam.Get<int>("right_userid"));
    }
    protected override void DecodePackage(NetReader reader)
    {
        actionResult = new ActionResult();
        actionResult["share_successed"] = reader.getInt();
    }
    public override ActionResult GetResponseData()
    {
        return actionResult;
    }
}
