/*
 * Changes the player's icon and head frame. GetResponseData applies each returned value only when
 * it is set: an empty icon name, or a head frame of 0 or less, keeps the current one.
 * EID_ChangeIcon is always raised afterwards.
 */
using UnityEngine;
public class Action2025 : GameAction
{
    private ActionResult actionResult;

    public Action2025()
        : base((int)ActionID.Action2025)
    {
    }
    protected override void SendParameter(NetWriter writer, ActionParam actionParam)
    {
        writer.writeString("str_icon", actionParam.Get<string>("str_icon"));
        writer.writeInt32("head_frame", actionParam.Get<int>("head_frame"));
    }
    protected override void DecodePackage(NetReader reader)
    {
        actionResult = new ActionResult();
        actionResult["str_icon"] = reader.readString();
        actionResult["headframe_id"] = reader.getInt();
    }
    public override ActionResult GetResponseData()
    {
        string iconName = actionResult.Get<string>("str_icon");
        if (iconName != string.Empty)
        {
            PlayerData.Instance.Icon = iconName;
            // The player-data refresh event with type 3 is sent only when the icon itself changed.
            SystemBasis<EventManager>.Instance.SendEvent(EventID.EID_RefreshPlayerDataUI, new Event_RefreshPlayerDataUI { type = 3 });
        }

        int headFrame = actionResult.Get<int>("headframe_id");

        if (headFrame > 0)
        {
            PlayerData.Instance.Headframe_ID = headFrame;
        }

        SystemBasis<EventManager>.Instance.SendEvent(EventID.EID_ChangeIcon, null);
        return actionResult;
    }
}
