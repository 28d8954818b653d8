#if USE_UNI_LUA
using LuaAPI = UniLua.Lua;
using RealStatePtr = UniLua.ILuaState;
#else
using LuaAPI = XLua.LuaDLL.Lua;
using RealStatePtr = System.IntPtr;
#endif

using System;
using System.Collections.Generic;
using UnityEngine;
using XLua;
using System.Collections.Concurrent;
using CodeStage.AntiCheat.ObscuredTypes;

namespace XLua.CSObjectWrap
{
    public partial class PlayerDataWrap
    {
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _s_set__leftFormation(RealStatePtr L) {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                PlayerData __cs_translator_obj = (PlayerData)translator.FastGetCSObj(L, 1);
                __cs_translator_obj._leftFormation = (FormationData)translator.GetObject(L, 2, typeof(FormationData));
            } catch (System.Exception e) {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            return 0;
        }

        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _s_set__rightFormation(RealStatePtr L) {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                PlayerData __cs_translator_obj = (PlayerData)translator.FastGetCSObj(L, 1);
                __cs_translator_obj._rightFormation = (FormationData)translator.GetObject(L, 2, typeof(FormationData));
            } catch (System.Exception e) {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            return 0;
        }

        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _s_set__leftLevel(RealStatePtr L) {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                PlayerData __cs_translator_obj = (PlayerData)translator.FastGetCSObj(L, 1);
                __cs_translator_obj._leftLevel = LuaAPI.xlua_tointeger(L, 2);
            } catch (System.Exception e) {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            return 0;
        }

        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _s_set__rightLevel(RealStatePtr L) {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                PlayerData __cs_translator_obj = (PlayerData)translator.FastGetCSObj(L, 1);
                __cs_translator_obj._rightLevel = LuaAPI.xlua_tointeger(L, 2);
            } catch (System.Exception e) {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            return 0;
        }

        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _s_set__leftAverageLevel(RealStatePtr L) {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                PlayerData __cs_translator_obj = (PlayerData)translator.FastGetCSObj(L, 1);
                __cs_translator_obj._leftAverageLevel = (float)LuaAPI.lua_tonumber(L, 2);
            } catch (System.Exception e) {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            return 0;
        }

        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _s_set__rightAverageLevel(RealStatePtr L) {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                PlayerData __cs_translator_obj = (PlayerData)translator.FastGetCSObj(L, 1);
                __cs_translator_obj._rightAverageLevel = (float)LuaAPI.lua_tonumber(L, 2);
            } catch (System.Exception e) {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            return 0;
        }

        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _s_set_playerFormationsList(RealStatePtr L) {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                PlayerData __cs_translator_obj = (PlayerData)translator.FastGetCSObj(L, 1);
                __cs_translator_obj.playerFormationsList = (List<FormationData>)translator.GetObject(L, 2, typeof(List<FormationData>));
            } catch (System.Exception e) {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            return 0;
        }

        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _s_set_enemyFormation(RealStatePtr L) {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                PlayerData __cs_translator_obj = (PlayerData)translator.FastGetCSObj(L, 1);
                __cs_translator_obj.enemyFormation = (FormationData)translator.GetObject(L, 2, typeof(FormationData));
            } catch (System.Exception e) {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            return 0;
        }

        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _s_set_playerSelectMapID(RealStatePtr L) {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                PlayerData __cs_translator_obj = (PlayerData)translator.FastGetCSObj(L, 1);
                __cs_translator_obj.playerSelectMapID = LuaAPI.xlua_tointeger(L, 2);
            } catch (System.Exception e) {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            return 0;
        }

        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _s_set_enemyLevel(RealStatePtr L) {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                PlayerData __cs_translator_obj = (PlayerData)translator.FastGetCSObj(L, 1);
                __cs_translator_obj.enemyLevel = LuaAPI.xlua_tointeger(L, 2);
            } catch (System.Exception e) {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            return 0;
        }

        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _s_set_unlockMapCount(RealStatePtr L) {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                PlayerData __cs_translator_obj = (PlayerData)translator.FastGetCSObj(L, 1);
                __cs_translator_obj.unlockMapCount = LuaAPI.xlua_tointeger(L, 2);
            } catch (System.Exception e) {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            return 0;
        }

        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _s_set_enemyName(RealStatePtr L) {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                PlayerData __cs_translator_obj = (PlayerData)translator.FastGetCSObj(L, 1);
                __cs_translator_obj.enemyName = LuaAPI.lua_tostring(L, 2);
            } catch (System.Exception e) {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            return 0;
        }

        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _s_set_enemyGrade(RealStatePtr L) {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                PlayerData __cs_translator_obj = (PlayerData)translator.FastGetCSObj(L, 1);
                __cs_translator_obj.enemyGrade = LuaAPI.xlua_tointeger(L, 2);
            } catch (System.Exception e) {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            return 0;
        }

        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _s_set_teststring(RealStatePtr L) {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                PlayerData __cs_translator_obj = (PlayerData)translator.FastGetCSObj(L, 1);
                __cs_translator_obj.teststring = (CodeStage.AntiCheat.ObscuredTypes.ObscuredString)translator.GetObject(L, 2, typeof(CodeStage.AntiCheat.ObscuredTypes.ObscuredString));
            } catch (System.Exception e) {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            return 0;
        }

        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _s_set__rePlayBattleDataDic(RealStatePtr L) {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                PlayerData __cs_translator_obj = (PlayerData)translator.FastGetCSObj(L, 1);
                __cs_translator_obj._rePlayBattleDataDic = (Dictionary<int, Dictionary<int, string>>)translator.GetObject(L, 2, typeof(Dictionary<int, Dictionary<int, string>>));
            } catch (System.Exception e) {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            return 0;
        }

        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _s_set__rePlayKey(RealStatePtr L) {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                PlayerData __cs_translator_obj = (PlayerData)translator.FastGetCSObj(L, 1);
                __cs_translator_obj._rePlayKey = LuaAPI.lua_tostring(L, 2);
            } catch (System.Exception e) {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            return 0;
        }

        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _s_set__leftIcon(RealStatePtr L) {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                PlayerData __cs_translator_obj = (PlayerData)translator.FastGetCSObj(L, 1);
                __cs_translator_obj._leftIcon = LuaAPI.lua_tostring(L, 2);
            } catch (System.Exception e) {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            return 0;
        }

        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _s_set__leftScore(RealStatePtr L) {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                PlayerData __cs_translator_obj = (PlayerData)translator.FastGetCSObj(L, 1);
                __cs_translator_obj._leftScore = LuaAPI.lua_tostring(L, 2);
            } catch (System.Exception e) {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            return 0;
        }

        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _s_set__leftName(RealStatePtr L) {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                PlayerData __cs_translator_obj = (PlayerData)translator.FastGetCSObj(L, 1);
                __cs_translator_obj._leftName = LuaAPI.lua_tostring(L, 2);
            } catch (System.Exception e) {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            return 0;
        }

        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _s_set__leftheadframeID(RealStatePtr L) {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                PlayerData __cs_translator_obj = (PlayerData)translator.FastGetCSObj(L, 1);
                __cs_translator_obj._leftheadframeID = LuaAPI.xlua_tointeger(L, 2);
            } catch (System.Exception e) {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            return 0;
        }

        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _s_set__leftUserID(RealStatePtr L) {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                PlayerData __cs_translator_obj = (PlayerData)translator.FastGetCSObj(L, 1);
                __cs_translator_obj._leftUserID = LuaAPI.xlua_tointeger(L, 2);
            } catch (System.Exception e) {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            return 0;
        }

        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _s_set__rightIcon(RealStatePtr L) {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                PlayerData __cs_translator_obj = (PlayerData)translator.FastGetCSObj(L, 1);
                __cs_translator_obj._rightIcon = LuaAPI.lua_tostring(L, 2);
            } catch (System.Exception e) {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            return 0;
        }

        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _s_set__rightScore(RealStatePtr L) {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                PlayerData __cs_translator_obj = (PlayerData)translator.FastGetCSObj(L, 1);
                __cs_translator_obj._rightScore = LuaAPI.lua_tostring(L, 2);
            } catch (System.Exception e) {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            return 0;
        }

        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _s_set__rightName(RealStatePtr L) {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                PlayerData __cs_translator_obj = (PlayerData)translator.FastGetCSObj(L, 1);
                __cs_translator_obj._rightName = LuaAPI.lua_tostring(L, 2);
            } catch (System.Exception e) {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            return 0;
        }

        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _s_set__rightheadframeID(RealStatePtr L) {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                PlayerData __cs_translator_obj = (PlayerData)translator.FastGetCSObj(L, 1);
                __cs_translator_obj._rightheadframeID = LuaAPI.xlua_tointeger(L, 2);
            } catch (System.Exception e) {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            return 0;
        }

        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _s_set__rightUserID(RealStatePtr L) {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                PlayerData __cs_translator_obj = (PlayerData)translator.FastGetCSObj(L, 1);
                __cs_translator_obj._rightUserID = LuaAPI.xlua_tointeger(L, 2);
            } catch (System.Exception e) {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            return 0;
        }

        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _s_set_CurScreenShotIndex(RealStatePtr L) {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                PlayerData __cs_translator_obj = (PlayerData)translator.FastGetCSObj(L, 1);
                __cs_translator_obj.CurScreenShotIndex = LuaAPI.xlua_tointeger(L, 2);
            } catch (System.Exception e) {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            return 0;
        }

        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _s_set__worldTalkList(RealStatePtr L) {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                PlayerData __cs_translator_obj = (PlayerData)translator.FastGetCSObj(L, 1);
                __cs_translator_obj._worldTalkList = (List<WorldTalkInfo>)translator.GetObject(L, 2, typeof(List<WorldTalkInfo>));
            } catch (System.Exception e) {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            return 0;
        }

        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _s_set__zanList(RealStatePtr L) {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                PlayerData __cs_translator_obj = (PlayerData)translator.FastGetCSObj(L, 1);
                __cs_translator_obj._zanList = (List<int>)translator.GetObject(L, 2, typeof(List<int>));
            } catch (System.Exception e) {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            return 0;
        }

        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _s_set_blackDic(RealStatePtr L) {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                PlayerData __cs_translator_obj = (PlayerData)translator.FastGetCSObj(L, 1);
                __cs_translator_obj.blackDic = (Dictionary<string, string>)translator.GetObject(L, 2, typeof(Dictionary<string, string>));
            } catch (System.Exception e) {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            return 0;
        }

        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _s_set_groupGiftList(RealStatePtr L) {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                PlayerData __cs_translator_obj = (PlayerData)translator.FastGetCSObj(L, 1);
                __cs_translator_obj.groupGiftList = (List<GroupGiftData>)translator.GetObject(L, 2, typeof(List<GroupGiftData>));
            } catch (System.Exception e) {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            return 0;
        }

        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _s_set_watchVideoTimeDateList(RealStatePtr L) {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                PlayerData __cs_translator_obj = (PlayerData)translator.FastGetCSObj(L, 1);
                __cs_translator_obj.watchVideoTimeDateList = (List<long>)translator.GetObject(L, 2, typeof(List<long>));
            } catch (System.Exception e) {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            return 0;
        }

        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _s_set_canTalkTimeData(RealStatePtr L) {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                PlayerData __cs_translator_obj = (PlayerData)translator.FastGetCSObj(L, 1);
                __cs_translator_obj.canTalkTimeData = LuaAPI.lua_toint64(L, 2);
            } catch (System.Exception e) {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            return 0;
        }

        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _s_set_festivalMoney(RealStatePtr L) {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                PlayerData __cs_translator_obj = (PlayerData)translator.FastGetCSObj(L, 1);
                ObscuredInt __cs_value_festivalMoney;translator.Get(L, 2, out __cs_value_festivalMoney); __cs_translator_obj.festivalMoney = __cs_value_festivalMoney;
            } catch (System.Exception e) {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            return 0;
        }

        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _s_set_festivalMoneyTotalUse(RealStatePtr L) {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                PlayerData __cs_translator_obj = (PlayerData)translator.FastGetCSObj(L, 1);
                ObscuredInt __cs_value_festivalMoneyTotalUse;translator.Get(L, 2, out __cs_value_festivalMoneyTotalUse); __cs_translator_obj.festivalMoneyTotalUse = __cs_value_festivalMoneyTotalUse;
            } catch (System.Exception e) {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            return 0;
        }

        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _s_set_SilverOutSea(RealStatePtr L) {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                PlayerData __cs_translator_obj = (PlayerData)translator.FastGetCSObj(L, 1);
                ObscuredInt __cs_value_SilverOutSea;translator.Get(L, 2, out __cs_value_SilverOutSea); __cs_translator_obj.SilverOutSea = __cs_value_SilverOutSea;
            } catch (System.Exception e) {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            return 0;
        }

        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _s_set_ThisWeakUseSilver(RealStatePtr L) {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                PlayerData __cs_translator_obj = (PlayerData)translator.FastGetCSObj(L, 1);
                ObscuredInt __cs_value_ThisWeakUseSilver;translator.Get(L, 2, out __cs_value_ThisWeakUseSilver); __cs_translator_obj.ThisWeakUseSilver = __cs_value_ThisWeakUseSilver;
            } catch (System.Exception e) {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            return 0;
        }

        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _s_set_relaxWinCountFromBeginning(RealStatePtr L) {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                PlayerData __cs_translator_obj = (PlayerData)translator.FastGetCSObj(L, 1);
                __cs_translator_obj.relaxWinCountFromBeginning = LuaAPI.xlua_tointeger(L, 2);
            } catch (System.Exception e) {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            return 0;
        }

        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _s_set_relaxLoseCountFromBeginning(RealStatePtr L) {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                PlayerData __cs_translator_obj = (PlayerData)translator.FastGetCSObj(L, 1);
                __cs_translator_obj.relaxLoseCountFromBeginning = LuaAPI.xlua_tointeger(L, 2);
            } catch (System.Exception e) {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            return 0;
        }

        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _s_set__last_season_score(RealStatePtr L) {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                PlayerData __cs_translator_obj = (PlayerData)translator.FastGetCSObj(L, 1);
                __cs_translator_obj._last_season_score = LuaAPI.xlua_tointeger(L, 2);
            } catch (System.Exception e) {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            return 0;
        }

        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _s_set__last_season_rank(RealStatePtr L) {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                PlayerData __cs_translator_obj = (PlayerData)translator.FastGetCSObj(L, 1);
                __cs_translator_obj._last_season_rank = LuaAPI.xlua_tointeger(L, 2);
            } catch (System.Exception e) {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            return 0;
        }

        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _s_set__today_share_pic_times(RealStatePtr L) {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                PlayerData __cs_translator_obj = (PlayerData)translator.FastGetCSObj(L, 1);
                __cs_translator_obj._today_share_pic_times = LuaAPI.xlua_tointeger(L, 2);
            } catch (System.Exception e) {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            return 0;
        }

        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _s_set_ResourceReturnState(RealStatePtr L) {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                PlayerData __cs_translator_obj = (PlayerData)translator.FastGetCSObj(L, 1);
                __cs_translator_obj.ResourceReturnState = LuaAPI.xlua_tointeger(L, 2);
            } catch (System.Exception e) {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            return 0;
        }

        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _s_set_RankAndRelaxWinTimesToday(RealStatePtr L) {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                PlayerData __cs_translator_obj = (PlayerData)translator.FastGetCSObj(L, 1);
                ObscuredInt __cs_value_RankAndRelaxWinTimesToday;translator.Get(L, 2, out __cs_value_RankAndRelaxWinTimesToday); __cs_translator_obj.RankAndRelaxWinTimesToday = __cs_value_RankAndRelaxWinTimesToday;
            } catch (System.Exception e) {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            return 0;
        }

        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _s_set__newActorDic(RealStatePtr L) {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                PlayerData __cs_translator_obj = (PlayerData)translator.FastGetCSObj(L, 1);
                __cs_translator_obj._newActorDic = (Dictionary<int,NewActorTypeData>)translator.GetObject(L, 2, typeof(Dictionary<int,NewActorTypeData>));
            } catch (System.Exception e) {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            return 0;
        }

        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _s_set__newBoardDic(RealStatePtr L) {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                PlayerData __cs_translator_obj = (PlayerData)translator.FastGetCSObj(L, 1);
                __cs_translator_obj._newBoardDic = (Dictionary<int,NewBoardTypeData>)translator.GetObject(L, 2, typeof(Dictionary<int,NewBoardTypeData>));
            } catch (System.Exception e) {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            return 0;
        }

        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _s_set__actorListPriticeMode(RealStatePtr L) {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                PlayerData __cs_translator_obj = (PlayerData)translator.FastGetCSObj(L, 1);
                __cs_translator_obj._actorListPriticeMode = (List<pratice_animal_board_entity>)translator.GetObject(L, 2, typeof(List<pratice_animal_board_entity>));
            } catch (System.Exception e) {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            return 0;
        }

        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _s_set__boardListPriticeMode(RealStatePtr L) {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                PlayerData __cs_translator_obj = (PlayerData)translator.FastGetCSObj(L, 1);
                __cs_translator_obj._boardListPriticeMode = (List<pratice_animal_board_entity>)translator.GetObject(L, 2, typeof(List<pratice_animal_board_entity>));
            } catch (System.Exception e) {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            return 0;
        }

        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _s_set__requestAddFriendList(RealStatePtr L) {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                PlayerData __cs_translator_obj = (PlayerData)translator.FastGetCSObj(L, 1);
                __cs_translator_obj._requestAddFriendList = (List<RoleInfo>)translator.GetObject(L, 2, typeof(List<RoleInfo>));
            } catch (System.Exception e) {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            return 0;
        }
    }
}
