/*
 * Gives Lua scripts read access to PlayerData members through static callbacks that native Lua
 * code calls with a state pointer L. Every getter follows one path. It finds the ObjectTranslator
 * tied to L, takes the PlayerData from stack slot 1, pushes one member onto the Lua stack and
 * returns 1. Integers, 64-bit integers, floating numbers, booleans and strings use direct LuaDLL
 * pushes, and all other values go through translator.Push. No state is kept between calls, and any
 * C# exception becomes a Lua error instead of crossing into native code.
 */
using System;
using XLua;


namespace XLua.CSObjectWrap
{
    public partial class PlayerDataWrap
    {
        
        /// <summary>
        /// The attribute lets this static method be handed to the native Lua runtime as a
        /// lua_CSFunction under AOT builds such as IL2CPP. A getter without it, or an instance
        /// method, could not serve as that callback there.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _g_get_CurrentExp(IntPtr L)
        {
            // The whole body is guarded because an exception escaping into the native Lua caller
            // could not be handled by Lua. The catch below turns it into a Lua error instead.
            try
            {
            	// The translator is looked up from L on every call rather than cached, so the
            	// getter serves whichever Lua state invoked it.
            	ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			    // Stack slot 1 holds the object the member is read from. If that slot holds
			    // another C# type, the cast throws InvalidCastException. If it yields null,
			    // reading the member throws NullReferenceException. Both cases end in the catch.
			    PlayerData gen_to_be_invoked = (PlayerData)translator.FastGetCSObj(L, 1);
                // The value goes to Lua as an integer, so a CurrentExp of 250 reads as 250 in Lua
                // rather than as a floating number.
                LuaDLL.Lua.xlua_pushinteger(L, gen_to_be_invoked.CurrentExp);
            } 
            catch (System.Exception gen_e)
            {
                // luaL_error raises a Lua error and does not return normally. The message is this
                // prefix plus the exception's ToString, for example "c#
                // exception:System.NullReferenceException: ..." followed by the stack trace.
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }
            // Returning 1 tells Lua that exactly one value, the one pushed above, is the result of
            // the call.
            return 1;
        }
        
