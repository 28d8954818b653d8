/*
 * Fetches a list of battle records for a requested record_type and turns them into
 * PlayerData.RecordData entries. DecodePackage reads the echoed record_type, then a count, then
 * that many fixed-layout records into Children_1. GetResponseData copies each record field by
 * field into a list. Lists of any type other than Friend are stored through UpdateServerRecord and
 * then reversed, while friend lists are built but not stored. In every case EID_UpdateReplays is
 * raised, carrying the type.
 */
using System.Collections.Generic;

public class Action2027 : GameAction
{
    private ActionResult actionResult;
    public Action2027()
        : base((int)ActionID.Action2027)
    {
    }
    protected override void SendParameter(NetWriter writer, ActionParam actionParam)
    {
        writer.writeInt32("record_type", actionParam.Get<int>("record_type"));
    }
    protected override void DecodePackage(NetReader reader)
    {
        actionResult = new ActionResult();

        // record_type comes before the count on the wire, so it must be read first for the count
        // and the records to line up.
        actionResult["record_type"] = reader.getInt();

        int resultCount = reader.getInt();

        ActionResult[] childrenResult = new ActionResult[resultCount];

        for (int i = 0; i < resultCount; i++)
        {
            ActionResult result = new ActionResult();
            // Each record's 22 fields are read by position, so the reads must stay in this order
            // to land under the right keys.
            reader.recordBegin();

            result["battle_type"] = reader.getInt();
            result["battle_name"] = reader.readString();
            result["battle_key"] = reader.readString();
            result["left_name"] = reader.readString();
            result["right_name"] = reader.readString();
            result["left_score"] = reader.getInt();
            result["right_score"] = reader.getInt();
            result["left_icon"] = reader.readString();
            result["right_icon"] = reader.readString();
            result["left_win"] = reader.getInt();
            result["left_animals"] = reader.readString();
            result["right_animals"] = reader.readString();
            result["battle_time"] = reader.getLong();
            result["watched_time"] = reader.getInt();
            result["left_head_id"] = reader.getInt();
            result["right_head_id"] = reader.getInt();
            result["left_rank"] = reader.getInt();
            result["right_rank"] = reader.getInt();
            result["left_formation_power"] = reader.getInt();
            result["right_formation_power"] = reader.getInt();
            result["left_userid"] = reader.getInt();
            result["right_userid"] = reader.getInt();

            reader.recordEnd();

            childrenResult[i] = result;
        }

        actionResult["Children_1"] = childrenResult;
    }
    public override ActionResult GetResponseData()
    {
        ActionResult[] result = actionResult["Children_1"] as ActionResult[];
        List<PlayerData.RecordData> records = new List<PlayerData.RecordData>();

        for (int i = 0; i < result.Length; i++)
        {
            PlayerData.RecordData record = new PlayerData.RecordData();
            record.battle_type = result[i].Get<int>("battle_type");
            record.battle_name = result[i].Get<string>("battle_name");
            record.battle_key = result[i].Get<string>("battle_key");
            // Some keys are renamed on the way: left_name becomes left_role_name, left_rank
            // becomes left_total_rank, watched_time becomes watchTimes, and left_win becomes the
            // int bLeftWin.
            record.left_role_name = result[i].Get<string>("left_name");
            record.right_role_name = result[i].Get<string>("right_name");
            record.nleft_score = result[i].Get<int>("left_score");
            record.nright_score = result[i].Get<int>("right_score");
            record.left_icon = result[i].Get<string>("left_icon");
            record.right_icon = result[i].Get<string>("right_icon");
            record.bLeftWin = result[i].Get<int>("left_win");
            record.left_animals = result[i].Get<string>("left_animals");
            record.right_animals = result[i].Get<string>("right_animals");
            record.battleTime = result[i].Get<long>("battle_time");
            record.watchTimes = result[i].Get<int>("watched_time");
            record.left_head_id = result[i].Get<int>("left_head_id");
            record.right_head_id = result[i].Get<int>("right_head_id");
            record.left_total_rank = result[i].Get<int>("left_rank");
            record.right_total_rank = result[i].Get<int>("right_rank");
            record.left_formation_power = result[i].Get<int>("left_formation_power");
            record.right_formation_power = result[i].Get<int>("right_formation_power");
            record.left_userid = result[i].Get<int>("left_userid");
            record.right_userid = result[i].Get<int>("right_userid");
            records.Add(record);
        }
        int recordType = actionResult.Get<int>("record_type");
        // A Friend reply leaves the stored records untouched, and the list built above is
        // discarded.
        if (recordType != (int)RecordAcquireType.Friend)
        {
            PlayerData.Instance.UpdateServerRecord(records);

            // ReverseWorldRecords is called only after UpdateServerRecord has stored the new list.
            PlayerData.Instance.ReverseWorldRecords();
        }
        // This event is sent for every record type, Friend included, so listeners still hear about
        // friend replies.
        SystemBasis<EventManager>.Instance.SendEvent(EventID.EID_UpdateReplays, new EventParamReplayUpdate { replay_type = recordType});
        return actionResult;
    }
}
