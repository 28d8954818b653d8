/*
 * Handles a battle invitation reply and routes it three ways. A call-back reply stores the
 * invitation in PlayerData and opens the waiting panel. A friend invite with a positive role id
 * opens the invite panel with a localized text and records the battle type and key. A world invite
 * posts a chat invitation instead. Both panels get the time left of a window of 10 and are skipped
 * once it has run out, and GetResponseData reads the actionResult that DecodePackage creates.
 */
using UnityEngine;
public class Action2013 : GameAction
{
	private ActionResult actionResult;

	public Action2013():base((int)ActionID.Action2013){
	}
	protected override void SendParameter(NetWriter writer, ActionParam actionParam)
	{
		writer.writeInt32("id", actionParam.Get<int>("id"));
        writer.writeInt32("battle_type", actionParam.Get<int>("battle_type"));
        writer.writeInt32("isFriendInvate", actionParam.Get<int>("isFriendInvate"));
	}
	protected override void DecodePackage(NetReader reader)
	{
        actionResult = new ActionResult();

        actionResult["id"] = reader.getInt();
        actionResult["name"] = reader.readString();
        actionResult["battle_key"] = reader.readString();
        actionResult["battle_type"] = reader.getInt();
        actionResult["timeDate"] = reader.getLong();
        actionResult["is_call_back"] = reader.getInt();
        actionResult["is_world_invite"] = reader.getInt();

    }
	public override ActionResult GetResponseData()
	{
        int roleID = actionResult.Get<int>("id");
        // is_call_back takes precedence: when it is positive, neither the role id nor the world
        // flag is checked.
        bool isCB = actionResult.Get<int>("is_call_back") > 0;
        bool isWorldInvate = actionResult.Get<int>("is_world_invite") > 0;
        if (isCB)
            {
                PlayerData.Instance.LastInviteBattleType = actionResult.Get<int>("battle_type");
                PlayerData.Instance.LastInviteBattleKey = actionResult.Get<string>("battle_key");
                PlayerData.Instance.LastInviteRoleID = actionResult.Get<int>("id");

                long timeStart = actionResult.Get<long>("timeDate");
                // Time left is 10 minus the truncated Util.GetDeltaTime(timeStart), so 3.7 gives
                // 7. A negative delta would exceed 10, so Mathf.Min caps it, and a result of 0 or
                // less suppresses the panel.
                int timeRemain = 10 - (int)Util.GetDeltaTime(timeStart);
                timeRemain = Mathf.Min(10, timeRemain);
                if (timeRemain > 0)
                    SystemBasis<EventManager>.Instance.SendEvent(EventID.EID_OpenWaitOthersInvitePanel, new EventTimeParam { time = timeRemain }, false);
            }
            else if (roleID > 0)
            {
                // Friend invites raise EID_GetFriendInvite before the panel opens; the world
                // branch skips that event.
                if (!isWorldInvate)
                {
                    SystemBasis<EventManager>.Instance.SendEvent(EventID.EID_GetFriendInvite, null);

                    long timeStart = actionResult.Get<long>("timeDate");
                    int timeRemain = 10 - (int)Util.GetDeltaTime(timeStart);
                    timeRemain = Mathf.Min(10, timeRemain);


                    int type = actionResult.Get<int>("battle_type");
                    int gameTypeID = type;
                    string gameType = Util.GetLanguageStr(20332);
                    // Types 7 and 11 pick their own labels; type 2 and any other type use the
                    // default label 20332.
                    switch (type)
                    {
                        case 7:
                            gameType = Util.GetLanguageStr(20334);
                            break;
                        case 11:
                            gameType = Util.GetLanguageStr(20333);
                            break;
                        case 2:
                            gameType = Util.GetLanguageStr(20332);
                            break;
                    }
                    string content = string.Format(Util.GetLanguageStr(20331), actionResult.Get<string>("name"), gameType);
                    if (timeRemain > 0)
                        SystemBasis<EventManager>.Instance.SendEvent(EventID.EID_OpenWaitInvitePanel, new EventOpenInvitePanel { content = content, time = timeRemain, type = gameTypeID }, false);

                    // Unlike the call-back branch, this branch does not set LastInviteRoleID.
                    PlayerData.Instance.LastInviteBattleType = gameTypeID;
                    PlayerData.Instance.LastInviteBattleKey = actionResult.Get<string>("battle_key");
                }
                else
                {
                    int battleType = actionResult.Get<int>("battle_type");
                    string playerWorldTalkString = Util.FormatChat(battleType == (int)GameType.Type2P ? WorldTalkType.Type2PInviteFriend : WorldTalkType.TypeAll4PInviteFriend,
                                                                    WorldTalkContentType.start, "00", Util.GetLanguageStr(10167));
                    // The key sent with the chat message is the own ID, battle key, type and a
                    // trailing 0 joined by ';'. For example, ID 5, key "k" and type 2 give
                    // "5;k;2;0".
                    string battle_key = PlayerData.Instance.ID + ";" + actionResult.Get<string>("battle_key") + ";" + battleType + ";" + 0;
                    NetManager.Instance.RequestUploadLog("Point07_" + ((GameType)battleType).ToString() + "_toWorld");
                    NetManager.Instance.SendWorldTalk(playerWorldTalkString, battle_key, (int)(battleType == (int)GameType.Type4PA ? WorldTalkType.TypeAll4PInviteFriend : WorldTalkType.Type2PInviteFriend),
                        GameDefines.SystemTalkBgIcon,
                        1);
                }
            }
		return actionResult;
	}
}
