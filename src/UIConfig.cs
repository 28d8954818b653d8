using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Screen configs by EUIResID. A screen's resource (under ResUI/) is named after its panel class;
/// screens with no class in the game's scripts load a blank panel named "UI_" plus the id's name.
/// Screens sit on level 0 and cover it all; popups sit on level 1 and cover part of it; the loading
/// screen is on the top level.
/// </summary>
public class UIConfig
{
	private static Dictionary<EUIResID, UIPanelConfig> _configs = new Dictionary<EUIResID, UIPanelConfig>();

	private static readonly Dictionary<EUIResID, string> _res_names = new Dictionary<EUIResID, string>
	{
		{ EUIResID.UIID_ResourceUpdateCabinet, "ResourceUpdateCabinet" },
		{ EUIResID.UIID_OneYuanPay, "UI_1RMB" },
		{ EUIResID.UIID_BattleMain, "UI_BattleScene" },
		{ EUIResID.UIID_Certificate, "UI_CHID" },
		{ EUIResID.UIID_RedpacketGet, "UI_GetRedpacket" },
		{ EUIResID.UIID_UIGroupDetail, "UI_GroupDetail" },
		{ EUIResID.UIID_Critterverse, "UI_Join" },
		{ EUIResID.UIID_MyRoomNew, "UI_MyroomNew" },
		{ EUIResID.UIID_RedpacketList, "UI_Redpacket" },
		{ EUIResID.UIID_ShopNew, "UI_ShopNewB" },
	};

	private static readonly EUIResID[] _popups =
	{
		EUIResID.UIID_PropertyOptions, EUIResID.UIID_Account, EUIResID.UIID_StageAccount, EUIResID.UIID_CapturePic,
		EUIResID.UIID_CapturePicsDisplay, EUIResID.UIID_UnlockStore, EUIResID.UIID_Blessing, EUIResID.UIID_LevelUp,
		EUIResID.UIID_ReachAchieve, EUIResID.UIID_Card, EUIResID.UIID_PingJia, EUIResID.UIID_Evaluate,
		EUIResID.UIID_Certificate, EUIResID.UIID_Eggs, EUIResID.UIID_Lvintro, EUIResID.UIID_Rename, EUIResID.UIID_Gift,
		EUIResID.UIID_FriendBattle, EUIResID.UIID_ElfGet, EUIResID.UIID_UnitChest, EUIResID.UIID_ChestGet,
		EUIResID.UIID_EventFirstSign, EUIResID.UIID_UIGroupDetail, EUIResID.UIID_EventFirstPay, EUIResID.UIID_EventSunDay,
		EUIResID.UIID_ThreeCard, EUIResID.UIID_GroupGift, EUIResID.UIID_BellaUnlock, EUIResID.UIID_MonthCard,
		EUIResID.UIID_LevelGift, EUIResID.UIID_DailyWins, EUIResID.UIID_Piggy, EUIResID.UIID_RedpacketGet,
		EUIResID.UIID_ResourceReturn, EUIResID.UIID_OneYuanPay, EUIResID.UIID_Update, EUIResID.UIID_Buff,
		EUIResID.UIID_Feedback, EUIResID.UIID_IAPPopUps, EUIResID.UIID_Rate, EUIResID.UIID_BattleShop,
	};

	/// <summary>
	/// Never null: every id has a config, made on first use.
	/// </summary>
	public static UIPanelConfig GetUIConfig(EUIResID id)
	{
		UIPanelConfig config;
		if (_configs.TryGetValue(id, out config))
		{
			return config;
		}
		config = new UIPanelConfig();
		config._resID = id;
		if (id == EUIResID.UIID_ShopNewB)
		{
			config._res_name = "UI_ShopNewB";
		}
		else if (!_res_names.TryGetValue(id, out config._res_name))
		{
			config._res_name = "UI_" + id.ToString().Replace("UIID_", "");
		}
		if (id == EUIResID.UIID_Loading)
		{
			config._panel_level = EUILevel.UIL_Level3;
			config._area_occupy = EUIArea.UIA_Occupy_0;
			config._anim_open = EUIAnimOpen.UIAO_Fadein;
			config._anim_close = EUIAnimClose.UIAC_Fadeout;
			config._anim_open_time = 0.3f;
		}
		else if (System.Array.IndexOf(_popups, id) >= 0)
		{
			config._panel_level = EUILevel.UIL_Level1;
			config._area_occupy = EUIArea.UIA_Occupy_50;
			config._anim_open = EUIAnimOpen.UIAO_Popup;
			config._anim_close = EUIAnimClose.UIAC_None;
			config._anim_open_time = 0.2f;
			config.collider_backgroud = true;
		}
		else
		{
			config._panel_level = EUILevel.UIL_Level0;
			config._area_occupy = EUIArea.UIA_Full;
			config._anim_open = EUIAnimOpen.UIAO_None;
			config._anim_close = EUIAnimClose.UIAC_None;
		}
		_configs.Add(id, config);
		return config;
	}
}
