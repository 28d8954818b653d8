/*
 * Hands PlayerData to an xLua Lua state so Lua scripts can read and write it. __Register first
 * builds the metatable that every PlayerData instance pushed to Lua will carry: between
 * BeginObjectRegister and EndObjectRegister it files accessor functions under the names Lua code
 * uses, readers in the getter table and writers in the setter table. It then builds the class
 * table behind CS.PlayerData, which has a single static reader, Instance. Each accessor, as
 * _g_get_Instance shows, does the same four steps: find the translator for its state, push its
 * result, turn any C# exception into a Lua error, and return the number of values pushed.
 */
using System;
using XLua;


namespace XLua.CSObjectWrap
{
    public partial class PlayerDataWrap
    {
        /// <summary>
        /// Hands PlayerData to Lua: the getters and setters of the wrap's parts on the metatable of every PlayerData
        /// object that goes to Lua, and CS.PlayerData, whose Instance gives the player's data.
        /// </summary>
        public static void __Register(IntPtr L)
        {
            // The translator belongs to this one Lua state L, and it converts values between C#
            // and Lua for that state. The same instance is passed to both registration phases
            // below.
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            // Both phases key on this type. The instance metatable is what the translator attaches
            // when it pushes a PlayerData object. The class table is what CS.PlayerData resolves
            // to in Lua.
            System.Type type = typeof(PlayerData);
            // This opens the instance tables. Every RegisterFunc call up to EndObjectRegister at
            // 229 fills them, so moving a registration below that line would leave it out of the
            // PlayerData metatable.
            Utils.BeginObjectRegister(type, L, translator);
            
            // With GETTER_IDX, a Lua read such as data.CurrentExp calls the paired function, which
            // pushes the value. The string is the only name Lua sees, so renaming the C# member
            // without changing the string leaves Lua code unaffected. Registration stores the
            // function by name in a table, so the order of these lines does not matter, and a name
            // registered twice keeps the later function.
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "CurrentExp", _g_get_CurrentExp);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "ShopLevel", _g_get_ShopLevel);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "ShopExp", _g_get_ShopExp);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "Lolipop", _g_get_Lolipop);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "Medal", _g_get_Medal);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "RmbDiamond", _g_get_RmbDiamond);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "ShareUrl", _g_get_ShareUrl);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "Lollipop_getToday", _g_get_Lollipop_getToday);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "Lollipop_getTotal", _g_get_Lollipop_getTotal);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "InitedTeach", _g_get_InitedTeach);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "OtherModeWinStreak", _g_get_OtherModeWinStreak);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "MaxWinStreak", _g_get_MaxWinStreak);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "CurWinStreak", _g_get_CurWinStreak);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "RandomFormationStr", _g_get_RandomFormationStr);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "OpenOneYuanPay", _g_get_OpenOneYuanPay);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "Seed", _g_get_Seed);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "Group", _g_get_Group);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "ShopGoodsList", _g_get_ShopGoodsList);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "TodayGainExpFromFight", _g_get_TodayGainExpFromFight);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "LastOthermodeAddTime", _g_get_LastOthermodeAddTime);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "MissionAwardCount", _g_get_MissionAwardCount);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "MissionAwardStr", _g_get_MissionAwardStr);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "SumBattleTimesFromBeginning", _g_get_SumBattleTimesFromBeginning);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "PurchaseVipLevel", _g_get_PurchaseVipLevel);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "VipData", _g_get_VipData);
            // From here through _worldTalkList at 126, every name also has a setter at 179–206, so
            // Lua can both read and assign these fields. The names above this line have no setter
            // in this registration, so through these tables Lua can only read them.
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "_leftFormation", _g_get__leftFormation);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "_rightFormation", _g_get__rightFormation);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "_leftLevel", _g_get__leftLevel);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "_rightLevel", _g_get__rightLevel);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "_leftAverageLevel", _g_get__leftAverageLevel);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "_rightAverageLevel", _g_get__rightAverageLevel);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "playerFormationsList", _g_get_playerFormationsList);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "enemyFormation", _g_get_enemyFormation);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "playerSelectMapID", _g_get_playerSelectMapID);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "enemyLevel", _g_get_enemyLevel);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "unlockMapCount", _g_get_unlockMapCount);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "enemyName", _g_get_enemyName);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "enemyGrade", _g_get_enemyGrade);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "teststring", _g_get_teststring);
            // The getter pushes whatever object the member holds at the moment of the read, and
            // the translator maps that C# object to a Lua value.
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "_rePlayBattleDataDic", _g_get__rePlayBattleDataDic);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "_rePlayKey", _g_get__rePlayKey);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "_leftIcon", _g_get__leftIcon);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "_leftScore", _g_get__leftScore);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "_leftName", _g_get__leftName);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "_leftheadframeID", _g_get__leftheadframeID);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "_leftUserID", _g_get__leftUserID);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "_rightIcon", _g_get__rightIcon);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "_rightScore", _g_get__rightScore);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "_rightName", _g_get__rightName);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "_rightheadframeID", _g_get__rightheadframeID);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "_rightUserID", _g_get__rightUserID);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "CurScreenShotIndex", _g_get_CurScreenShotIndex);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "_worldTalkList", _g_get__worldTalkList);
            
            // With SETTER_IDX, a Lua assignment such as data.Level = v calls the paired function,
            // which takes the new value from the Lua stack. The names from here through RankScore
            // at 178 have no getter in this registration, so Lua can assign them but cannot read
            // them back through these tables.
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "CentificateState", _s_set_CentificateState);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "Level", _s_set_Level);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "CurrentLevel", _s_set_CurrentLevel);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "IsSignInToday", _s_set_IsSignInToday);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "TodayAddMissionTimes", _s_set_TodayAddMissionTimes);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "TodayGetFreeAnimalTimes", _s_set_TodayGetFreeAnimalTimes);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "VipRest", _s_set_VipRest);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "CanGetFirstRechargeAwardState", _s_set_CanGetFirstRechargeAwardState);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "TodayRunAwayTimes", _s_set_TodayRunAwayTimes);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "TodayGoldBoardSumGet", _s_set_TodayGoldBoardSumGet);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "IsBanStrangerChat", _s_set_IsBanStrangerChat);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "AchieveRank", _s_set_AchieveRank);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "FavoriteAnimalID", _s_set_FavoriteAnimalID);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "Sex", _s_set_Sex);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "InvateRewardIdxByte", _s_set_InvateRewardIdxByte);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "InvateOthersCounts", _s_set_InvateOthersCounts);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "CoinFirstBuyNumber", _s_set_CoinFirstBuyNumber);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "RegisteTimeData", _s_set_RegisteTimeData);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "AskBuyVip", _s_set_AskBuyVip);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "TodayFreeBattleWinMoney", _s_set_TodayFreeBattleWinMoney);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "LastRefreshMissionTimeData", _s_set_LastRefreshMissionTimeData);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "NeedOpenMissionUI", _s_set_NeedOpenMissionUI);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "NeedOpenSignIn", _s_set_NeedOpenSignIn);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "TodayGavePlayerMoneyIDs", _s_set_TodayGavePlayerMoneyIDs);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "TodayBuyMoneyBoardTimes", _s_set_TodayBuyMoneyBoardTimes);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "GetSpendDiamondAwardNumber", _s_set_GetSpendDiamondAwardNumber);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "SignInDays", _s_set_SignInDays);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "LastGetMachineAwardTime", _s_set_LastGetMachineAwardTime);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "Stage_AI_IQ", _s_set_Stage_AI_IQ);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "FriendRank", _s_set_FriendRank);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "LastRefreshMachineEnergyTime", _s_set_LastRefreshMachineEnergyTime);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "LastMachineEnergy", _s_set_LastMachineEnergy);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "ExtraEnergyStr", _s_set_ExtraEnergyStr);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "AchieveIconStr", _s_set_AchieveIconStr);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "LastAward", _s_set_LastAward);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "LastInviteBattleType", _s_set_LastInviteBattleType);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "LastInviteBattleKey", _s_set_LastInviteBattleKey);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "LastInviteRoleID", _s_set_LastInviteRoleID);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "First7DaysSigninTimes", _s_set_First7DaysSigninTimes);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "Change_name_time", _s_set_Change_name_time);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "GiftIDList", _s_set_GiftIDList);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "PlayerGetGiftTimes", _s_set_PlayerGetGiftTimes);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "CurrtenGiftID", _s_set_CurrtenGiftID);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "LastChooseGiftTimedate", _s_set_LastChooseGiftTimedate);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "StartLimitShopTimeData", _s_set_StartLimitShopTimeData);
            // Diamond, Money and Exp are among the write-only names. A Lua script that needs to
            // read them back has no getter for them in this registration.
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "Diamond", _s_set_Diamond);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "Popularity", _s_set_Popularity);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "Money", _s_set_Money);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "Exp", _s_set_Exp);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "RankShopChangeCounts", _s_set_RankShopChangeCounts);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "RankScore", _s_set_RankScore);
            // This setter block, which runs through _worldTalkList at 206, repeats the getter
            // names 99–126 in the same order, making those fields readable and writable from Lua.
            // If a field is added to one block but not the other, it becomes one-way.
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "_leftFormation", _s_set__leftFormation);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "_rightFormation", _s_set__rightFormation);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "_leftLevel", _s_set__leftLevel);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "_rightLevel", _s_set__rightLevel);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "_leftAverageLevel", _s_set__leftAverageLevel);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "_rightAverageLevel", _s_set__rightAverageLevel);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "playerFormationsList", _s_set_playerFormationsList);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "enemyFormation", _s_set_enemyFormation);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "playerSelectMapID", _s_set_playerSelectMapID);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "enemyLevel", _s_set_enemyLevel);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "unlockMapCount", _s_set_unlockMapCount);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "enemyName", _s_set_enemyName);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "enemyGrade", _s_set_enemyGrade);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "teststring", _s_set_teststring);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "_rePlayBattleDataDic", _s_set__rePlayBattleDataDic);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "_rePlayKey", _s_set__rePlayKey);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "_leftIcon", _s_set__leftIcon);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "_leftScore", _s_set__leftScore);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "_leftName", _s_set__leftName);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "_leftheadframeID", _s_set__leftheadframeID);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "_leftUserID", _s_set__leftUserID);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "_rightIcon", _s_set__rightIcon);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "_rightScore", _s_set__rightScore);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "_rightName", _s_set__rightName);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "_rightheadframeID", _s_set__rightheadframeID);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "_rightUserID", _s_set__rightUserID);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "CurScreenShotIndex", _s_set_CurScreenShotIndex);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "_worldTalkList", _s_set__worldTalkList);
            // From _zanList through _requestAddFriendList, the names are write-only again. None of
            // them appears in the getter block.
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "_zanList", _s_set__zanList);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "blackDic", _s_set_blackDic);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "groupGiftList", _s_set_groupGiftList);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "watchVideoTimeDateList", _s_set_watchVideoTimeDateList);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "canTalkTimeData", _s_set_canTalkTimeData);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "festivalMoney", _s_set_festivalMoney);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "festivalMoneyTotalUse", _s_set_festivalMoneyTotalUse);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "SilverOutSea", _s_set_SilverOutSea);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "ThisWeakUseSilver", _s_set_ThisWeakUseSilver);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "relaxWinCountFromBeginning", _s_set_relaxWinCountFromBeginning);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "relaxLoseCountFromBeginning", _s_set_relaxLoseCountFromBeginning);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "_last_season_score", _s_set__last_season_score);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "_last_season_rank", _s_set__last_season_rank);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "_today_share_pic_times", _s_set__today_share_pic_times);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "ResourceReturnState", _s_set_ResourceReturnState);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "RankAndRelaxWinTimesToday", _s_set_RankAndRelaxWinTimesToday);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "_newActorDic", _s_set__newActorDic);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "_newBoardDic", _s_set__newBoardDic);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "_actorListPriticeMode", _s_set__actorListPriticeMode);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "_boardListPriticeMode", _s_set__boardListPriticeMode);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "_requestAddFriendList", _s_set__requestAddFriendList);
            
            // This closes the instance registration and installs the filled tables on the
            // PlayerData metatable, so objects pushed to Lua after this point resolve their keys
            // through them.
            Utils.EndObjectRegister(type, L, translator);

            // The class phase is separate from the instance phase. What is registered here sits on
            // the type table that Lua reaches as CS.PlayerData, not on the objects themselves.
            Utils.BeginClassRegister(type, L, translator);
            // CLS_GETTER_IDX makes Instance a static read: evaluating CS.PlayerData.Instance in
            // Lua calls _g_get_Instance. The object that call returns then carries the instance
            // metatable built above.
            Utils.RegisterFunc(L, Utils.CLS_GETTER_IDX, "Instance", _g_get_Instance);
            // This must pair with BeginClassRegister at 231 to finish the class table. It is the
            // final step of __Register.
            Utils.EndClassRegister(type, L, translator);
        }
        
        /// <summary>
        /// The attribute allows a static C# method to be handed to native Lua as a lua_CSFunction
        /// callback on ahead-of-time compiled platforms, where Lua calls it directly with only the
        /// state pointer.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _g_get_Instance(IntPtr L)
        {
            // The try covers both the translator lookup and the push. Any exception is therefore
            // reported to Lua and does not unwind through the native Lua call.
            try
            {
            	// The callback is static and receives only L, so it looks up the translator again
            	// on every call instead of keeping one.
            	ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                // This pushes the current PlayerData.Instance onto the Lua stack as a Lua value
                // carrying the PlayerData metatable. If Instance is null, xLua's Push places nil
                // on the stack instead.
                translator.Push(L, PlayerData.Instance);
            } 
            catch (System.Exception gen_e)
            {
                // The exception's full text, prefixed with "c# exception:", becomes a Lua error
                // raised at the Lua call site. The return value of luaL_error is passed back in
                // place of a result count.
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }
            // On success the callback returns 1, telling Lua that exactly one value, the one
            // pushed at 242, is the result of the read.
            return 1;
        }
    }
}
