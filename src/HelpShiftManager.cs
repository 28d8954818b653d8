/*
 * Wraps the Helpshift SDK: Init installs it and stores the instance, LoginIn registers the current
 * player once, ShowFAQs opens the FAQ screen with player metadata, and Release logs out. Every
 * public method returns early when GameDefines.BAN_HELPSHIFT is set. Otherwise Init must run
 * first, because the others use the instance it stores.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Helpshift;


public class HelpshiftManager : SystemBasis<HelpshiftManager>
{

    private Helpshift.HelpshiftSdk help;
    // Replace with your API Key:
    string apiKey = "YOUR_HELPSHIFT_API_KEY";
    // Replace with your Domain Name:
    string domainName = "support.example";
    // Replace with your App ID
    string appID = "YOUR_HELPSHIFT_APP_ID";


    /// <summary>
    /// Keeps LoginIn to one login; Release clears it so a later LoginIn logs in again.
    /// </summary>
    bool isLoginIn = false;

    public void ShowFAQs ()
    {
        if (GameDefines.BAN_HELPSHIFT)
        {
            return;
        }
        //自定义标签
        Dictionary<string, object> userConfig = new Dictionary<string, object>();
        // Values mix strings and numbers: paid is TotalPurchaseRMB divided by 6.7088 to two
        // decimals (67.088 gives "10.00"), activedays is fractional days since registration.
        Dictionary<string, object> customMetaData = new Dictionary<string, object>();

        userConfig.Add("enableContactUs", "always");

        //服务器ID
        customMetaData.Add("server", PlayerData.Instance.curServerName);
        //玩家付费金额-卡牌等价金额
        customMetaData.Add("paid", (PlayerData.Instance.TotalPurchaseRMB / 6.7088f).ToString("F2"));
        //玩家等级
        customMetaData.Add("level", PlayerData.Instance.Level);
        //玩家权限账号
        customMetaData.Add("rank", PlayerData.Instance.Group);
        //账号活跃天数
        customMetaData.Add("activedays", (Util.GetCurrentDateTime() - new DateTime(PlayerData.Instance.RegisteTimeData)).TotalDays);
        //玩家好友数量
        customMetaData.Add("numberoffriends", PlayerData.Instance.server_friends.Count);
        //玩家ID
        customMetaData.Add("playerid", PlayerData.Instance.ID);

        // The metadata goes nested under this key in the config passed to showFAQs.
        userConfig.Add("hs-custom-metadata", customMetaData);
        help.showFAQs(userConfig);
    }

    public override void Init()
    {
        base.Init();
        if (GameDefines.BAN_HELPSHIFT)
        {
            return;
        }

        help = Helpshift.HelpshiftSdk.getInstance();

        Dictionary<string, object> installConfig = new Dictionary<string, object>();
        installConfig.Add("notificationIcon", "app_icon");
        installConfig.Add("unityGameObject", "UIRoot");

        help.install(apiKey, domainName, appID, installConfig);
    }

    public void LoginIn()
    {
        if (GameDefines.BAN_HELPSHIFT)
        {
            return;
        }

        if (isLoginIn)
        {
            return;
        }

        string userIdentifier = string.Empty;
        string userEmail = string.Empty;

        // Combining BlockId_logic with the player ID makes the same ID under another BlockId_logic
        // a different Helpshift user.
        userIdentifier = "main.aspx?userid=" + GameDefines.BlockId_logic + "_" + PlayerData.Instance.ID;
        userEmail = PlayerData.Instance.userEmail; ;

        HelpshiftUser user = new HelpshiftUser.Builder(userIdentifier, userEmail).setName(PlayerData.Instance.Name).build();

        help.login(user);
        isLoginIn = true;
    }

    public override void Release()
    {
        base.Release();
        if (GameDefines.BAN_HELPSHIFT)
        {
            return;
        }

        help.logout();
        isLoginIn = false;
    }
}
