/*
 * Downloads the mailbox and rebuilds the local mail list from it. DecodePackage reads a count and
 * then that many mail records, storing them as an array under Children_1. GetResponseData clears
 * PlayerData's mails, turns each record and its parsed rewards into a PlayerData.UpdateMail call,
 * and finally raises EID_UpdateMails with deletedMail 0.
 */
using System;
public class Action2018 : GameAction
{
    private ActionResult actionResult;

    public Action2018() : base((int)ActionID.Action2018)
    {
    }
    protected override void SendParameter(NetWriter writer, ActionParam actionParam)
    {

    }
    protected override void DecodePackage(NetReader reader)
    {
        actionResult = new ActionResult();
        int resultCount = reader.getInt();

        ActionResult[] childrenResult = new ActionResult[resultCount];

        for (int i = 0; i < resultCount; i++)
        {
            ActionResult result = new ActionResult();
            // The reads are positional, so their order here fixes which value lands under which
            // key; swapping two of them would mislabel both.
            reader.recordBegin();
            
            result["mail_id"] = reader.getInt();
            result["title"] = reader.readString();
            result["msg"] = reader.readString();
            result["mail_send_time"] = reader.getLong();
            result["mail_is_saw"] = reader.getInt();
            result["mail_rewards_str"] = reader.readString();
            result["mail_from"] = reader.readString();
            
            reader.recordEnd();

            childrenResult[i] = result;
        }

        actionResult["Children_1"] = childrenResult;
    }
    public override ActionResult GetResponseData()
    {
        ActionResult[] result = actionResult[ "Children_1"] as ActionResult[];

        // Clearing first means that mails missing from this reply disappear locally instead of
        // lingering beside the new list.
        PlayerData.Instance.ClearMails();
        for (int i = 0; i < result.Length; i++)
        {
            PlayerData.MailData mailData = new PlayerData.MailData();
            mailData.mailID = result[i].Get<int>("mail_id");
            mailData.mailSendTime = result[i].Get<long>("mail_send_time");

            mailData.mailMsg = result[i].Get<string>("msg");
            mailData.mailFrom = result[i].Get<string>("mail_from");
            // Only 1 marks a mail as read; any other value leaves it unread.
            mailData.mailReaded = result[i].Get<int>("mail_is_saw") == 1;
            mailData.mailTitle = result[i].Get<string>("title");

            string rewards = result[i].Get<string>("mail_rewards_str");
            if (rewards != null && rewards != string.Empty)
            {
                // Rewards are ';'-separated "itemID,count" pairs, so "101,3;205,1" gives item 101
                // x3 and item 205 x1. Each pair must hold two integers, or the indexing or
                // int.Parse throws.
                string[] info = result[i].Get<string>("mail_rewards_str").Split(';');
                for (int j = 0; j < info.Length; j++)
                {
                    string[] reward = info[j].Split(',');

                    PlayerData.MailData.MailReward mailReward = new PlayerData.MailData.MailReward
                    {
                        itemID = int.Parse(reward[0]),
                        count = int.Parse(reward[1])
                    };
                    mailData.mailRewards.Add(mailReward);
                }
            }


            PlayerData.Instance.UpdateMail(mailData.mailID,
                    mailData.mailTitle,
                    mailData.mailMsg,
                    mailData.mailFrom,
                    mailData.mailRewards,
                    mailData.mailSendTime,
                    mailData.mailReaded
                    );
        }
        SystemBasis<EventManager>.Instance.SendEvent(EventID.EID_UpdateMails, new EventParam_UpdateMail { deletedMail = 0 });

        return actionResult;
    }
}