        /// <summary>
        /// Reads ShopLevel the same way as CurrentExp but hands the value to the translator instead
        /// of a typed push.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _g_get_ShopLevel(IntPtr L)
        {
            try
            {
            	ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			    PlayerData gen_to_be_invoked = (PlayerData)translator.FastGetCSObj(L, 1);
                // translator.Push picks the Lua representation from the value's C# type at run
                // time, so the getter does no conversion of its own.
                translator.Push(L, gen_to_be_invoked.ShopLevel);
            } 
            catch (System.Exception gen_e)
            {
                // As in every getter here, this path raises a Lua error instead of returning, so
                // the return 1 below runs only after a successful push.
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _g_get_ShopExp(IntPtr L)
        {
            try
            {
            	ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			    PlayerData gen_to_be_invoked = (PlayerData)translator.FastGetCSObj(L, 1);
                // Uses the same integer push as CurrentExp. A negative value such as -3 stays -3
                // in Lua because the push keeps the sign.
                LuaDLL.Lua.xlua_pushinteger(L, gen_to_be_invoked.ShopExp);
            } 
            catch (System.Exception gen_e)
            {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        /// <summary>
        /// The member is named Lolipop, and the getter must use that name exactly as PlayerData
        /// declares it.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _g_get_Lolipop(IntPtr L)
        {
            try
            {
            	ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			    PlayerData gen_to_be_invoked = (PlayerData)translator.FastGetCSObj(L, 1);
                // The value is handed to translator.Push rather than a typed push, so its Lua form
                // follows its declared type.
                translator.Push(L, gen_to_be_invoked.Lolipop);
            } 
            catch (System.Exception gen_e)
            {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _g_get_Medal(IntPtr L)
        {
            try
            {
            	ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			    PlayerData gen_to_be_invoked = (PlayerData)translator.FastGetCSObj(L, 1);
                // Like Lolipop, Medal goes through the translator, which chooses its Lua form from
                // the value's type.
                translator.Push(L, gen_to_be_invoked.Medal);
            } 
            catch (System.Exception gen_e)
            {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _g_get_RmbDiamond(IntPtr L)
        {
            try
            {
            	ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			    PlayerData gen_to_be_invoked = (PlayerData)translator.FastGetCSObj(L, 1);
                // The getter does no conversion or range check on RmbDiamond and passes it to the
                // translator as read.
                translator.Push(L, gen_to_be_invoked.RmbDiamond);
            } 
            catch (System.Exception gen_e)
            {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _g_get_ShareUrl(IntPtr L)
        {
            try
            {
            	ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			    PlayerData gen_to_be_invoked = (PlayerData)translator.FastGetCSObj(L, 1);
                // lua_pushstring sends the C# string to Lua as a Lua string. The getter does not
                // test for an empty ShareUrl before pushing.
                LuaDLL.Lua.lua_pushstring(L, gen_to_be_invoked.ShareUrl);
            } 
            catch (System.Exception gen_e)
            {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        /// <summary>
        /// These members spell Lollipop with two l's while the earlier getter reads Lolipop. Each
        /// getter must match the PlayerData member name exactly.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _g_get_Lollipop_getToday(IntPtr L)
        {
            try
            {
            	ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			    PlayerData gen_to_be_invoked = (PlayerData)translator.FastGetCSObj(L, 1);
                // Pushed as an integer. The value is read once per call, so Lua sees it as it
                // stood at that call.
                LuaDLL.Lua.xlua_pushinteger(L, gen_to_be_invoked.Lollipop_getToday);
            } 
            catch (System.Exception gen_e)
            {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _g_get_Lollipop_getTotal(IntPtr L)
        {
            try
            {
            	ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			    PlayerData gen_to_be_invoked = (PlayerData)translator.FastGetCSObj(L, 1);
                // Uses the same integer push as Lollipop_getToday. The two totals are fetched in
                // separate calls, not as one snapshot.
                LuaDLL.Lua.xlua_pushinteger(L, gen_to_be_invoked.Lollipop_getTotal);
            } 
            catch (System.Exception gen_e)
            {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _g_get_InitedTeach(IntPtr L)
        {
            try
            {
            	ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			    PlayerData gen_to_be_invoked = (PlayerData)translator.FastGetCSObj(L, 1);
                // lua_pushboolean gives Lua a real boolean. Pushed as a number, false would become
                // 0, which Lua treats as true because only nil and false are false there.
                LuaDLL.Lua.lua_pushboolean(L, gen_to_be_invoked.InitedTeach);
            } 
            catch (System.Exception gen_e)
            {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _g_get_OtherModeWinStreak(IntPtr L)
        {
            try
            {
            	ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			    PlayerData gen_to_be_invoked = (PlayerData)translator.FastGetCSObj(L, 1);
                // Pushed as an integer. A streak of 0 arrives as 0, which is truthy in Lua, so Lua
                // code has to compare it with a number rather than test it alone.
                LuaDLL.Lua.xlua_pushinteger(L, gen_to_be_invoked.OtherModeWinStreak);
            } 
            catch (System.Exception gen_e)
            {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _g_get_MaxWinStreak(IntPtr L)
        {
            try
            {
            	ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			    PlayerData gen_to_be_invoked = (PlayerData)translator.FastGetCSObj(L, 1);
                // Each streak is read in its own call, so MaxWinStreak and CurWinStreak fetched
                // one after the other are two readings, not a guaranteed matching pair.
                LuaDLL.Lua.xlua_pushinteger(L, gen_to_be_invoked.MaxWinStreak);
            } 
            catch (System.Exception gen_e)
            {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _g_get_CurWinStreak(IntPtr L)
        {
            try
            {
            	ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			    PlayerData gen_to_be_invoked = (PlayerData)translator.FastGetCSObj(L, 1);
                // Same integer push as the other streak getters. Nothing here relates the current
                // value to the maximum.
                LuaDLL.Lua.xlua_pushinteger(L, gen_to_be_invoked.CurWinStreak);
            } 
            catch (System.Exception gen_e)
            {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _g_get_RandomFormationStr(IntPtr L)
        {
            try
            {
            	ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			    PlayerData gen_to_be_invoked = (PlayerData)translator.FastGetCSObj(L, 1);
                // Pushed as a Lua string. The getter passes the text through unparsed, so any
                // structure inside RandomFormationStr is left to the Lua side.
                LuaDLL.Lua.lua_pushstring(L, gen_to_be_invoked.RandomFormationStr);
            } 
            catch (System.Exception gen_e)
            {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _g_get_OpenOneYuanPay(IntPtr L)
        {
            try
            {
            	ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			    PlayerData gen_to_be_invoked = (PlayerData)translator.FastGetCSObj(L, 1);
                // Pushed as an integer rather than a boolean. Lua code that needs an on or off
                // test must compare the number, because 0 is truthy in Lua.
                LuaDLL.Lua.xlua_pushinteger(L, gen_to_be_invoked.OpenOneYuanPay);
            } 
            catch (System.Exception gen_e)
            {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _g_get_Seed(IntPtr L)
        {
            try
            {
            	ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			    PlayerData gen_to_be_invoked = (PlayerData)translator.FastGetCSObj(L, 1);
                // Goes through translator.Push, so its Lua form depends on Seed's declared type,
                // not on a fixed integer or number push.
                translator.Push(L, gen_to_be_invoked.Seed);
            } 
            catch (System.Exception gen_e)
            {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _g_get_Group(IntPtr L)
        {
            try
            {
            	ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			    PlayerData gen_to_be_invoked = (PlayerData)translator.FastGetCSObj(L, 1);
                // Pushed as an integer through the int-based xlua_pushinteger.
                LuaDLL.Lua.xlua_pushinteger(L, gen_to_be_invoked.Group);
            } 
            catch (System.Exception gen_e)
            {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        /// <summary>
        /// Returns ShopGoodsList to Lua. No Lua table is built here; the value is handed to the
        /// translator as it is.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _g_get_ShopGoodsList(IntPtr L)
        {
            try
            {
            	ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			    PlayerData gen_to_be_invoked = (PlayerData)translator.FastGetCSObj(L, 1);
                // Lua receives whatever the translator produces for the list's C# type. Iterating
                // it in Lua depends on that representation, not on anything set up in this getter.
                translator.Push(L, gen_to_be_invoked.ShopGoodsList);
            } 
            catch (System.Exception gen_e)
            {
                // A failure while translating the list lands here as well and is reported through
                // the same Lua error path.
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _g_get_TodayGainExpFromFight(IntPtr L)
        {
            try
            {
            	ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			    PlayerData gen_to_be_invoked = (PlayerData)translator.FastGetCSObj(L, 1);
                // Pushed as an integer. The getter reads the current value and does not reset or
                // change it.
                LuaDLL.Lua.xlua_pushinteger(L, gen_to_be_invoked.TodayGainExpFromFight);
            } 
            catch (System.Exception gen_e)
            {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _g_get_LastOthermodeAddTime(IntPtr L)
        {
            try
            {
            	ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			    PlayerData gen_to_be_invoked = (PlayerData)translator.FastGetCSObj(L, 1);
                // lua_pushint64 keeps all 64 bits. The int-based integer push used elsewhere could
                // not hold a value such as 3000000000, which exceeds 2147483647.
                LuaDLL.Lua.lua_pushint64(L, gen_to_be_invoked.LastOthermodeAddTime);
            } 
            catch (System.Exception gen_e)
            {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _g_get_MissionAwardCount(IntPtr L)
        {
            try
            {
            	ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			    PlayerData gen_to_be_invoked = (PlayerData)translator.FastGetCSObj(L, 1);
                // Pushed as an integer, like the other counts in this class.
                LuaDLL.Lua.xlua_pushinteger(L, gen_to_be_invoked.MissionAwardCount);
            } 
            catch (System.Exception gen_e)
            {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _g_get_MissionAwardStr(IntPtr L)
        {
            try
            {
            	ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			    PlayerData gen_to_be_invoked = (PlayerData)translator.FastGetCSObj(L, 1);
                // Sent as a Lua string with no splitting or parsing here, even though
                // MissionAwardCount is exposed separately.
                LuaDLL.Lua.lua_pushstring(L, gen_to_be_invoked.MissionAwardStr);
            } 
            catch (System.Exception gen_e)
            {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _g_get_SumBattleTimesFromBeginning(IntPtr L)
        {
            try
            {
            	ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			    PlayerData gen_to_be_invoked = (PlayerData)translator.FastGetCSObj(L, 1);
                // The count goes to Lua through the int-based push, so the value must fit in a
                // 32-bit int on the C# side.
                LuaDLL.Lua.xlua_pushinteger(L, gen_to_be_invoked.SumBattleTimesFromBeginning);
            } 
            catch (System.Exception gen_e)
            {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _g_get_PurchaseVipLevel(IntPtr L)
        {
            try
            {
            	ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			    PlayerData gen_to_be_invoked = (PlayerData)translator.FastGetCSObj(L, 1);
                // Goes through translator.Push, so PurchaseVipLevel's declared type, not its name,
                // decides whether Lua sees a number or some other value.
                translator.Push(L, gen_to_be_invoked.PurchaseVipLevel);
            } 
            catch (System.Exception gen_e)
            {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _g_get_VipData(IntPtr L)
        {
            try
            {
            	ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			    PlayerData gen_to_be_invoked = (PlayerData)translator.FastGetCSObj(L, 1);
                // Pushed through the translator like the other non-primitive members. The getter
                // adds no wrapping of its own.
                translator.Push(L, gen_to_be_invoked.VipData);
            } 
            catch (System.Exception gen_e)
            {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        /// <summary>
        /// Members with a leading underscore are read exactly like the others. The getter only
        /// needs the member to be accessible from this class.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _g_get__leftFormation(IntPtr L)
        {
            try
            {
            	ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			    PlayerData gen_to_be_invoked = (PlayerData)translator.FastGetCSObj(L, 1);
                // Handed to the translator, which picks the Lua form from _leftFormation's type.
                translator.Push(L, gen_to_be_invoked._leftFormation);
            } 
            catch (System.Exception gen_e)
            {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _g_get__rightFormation(IntPtr L)
        {
            try
            {
            	ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			    PlayerData gen_to_be_invoked = (PlayerData)translator.FastGetCSObj(L, 1);
                // Mirrors the _leftFormation getter for the right side. The two are independent
                // calls with no shared state.
                translator.Push(L, gen_to_be_invoked._rightFormation);
            } 
            catch (System.Exception gen_e)
            {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _g_get__leftLevel(IntPtr L)
        {
            try
            {
            	ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			    PlayerData gen_to_be_invoked = (PlayerData)translator.FastGetCSObj(L, 1);
                // Pushed as an integer through the int-based push.
                LuaDLL.Lua.xlua_pushinteger(L, gen_to_be_invoked._leftLevel);
            } 
            catch (System.Exception gen_e)
            {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _g_get__rightLevel(IntPtr L)
        {
            try
            {
            	ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			    PlayerData gen_to_be_invoked = (PlayerData)translator.FastGetCSObj(L, 1);
                // Same integer push as _leftLevel.
                LuaDLL.Lua.xlua_pushinteger(L, gen_to_be_invoked._rightLevel);
            } 
            catch (System.Exception gen_e)
            {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _g_get__leftAverageLevel(IntPtr L)
        {
            try
            {
            	ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			    PlayerData gen_to_be_invoked = (PlayerData)translator.FastGetCSObj(L, 1);
                // lua_pushnumber sends a floating value, so an average such as 12.5 keeps its
                // fraction. An integer push could not carry it.
                LuaDLL.Lua.lua_pushnumber(L, gen_to_be_invoked._leftAverageLevel);
            } 
            catch (System.Exception gen_e)
            {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _g_get__rightAverageLevel(IntPtr L)
        {
            try
            {
            	ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			    PlayerData gen_to_be_invoked = (PlayerData)translator.FastGetCSObj(L, 1);
                // Same floating push as _leftAverageLevel, so 7.25 reaches Lua as 7.25.
                LuaDLL.Lua.lua_pushnumber(L, gen_to_be_invoked._rightAverageLevel);
            } 
            catch (System.Exception gen_e)
            {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _g_get_playerFormationsList(IntPtr L)
        {
            try
            {
            	ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			    PlayerData gen_to_be_invoked = (PlayerData)translator.FastGetCSObj(L, 1);
                // Pushed through the translator. Lua gets the translator's representation of the
                // list type, not a copy built by this getter.
                translator.Push(L, gen_to_be_invoked.playerFormationsList);
            } 
            catch (System.Exception gen_e)
            {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _g_get_enemyFormation(IntPtr L)
        {
            try
            {
            	ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			    PlayerData gen_to_be_invoked = (PlayerData)translator.FastGetCSObj(L, 1);
                // Handed to translator.Push, like the formation members above.
                translator.Push(L, gen_to_be_invoked.enemyFormation);
            } 
            catch (System.Exception gen_e)
            {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _g_get_playerSelectMapID(IntPtr L)
        {
            try
            {
            	ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			    PlayerData gen_to_be_invoked = (PlayerData)translator.FastGetCSObj(L, 1);
                // Pushed as an integer. The getter does not check the ID against unlockMapCount or
                // any other member.
                LuaDLL.Lua.xlua_pushinteger(L, gen_to_be_invoked.playerSelectMapID);
            } 
            catch (System.Exception gen_e)
            {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _g_get_enemyLevel(IntPtr L)
        {
            try
            {
            	ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			    PlayerData gen_to_be_invoked = (PlayerData)translator.FastGetCSObj(L, 1);
                // Pushed as an integer through the int-based push.
                LuaDLL.Lua.xlua_pushinteger(L, gen_to_be_invoked.enemyLevel);
            } 
            catch (System.Exception gen_e)
            {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _g_get_unlockMapCount(IntPtr L)
        {
            try
            {
            	ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			    PlayerData gen_to_be_invoked = (PlayerData)translator.FastGetCSObj(L, 1);
                // Pushed as an integer. A count of 0 still arrives as the number 0, not as nil or
                // false.
                LuaDLL.Lua.xlua_pushinteger(L, gen_to_be_invoked.unlockMapCount);
            } 
            catch (System.Exception gen_e)
            {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _g_get_enemyName(IntPtr L)
        {
            try
            {
            	ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			    PlayerData gen_to_be_invoked = (PlayerData)translator.FastGetCSObj(L, 1);
                // Sent as a Lua string through lua_pushstring.
                LuaDLL.Lua.lua_pushstring(L, gen_to_be_invoked.enemyName);
            } 
            catch (System.Exception gen_e)
            {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _g_get_enemyGrade(IntPtr L)
        {
            try
            {
            	ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			    PlayerData gen_to_be_invoked = (PlayerData)translator.FastGetCSObj(L, 1);
                // Pushed as an integer, like enemyLevel.
                LuaDLL.Lua.xlua_pushinteger(L, gen_to_be_invoked.enemyGrade);
            } 
            catch (System.Exception gen_e)
            {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _g_get_teststring(IntPtr L)
        {
            try
            {
            	ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			    PlayerData gen_to_be_invoked = (PlayerData)translator.FastGetCSObj(L, 1);
                // Unlike most of the text members here, this one goes through translator.Push, so
                // its Lua form follows the declared type of teststring, not its name.
                translator.Push(L, gen_to_be_invoked.teststring);
            } 
            catch (System.Exception gen_e)
            {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _g_get__rePlayBattleDataDic(IntPtr L)
        {
            try
            {
            	ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			    PlayerData gen_to_be_invoked = (PlayerData)translator.FastGetCSObj(L, 1);
                // The dictionary is handed to the translator. Lua receives the translator's form
                // of that dictionary type, and this getter builds no Lua table.
                translator.Push(L, gen_to_be_invoked._rePlayBattleDataDic);
            } 
            catch (System.Exception gen_e)
            {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _g_get__rePlayKey(IntPtr L)
        {
            try
            {
            	ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			    PlayerData gen_to_be_invoked = (PlayerData)translator.FastGetCSObj(L, 1);
                // Sent as a Lua string, so Lua code can use it directly as a table key or compare
                // it with other strings.
                LuaDLL.Lua.lua_pushstring(L, gen_to_be_invoked._rePlayKey);
            } 
            catch (System.Exception gen_e)
            {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _g_get__leftIcon(IntPtr L)
        {
            try
            {
            	ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			    PlayerData gen_to_be_invoked = (PlayerData)translator.FastGetCSObj(L, 1);
                // Pushed as a Lua string with no path or resource lookup done here.
                LuaDLL.Lua.lua_pushstring(L, gen_to_be_invoked._leftIcon);
            } 
            catch (System.Exception gen_e)
            {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _g_get__leftScore(IntPtr L)
        {
            try
            {
            	ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			    PlayerData gen_to_be_invoked = (PlayerData)translator.FastGetCSObj(L, 1);
                // The score reaches Lua as text, not a number. Lua compares two strings
                // lexicographically, so "900" < "1200" is false, and Lua code must call tonumber
                // before comparing scores.
                LuaDLL.Lua.lua_pushstring(L, gen_to_be_invoked._leftScore);
            } 
            catch (System.Exception gen_e)
            {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _g_get__leftName(IntPtr L)
        {
            try
            {
            	ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			    PlayerData gen_to_be_invoked = (PlayerData)translator.FastGetCSObj(L, 1);
                // Sent as a Lua string through lua_pushstring.
                LuaDLL.Lua.lua_pushstring(L, gen_to_be_invoked._leftName);
            } 
            catch (System.Exception gen_e)
            {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _g_get__leftheadframeID(IntPtr L)
        {
            try
            {
            	ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			    PlayerData gen_to_be_invoked = (PlayerData)translator.FastGetCSObj(L, 1);
                // Pushed through the int-based integer push, so the ID has to fit in 32 bits.
                LuaDLL.Lua.xlua_pushinteger(L, gen_to_be_invoked._leftheadframeID);
            } 
            catch (System.Exception gen_e)
            {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _g_get__leftUserID(IntPtr L)
        {
            try
            {
            	ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			    PlayerData gen_to_be_invoked = (PlayerData)translator.FastGetCSObj(L, 1);
                // The user ID uses the int-based push, unlike LastOthermodeAddTime, which uses the
                // 64-bit push.
                LuaDLL.Lua.xlua_pushinteger(L, gen_to_be_invoked._leftUserID);
            } 
            catch (System.Exception gen_e)
            {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _g_get__rightIcon(IntPtr L)
        {
            try
            {
            	ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			    PlayerData gen_to_be_invoked = (PlayerData)translator.FastGetCSObj(L, 1);
                // The right-side getters mirror the left-side ones member for member. This one
                // sends the icon as a Lua string.
                LuaDLL.Lua.lua_pushstring(L, gen_to_be_invoked._rightIcon);
            } 
            catch (System.Exception gen_e)
            {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _g_get__rightScore(IntPtr L)
        {
            try
            {
            	ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			    PlayerData gen_to_be_invoked = (PlayerData)translator.FastGetCSObj(L, 1);
                // Like _leftScore, this pushes text rather than a number, so Lua needs tonumber
                // before doing arithmetic or numeric comparison.
                LuaDLL.Lua.lua_pushstring(L, gen_to_be_invoked._rightScore);
            } 
            catch (System.Exception gen_e)
            {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _g_get__rightName(IntPtr L)
        {
            try
            {
            	ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			    PlayerData gen_to_be_invoked = (PlayerData)translator.FastGetCSObj(L, 1);
                // Sent as a Lua string through lua_pushstring.
                LuaDLL.Lua.lua_pushstring(L, gen_to_be_invoked._rightName);
            } 
            catch (System.Exception gen_e)
            {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _g_get__rightheadframeID(IntPtr L)
        {
            try
            {
            	ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			    PlayerData gen_to_be_invoked = (PlayerData)translator.FastGetCSObj(L, 1);
                // Pushed as an integer, the same way as _leftheadframeID.
                LuaDLL.Lua.xlua_pushinteger(L, gen_to_be_invoked._rightheadframeID);
            } 
            catch (System.Exception gen_e)
            {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _g_get__rightUserID(IntPtr L)
        {
            try
            {
            	ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			    PlayerData gen_to_be_invoked = (PlayerData)translator.FastGetCSObj(L, 1);
                // Uses the same int-based push as _leftUserID.
                LuaDLL.Lua.xlua_pushinteger(L, gen_to_be_invoked._rightUserID);
            } 
            catch (System.Exception gen_e)
            {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _g_get_CurScreenShotIndex(IntPtr L)
        {
            try
            {
            	ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			    PlayerData gen_to_be_invoked = (PlayerData)translator.FastGetCSObj(L, 1);
                // Pushed as an integer. The getter only reports the index and does not advance it.
                LuaDLL.Lua.xlua_pushinteger(L, gen_to_be_invoked.CurScreenShotIndex);
            } 
            catch (System.Exception gen_e)
            {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _g_get__worldTalkList(IntPtr L)
        {
            try
            {
            	ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			    PlayerData gen_to_be_invoked = (PlayerData)translator.FastGetCSObj(L, 1);
                // The list is handed to translator.Push, so Lua receives the translator's
                // representation of its C# type.
                translator.Push(L, gen_to_be_invoked._worldTalkList);
            } 
            catch (System.Exception gen_e)
            {
                // Any exception from reading or translating the list is turned into a Lua error
                // here, as in every other getter.
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
    }
}
