/*
 * Lets Lua scripts assign members of a PlayerData object. Every static method here is a
 * Lua-callable C function with the same shape: it finds the ObjectTranslator bound to the calling
 * Lua state, takes the target object from stack slot 1, converts slot 2 to the member's type and
 * assigns it. The methods keep no state of their own; the translator is looked up again on each
 * call. Any exception, whether from the lookup, the cast or the member's setter, is raised as a
 * Lua error, and otherwise no values go back to Lua.
 */
using System;
using System.Collections.Generic;
using XLua.LuaDLL;
using LuaAPI = XLua.LuaDLL.Lua;

namespace XLua.CSObjectWrap
{
    public partial class PlayerDataWrap
    {
        /// <summary>
        /// CentificateState setter, and the template every setter below follows.
        /// MonoPInvokeCallback marks this static method as one that native code may call through a
        /// lua_CSFunction pointer. Ahead-of-time compiled Mono and IL2CPP builds need that mark for
        /// such callbacks, so it must stay on each setter.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        
        static int _s_set_CentificateState(IntPtr L)
        {
            // The whole body sits in the try, including the translator lookup and the member's own
            // setter. A managed exception must not unwind through the native Lua frames that
            // invoked this method, so every failure is handed back to Lua in the catch instead.
            try
            {
                // The pool maps the raw Lua state pointer to its translator, so nothing is cached
                // between calls and the method serves whichever state invoked it.
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                // Slot 1 holds the object being written to and slot 2 the new value. If slot 1
                // holds another C# type the cast throws InvalidCastException, which becomes a Lua
                // error. If it yields null, the assignment below throws instead and is reported
                // the same way.
                PlayerData obj = (PlayerData)translator.FastGetCSObj(L, 1);
                // No type check is made on slot 2. Whatever Lua holds there is passed through
                // xlua_tointeger, so a wrong-typed value is converted rather than rejected.
                obj.CentificateState = LuaAPI.xlua_tointeger(L, 2);
            }
            catch(System.Exception e)
            {
                // luaL_error raises a Lua error and does not return normally; the return only
                // satisfies the C# compiler. The message is the prefix followed by e.ToString(),
                // so Lua sees the exception type, text and managed stack trace, e.g. "c#
                // exception:System.InvalidCastException: ...".
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            // Zero is the count of results pushed for Lua; a setter leaves nothing on the stack
            // for its caller.
            return 0;
        }
        
        /// <summary>
        /// Level is written exactly as received. This wrapper applies no range check, so a Lua
        /// value of -5 reaches the member as -5 unless the member itself rejects it.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        
        static int _s_set_Level(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                PlayerData obj = (PlayerData)translator.FastGetCSObj(L, 1);
                // The right-hand read is evaluated before the assignment, so an exception while
                // converting slot 2 leaves the member holding its earlier value.
                obj.Level = LuaAPI.xlua_tointeger(L, 2);
            }
            catch(System.Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            return 0;
        }
        
        /// <summary>
        /// CurrentLevel is written independently of Level. Setting one through these wrappers
        /// leaves the other unchanged, so Lua code that needs both kept in step must call both
        /// setters.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        
        static int _s_set_CurrentLevel(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                PlayerData obj = (PlayerData)translator.FastGetCSObj(L, 1);
                obj.CurrentLevel = LuaAPI.xlua_tointeger(L, 2);
            }
            catch(System.Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            return 0;
        }
        
        /// <summary>
        /// First boolean setter. lua_toboolean follows Lua truthiness, not numeric value: nil and
        /// false give false, while 0, an empty string or any table give true. Passing 0 from Lua
        /// therefore sets the flag to true.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        
        static int _s_set_IsSignInToday(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                PlayerData obj = (PlayerData)translator.FastGetCSObj(L, 1);
                obj.IsSignInToday = LuaAPI.lua_toboolean(L, 2);
            }
            catch(System.Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            return 0;
        }
        
        /// <summary>
        /// Counters like this one are overwritten, not added to. To go from 2 to 3, Lua must read
        /// the current value, add one and write 3 back through this setter.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        
        static int _s_set_TodayAddMissionTimes(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                PlayerData obj = (PlayerData)translator.FastGetCSObj(L, 1);
                obj.TodayAddMissionTimes = LuaAPI.xlua_tointeger(L, 2);
            }
            catch(System.Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            return 0;
        }
        
        /// <summary>
        /// A Lua float also goes to xlua_tointeger, so that reader's conversion rules, not this
        /// wrapper, decide what a fractional value such as 2.5 becomes.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        
        static int _s_set_TodayGetFreeAnimalTimes(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                PlayerData obj = (PlayerData)translator.FastGetCSObj(L, 1);
                obj.TodayGetFreeAnimalTimes = LuaAPI.xlua_tointeger(L, 2);
            }
            catch(System.Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            return 0;
        }


        
        /// <summary>
        /// This is the only int[] member. An array is not a Lua primitive, so the translator's
        /// general GetObject conversion builds the value for the int[] type. The cast then checks
        /// the result, and a result of another type throws InvalidCastException and is reported
        /// like any other failure.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        
        static int _s_set_VipRest(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                PlayerData obj = (PlayerData)translator.FastGetCSObj(L, 1);
                // No length check is made, so an array of any length, including zero, is stored as
                // given.
                obj.VipRest = (int[])translator.GetObject(L, 2, typeof(int[]));
            }
            catch(System.Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            return 0;
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        
        static int _s_set_CanGetFirstRechargeAwardState(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                PlayerData obj = (PlayerData)translator.FastGetCSObj(L, 1);
                obj.CanGetFirstRechargeAwardState = LuaAPI.xlua_tointeger(L, 2);
            }
            catch(System.Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            return 0;
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        
        static int _s_set_TodayRunAwayTimes(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                PlayerData obj = (PlayerData)translator.FastGetCSObj(L, 1);
                obj.TodayRunAwayTimes = LuaAPI.xlua_tointeger(L, 2);
            }
            catch(System.Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            return 0;
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        
        static int _s_set_TodayGoldBoardSumGet(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                PlayerData obj = (PlayerData)translator.FastGetCSObj(L, 1);
                obj.TodayGoldBoardSumGet = LuaAPI.xlua_tointeger(L, 2);
            }
            catch(System.Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            return 0;
        }
        
        /// <summary>
        /// When Lua passes nil, or calls with no second argument, lua_toboolean sees a false value
        /// and the flag is cleared. This setter has no way to leave the flag unchanged.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        
        static int _s_set_IsBanStrangerChat(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                PlayerData obj = (PlayerData)translator.FastGetCSObj(L, 1);
                obj.IsBanStrangerChat = LuaAPI.lua_toboolean(L, 2);
            }
            catch(System.Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            return 0;
        }
        
        /// <summary>
        /// AchieveRank is an ObscuredInt, a struct from the CodeStage anti-cheat library rather
        /// than a plain int. Slot 2 therefore goes through the translator's typed Get overload
        /// instead of xlua_tointeger.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        
        static int _s_set_AchieveRank(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                PlayerData obj = (PlayerData)translator.FastGetCSObj(L, 1);
                // Declared before the call because Get fills it through an out parameter.
                CodeStage.AntiCheat.ObscuredTypes.ObscuredInt achieveRank;
                // Get writes the converted value into the local. Any exception it raises is caught
                // below and reported to Lua like the others.
                translator.Get(L, 2, out achieveRank);
                // The member is assigned only after Get returns, so a failed conversion leaves
                // AchieveRank untouched.
                obj.AchieveRank = achieveRank;
            }
            catch(System.Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            return 0;
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        
        static int _s_set_FavoriteAnimalID(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                PlayerData obj = (PlayerData)translator.FastGetCSObj(L, 1);
                obj.FavoriteAnimalID = LuaAPI.xlua_tointeger(L, 2);
            }
            catch(System.Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            return 0;
        }
        
        /// <summary>
        /// Read as a plain integer. No set of allowed codes is enforced here, so any int reaches
        /// the member.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        
        static int _s_set_Sex(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                PlayerData obj = (PlayerData)translator.FastGetCSObj(L, 1);
                obj.Sex = LuaAPI.xlua_tointeger(L, 2);
            }
            catch(System.Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            return 0;
        }
        
        /// <summary>
        /// Read with the 32-bit integer reader, so a value such as 300 passes through this wrapper
        /// unchanged; any narrowing is up to the member itself.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        
        static int _s_set_InvateRewardIdxByte(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                PlayerData obj = (PlayerData)translator.FastGetCSObj(L, 1);
                obj.InvateRewardIdxByte = LuaAPI.xlua_tointeger(L, 2);
            }
            catch(System.Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            return 0;
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        
        static int _s_set_InvateOthersCounts(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                PlayerData obj = (PlayerData)translator.FastGetCSObj(L, 1);
                obj.InvateOthersCounts = LuaAPI.xlua_tointeger(L, 2);
            }
            catch(System.Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            return 0;
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        
        static int _s_set_CoinFirstBuyNumber(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                PlayerData obj = (PlayerData)translator.FastGetCSObj(L, 1);
                obj.CoinFirstBuyNumber = LuaAPI.xlua_tointeger(L, 2);
            }
            catch(System.Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            return 0;
        }
        
        /// <summary>
        /// First member read with lua_toint64, which keeps the full 64-bit range. A value such as
        /// 5,000,000,000 survives here, while the 32-bit xlua_tointeger used by most setters could
        /// not hold it.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        
        static int _s_set_RegisteTimeData(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                PlayerData obj = (PlayerData)translator.FastGetCSObj(L, 1);
                obj.RegisteTimeData = LuaAPI.lua_toint64(L, 2);
            }
            catch(System.Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            return 0;
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        
        static int _s_set_AskBuyVip(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                PlayerData obj = (PlayerData)translator.FastGetCSObj(L, 1);
                obj.AskBuyVip = LuaAPI.xlua_tointeger(L, 2);
            }
            catch(System.Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            return 0;
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        
        static int _s_set_TodayFreeBattleWinMoney(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                PlayerData obj = (PlayerData)translator.FastGetCSObj(L, 1);
                obj.TodayFreeBattleWinMoney = LuaAPI.xlua_tointeger(L, 2);
            }
            catch(System.Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            return 0;
        }
        
        /// <summary>
        /// Like RegisteTimeData, this member takes the 64-bit reader. The reader has to match the
        /// member's type, so this call must not be switched to the integer reader used by its
        /// neighbours.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        
        static int _s_set_LastRefreshMissionTimeData(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                PlayerData obj = (PlayerData)translator.FastGetCSObj(L, 1);
                obj.LastRefreshMissionTimeData = LuaAPI.lua_toint64(L, 2);
            }
            catch(System.Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            return 0;
        }
        
        /// <summary>
        /// Another flag. As with the other boolean setters, Lua must pass false or nil to clear it,
        /// because a numeric 0 counts as true.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        
        static int _s_set_NeedOpenMissionUI(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                PlayerData obj = (PlayerData)translator.FastGetCSObj(L, 1);
                obj.NeedOpenMissionUI = LuaAPI.lua_toboolean(L, 2);
            }
            catch(System.Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            return 0;
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        
        static int _s_set_NeedOpenSignIn(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                PlayerData obj = (PlayerData)translator.FastGetCSObj(L, 1);
                obj.NeedOpenSignIn = LuaAPI.lua_toboolean(L, 2);
            }
            catch(System.Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            return 0;
        }
        
        /// <summary>
        /// lua_tostring follows Lua's lua_tolstring rules: a string is read as it is, and a Lua
        /// number is first turned into its text, so 42 arrives as "42".
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        
        static int _s_set_TodayGavePlayerMoneyIDs(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                PlayerData obj = (PlayerData)translator.FastGetCSObj(L, 1);
                // The text is stored without parsing or validation. Any structure inside it is
                // interpreted only by code that later reads the member.
                obj.TodayGavePlayerMoneyIDs = LuaAPI.lua_tostring(L, 2);
            }
            catch(System.Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            return 0;
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        
        static int _s_set_TodayBuyMoneyBoardTimes(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                PlayerData obj = (PlayerData)translator.FastGetCSObj(L, 1);
                obj.TodayBuyMoneyBoardTimes = LuaAPI.xlua_tointeger(L, 2);
            }
            catch(System.Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            return 0;
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        
        static int _s_set_GetSpendDiamondAwardNumber(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                PlayerData obj = (PlayerData)translator.FastGetCSObj(L, 1);
                obj.GetSpendDiamondAwardNumber = LuaAPI.xlua_tointeger(L, 2);
            }
            catch(System.Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            return 0;
        }
        
        /// <summary>
        /// SignInDays is stored as given. This setter does not change IsSignInToday or
        /// First7DaysSigninTimes, which have their own wrappers and must be written separately.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        
        static int _s_set_SignInDays(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                PlayerData obj = (PlayerData)translator.FastGetCSObj(L, 1);
                obj.SignInDays = LuaAPI.xlua_tointeger(L, 2);
            }
            catch(System.Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            return 0;
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        
        static int _s_set_LastGetMachineAwardTime(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                PlayerData obj = (PlayerData)translator.FastGetCSObj(L, 1);
                obj.LastGetMachineAwardTime = LuaAPI.lua_toint64(L, 2);
            }
            catch(System.Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            return 0;
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        
        static int _s_set_Stage_AI_IQ(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                PlayerData obj = (PlayerData)translator.FastGetCSObj(L, 1);
                obj.Stage_AI_IQ = LuaAPI.xlua_tointeger(L, 2);
            }
            catch(System.Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            return 0;
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        
        static int _s_set_FriendRank(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                PlayerData obj = (PlayerData)translator.FastGetCSObj(L, 1);
                obj.FriendRank = LuaAPI.xlua_tointeger(L, 2);
            }
            catch(System.Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            return 0;
        }
        
        /// <summary>
        /// LastRefreshMachineEnergyTime uses the 64-bit reader, while LastMachineEnergy just below
        /// uses the 32-bit one. Each reader is chosen by the member's type, so the two calls must
        /// not be swapped when these setters are edited.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        
        static int _s_set_LastRefreshMachineEnergyTime(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                PlayerData obj = (PlayerData)translator.FastGetCSObj(L, 1);
                obj.LastRefreshMachineEnergyTime = LuaAPI.lua_toint64(L, 2);
            }
            catch(System.Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            return 0;
        }
        

        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        
        static int _s_set_LastMachineEnergy(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                PlayerData obj = (PlayerData)translator.FastGetCSObj(L, 1);
                obj.LastMachineEnergy = LuaAPI.xlua_tointeger(L, 2);
            }
            catch(System.Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            return 0;
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        
        static int _s_set_ExtraEnergyStr(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                PlayerData obj = (PlayerData)translator.FastGetCSObj(L, 1);
                obj.ExtraEnergyStr = LuaAPI.lua_tostring(L, 2);
            }
            catch(System.Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            return 0;
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        
        static int _s_set_AchieveIconStr(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                PlayerData obj = (PlayerData)translator.FastGetCSObj(L, 1);
                obj.AchieveIconStr = LuaAPI.lua_tostring(L, 2);
            }
            catch(System.Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            return 0;
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        
        static int _s_set_LastAward(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                PlayerData obj = (PlayerData)translator.FastGetCSObj(L, 1);
                obj.LastAward = LuaAPI.xlua_tointeger(L, 2);
            }
            catch(System.Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            return 0;
        }
        
        /// <summary>
        /// The three LastInvite setters are independent calls. Changing LastInviteBattleType does
        /// not update LastInviteBattleKey or LastInviteRoleID, so Lua must write all three to keep
        /// them consistent.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        
        static int _s_set_LastInviteBattleType(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                PlayerData obj = (PlayerData)translator.FastGetCSObj(L, 1);
                obj.LastInviteBattleType = LuaAPI.xlua_tointeger(L, 2);
            }
            catch(System.Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            return 0;
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        
        static int _s_set_LastInviteBattleKey(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                PlayerData obj = (PlayerData)translator.FastGetCSObj(L, 1);
                // The key travels as text. A numeric key passed from Lua therefore arrives as its
                // decimal string, e.g. 1001 is stored as "1001".
                obj.LastInviteBattleKey = LuaAPI.lua_tostring(L, 2);
            }
            catch(System.Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            return 0;
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        
        static int _s_set_LastInviteRoleID(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                PlayerData obj = (PlayerData)translator.FastGetCSObj(L, 1);
                obj.LastInviteRoleID = LuaAPI.xlua_tointeger(L, 2);
            }
            catch(System.Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            return 0;
        }
        

        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        
        static int _s_set_First7DaysSigninTimes(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                PlayerData obj = (PlayerData)translator.FastGetCSObj(L, 1);
                obj.First7DaysSigninTimes = LuaAPI.xlua_tointeger(L, 2);
            }
            catch(System.Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            return 0;
        }
        
        /// <summary>
        /// Unlike the members read with lua_toint64, this one goes through the 32-bit integer
        /// reader, so its target must accept an int and values outside that range cannot be passed
        /// through it.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        
        static int _s_set_Change_name_time(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                PlayerData obj = (PlayerData)translator.FastGetCSObj(L, 1);
                obj.Change_name_time = LuaAPI.xlua_tointeger(L, 2);
            }
            catch(System.Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            return 0;
        }
        
        /// <summary>
        /// List&lt;int&gt; is another reference type that the raw Lua readers cannot build. The
        /// translator converts slot 2 for that exact type before the cast.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        
        static int _s_set_GiftIDList(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                PlayerData obj = (PlayerData)translator.FastGetCSObj(L, 1);
                // The converted list replaces the member's current value as a whole; nothing is
                // merged into an earlier list.
                obj.GiftIDList = (System.Collections.Generic.List<int>)translator.GetObject(L, 2, typeof(System.Collections.Generic.List<int>));
            }
            catch(System.Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            return 0;
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        
        static int _s_set_PlayerGetGiftTimes(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                PlayerData obj = (PlayerData)translator.FastGetCSObj(L, 1);
                obj.PlayerGetGiftTimes = LuaAPI.xlua_tointeger(L, 2);
            }
            catch(System.Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            return 0;
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        
        static int _s_set_CurrtenGiftID(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                PlayerData obj = (PlayerData)translator.FastGetCSObj(L, 1);
                obj.CurrtenGiftID = LuaAPI.xlua_tointeger(L, 2);
            }
            catch(System.Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            return 0;
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        
        static int _s_set_LastChooseGiftTimedate(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                PlayerData obj = (PlayerData)translator.FastGetCSObj(L, 1);
                obj.LastChooseGiftTimedate = LuaAPI.lua_toint64(L, 2);
            }
            catch(System.Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            return 0;
        }
        
        /// <summary>
        /// StartLimitShopTimeData is the last member in this file read with lua_toint64; every
        /// setter after it uses the 32-bit integer reader.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        
        static int _s_set_StartLimitShopTimeData(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                PlayerData obj = (PlayerData)translator.FastGetCSObj(L, 1);
                obj.StartLimitShopTimeData = LuaAPI.lua_toint64(L, 2);
            }
            catch(System.Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            return 0;
        }   
        
        /// <summary>
        /// Diamond is set to an absolute amount, not changed by a difference. No lower or upper
        /// bound is applied here, so a negative amount from Lua is stored as given unless the
        /// member's own setter objects.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        
        static int _s_set_Diamond(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                PlayerData obj = (PlayerData)translator.FastGetCSObj(L, 1);
                obj.Diamond = LuaAPI.xlua_tointeger(L, 2);
            }
            catch(System.Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            return 0;
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        
        static int _s_set_Popularity(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                PlayerData obj = (PlayerData)translator.FastGetCSObj(L, 1);
                obj.Popularity = LuaAPI.xlua_tointeger(L, 2);
            }
            catch(System.Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            return 0;
        }
        
        /// <summary>
        /// Money is written by its own call, and nothing in this wrapper ties it to Diamond or
        /// Popularity.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        
        static int _s_set_Money(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                PlayerData obj = (PlayerData)translator.FastGetCSObj(L, 1);
                obj.Money = LuaAPI.xlua_tointeger(L, 2);
            }
            catch(System.Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            return 0;
        }
        
        /// <summary>
        /// Exp is written separately from Level. This wrapper derives nothing else from the new
        /// value, so any level change must come from another call.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        
        static int _s_set_Exp(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                PlayerData obj = (PlayerData)translator.FastGetCSObj(L, 1);
                obj.Exp = LuaAPI.xlua_tointeger(L, 2);
            }
            catch(System.Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            return 0;
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        
        static int _s_set_RankShopChangeCounts(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                PlayerData obj = (PlayerData)translator.FastGetCSObj(L, 1);
                obj.RankShopChangeCounts = LuaAPI.xlua_tointeger(L, 2);
            }
            catch(System.Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            return 0;
        }
        
        /// <summary>
        /// RankScore is set independently of RankShopChangeCounts. As with every setter here, a
        /// value that fails conversion throws before the assignment, which leaves the earlier score
        /// in place.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        
        static int _s_set_RankScore(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                PlayerData obj = (PlayerData)translator.FastGetCSObj(L, 1);
                obj.RankScore = LuaAPI.xlua_tointeger(L, 2);
            }
            catch(System.Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            return 0;
        }
    }
}
