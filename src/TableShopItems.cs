/*
 * Answers shop questions over DataShopItem rows: which formation and board items a player of a
 * given level can use or cannot use yet, the next level that unlocks any, lookups by item id and
 * type, and the second detail text for items whose effect grows with level. Availability depends
 * on the player's level, VIP state and per-item unlock state from PlayerData.Instance, read on
 * each call. Type filters treat 0 as formations and boards together and compare any other value
 * with type_id.
 */
using System;
using System.Collections.Generic;

public class TableShopItems : DataTableBase<DataShopItem>
{
    public enum SpecelShopItemsStateEnum
    {
        DragonCat   = 1,
        KongKim     = 2,
    }

    public TableShopItems()
        : base()
    {
        _data_dummy = new Dictionary<uint, DataShopItem>();
    }

    // thread safe singleton
    public static TableShopItems Instance
    {
        get { return Singleton<TableShopItems>.Instance; }
    }

    /// <summary>
    /// For a few formation items and one board item, computes an effect value from level and
    /// inserts it into the localized details2 template; every other item gets the template text as
    /// is. Items are matched by item_id % 10000 + 10000, so ids 10123 and 30123 both compare as
    /// 10123. Because level is passed by value, raising it never changes the caller's value.
    /// </summary>
    public string Getdetails2Str(DataShopItem item, int level)
    {
        if (item.type_id == (int)EShopItemType.SIT_FORMATION
            && item.item_id % 10000 + 10000 == (int)EShopItemID.SI_BFZ_CHEMICALORE)
        {
            // Items whose id is above GameDefines._infiniteID count as three levels higher; the
            // board branch below adds only one.
            if (item.item_id > GameDefines._infiniteID)
            {
                level += 3;
            }
            // Example: level 2 gives 2 * 0.015 + 0.135 = 0.165, which the 0.0% format shows as
            // 16.5%; above the id limit it becomes level 5, giving 0.21, shown as 21.0%.
            float critValue = (float)level * 0.015f + 0.135f;
            return string.Format(Util.GetLanguageStr(item.details2_id), string.Format("{0:0.0%}", critValue));
        }
        else if (item.type_id == (int)EShopItemType.SIT_FORMATION
            && item.item_id % 10000 + 10000 == (int)EShopItemID.SI_BFZ_IVT_VALVE)
        {
            if (item.item_id > GameDefines._infiniteID)
            {
                level += 3;
            }
            float shieldVal = (float)level * 0.01f + 0.09f;
            return string.Format(Util.GetLanguageStr(item.details2_id), string.Format("{0:0.0%}", shieldVal));
        }
        else if (item.type_id == (int)EShopItemType.SIT_FORMATION
            && item.item_id % 10000 + 10000 == (int)EShopItemID.SI_BFZ_MORTAR)
        {
            if (item.item_id > GameDefines._infiniteID)
            {
                level += 3;
            }
            float dropVal = (float)level * 0.03f + 0.07f;
            return string.Format(Util.GetLanguageStr(item.details2_id), string.Format("{0:0.0%}", dropVal));
        }
        else if (item.type_id == (int)EShopItemType.SIT_FORMATION
            && item.item_id % 10000 + 10000 == (int)EShopItemID.SI_FFZ_TELEPORTING)
        {
            if (item.item_id > GameDefines._infiniteID)
            {
                level += 3;
            }
            float FFZ32Value = (float)level * 0.01f + 0.09f;
            return string.Format(Util.GetLanguageStr(item.details2_id), string.Format("{0:0.0%}", FFZ32Value));
        }
        else if (item.type_id == (int)EShopItemType.SIT_FORMATION
            && item.item_id % 10000 + 10000 == (int)EShopItemID.SI_BFZ_ARMORED_SQUAD)
        {
            if (item.item_id > GameDefines._infiniteID)
            {
                level += 3;
            }
            // This branch and the other GameDefines array branches pass a plain number rather than
            // a percent string: the first entry plus level times the second.
            float newValue = GameDefines.XiaoZhuArr[0] + level * GameDefines.XiaoZhuArr[1];
            return string.Format(Util.GetLanguageStr(item.details2_id), newValue);
        }
        else if (item.type_id == (int)EShopItemType.SIT_BOARD
            && item.item_id % 10000 + 10000 == (int)EShopItemID.SI_LZM_THORNS)
        {
            if (item.item_id > GameDefines._infiniteID)
            {
                level++;
            }
            float resValue = GameDefines.RouGuGunArr[0] + GameDefines.RouGuGunArr[1] * level;
            return string.Format(Util.GetLanguageStr(item.details2_id), resValue);
        }
        else if (item.type_id == (int)EShopItemType.SIT_FORMATION 
            && item.item_id % 10000 + 10000 == (int)EShopItemID.SI_BFZ_KERORA)
        {
            if (item.item_id > GameDefines._infiniteID)
            {
                level += 3;
            }
            float newValue = GameDefines.KaoLaArr[0] + level * GameDefines.KaoLaArr[1];
            return string.Format(Util.GetLanguageStr(item.details2_id), newValue);
        }
        else if (item.type_id == (int)EShopItemType.SIT_FORMATION
            && item.item_id % 10000 + 10000 == (int)EShopItemID.SI_FFZ_EDGE)
        {
            if (item.item_id > GameDefines._infiniteID)
            {
                level += 3;
            }
            // Adds 1.0 before percent formatting, so an array result of 0.25 shows as 125.0%.
            float p = 1.0f + GameDefines.QiEArr[0] + level * GameDefines.QiEArr[1];
            return string.Format(Util.GetLanguageStr(item.details2_id), 
                string.Format("{0:0.0%}", p));
        }
        return Util.GetLanguageStr(item.details2_id);
    }

    /// <summary>
    /// Collects the items the player may use at nLevel, filtered by type. Rows with unlock_level -1
    /// appear only once the player has unlocked that specific actor or board; other rows pass when
    /// unlock_level is at most nLevel, the player is VIP, or the specific item is already unlocked.
    /// </summary>
    public List<DataShopItem> GetShopItemsByGrade(int nLevel, int type)
    {
        List<DataShopItem> DataShopItems = new List<DataShopItem>();

        foreach (DataShopItem it in this._data_dummy.Values)
        {
            if(it.unlock_level == -1)
            {
                if (it.type_id == (int)EShopItemType.SIT_FORMATION)
                {
                    // For these hidden rows the filter is literal: 0 or 2 for formations, 0 or 3
                    // for boards.
                    if (type == 0 || type == 2)
                    {
                        if (PlayerData.Instance.GetActorIsUnlock(it.item_id))
                        {
                            DataShopItems.Add(it);
                            continue;
                        }
                    }
                }

                if (it.type_id == (int)EShopItemType.SIT_BOARD)
                {
                    if (type == 0 || type == 3)
                    {
                        if (PlayerData.Instance.GetBoardIsUnlock(it.item_id))
                        {
                            DataShopItems.Add(it);
                            continue;
                        }
                    }
                }

                // A -1 row that fails its unlock check is skipped, even for VIP players.
                continue;
            }

            if (it.unlock_level <= nLevel || PlayerData.Instance.IsVip()
                || (it.type_id == (int)EShopItemType.SIT_FORMATION && PlayerData.Instance.GetActorIsUnlock(it.item_id))
                || (it.type_id == (int)EShopItemType.SIT_BOARD && PlayerData.Instance.GetBoardIsUnlock(it.item_id)))
            {
                // Type 0 keeps only formations and boards; any other type keeps rows whose type_id
                // equals it.
                if (type == 0)
                {
                    if (it.type_id == (int)EShopItemType.SIT_FORMATION || it.type_id == (int)EShopItemType.SIT_BOARD)
                    {
                        DataShopItems.Add(it);
                    }
                }
                else if (it.type_id == type)
                {
                    DataShopItems.Add(it);
                }
            }
        }
        return DataShopItems;
    }

    /// <summary>
    /// Returns the smallest unlock_level above nLevel among formation and board rows; e.g. levels
    /// 3, 8 and 12 with nLevel 5 give 8, and Int32.MaxValue means no later level unlocks one.
    /// </summary>
    public int GetClosestUnlockLevel(int nLevel)
    {
        List<DataShopItem> DataShopItems = new List<DataShopItem>();
        int _ret = Int32.MaxValue;
        foreach (DataShopItem it in this._data_dummy.Values)
        {
            if (it.unlock_level > nLevel)
            {
                if (it.type_id == (int)EShopItemType.SIT_FORMATION || it.type_id == (int)EShopItemType.SIT_BOARD)
                {
                    if (_ret > it.unlock_level)
                    {
                        _ret = it.unlock_level;
                    }
                }
            }
        }
        return _ret;
    }

    /// <summary>
    /// Lists items still locked: empty for VIP players, otherwise rows with unlock_level above
    /// nLevel, skipping negative unlock levels and actors or boards already unlocked, with the same
    /// type filter as GetShopItemsByGrade.
    /// </summary>
    public List<DataShopItem> GetShopItemsUnable(int nLevel, int type)
    {
        List<DataShopItem> DataShopItems = new List<DataShopItem>();
        if (PlayerData.Instance.IsVip())
        {
            return DataShopItems;
        }
        foreach (DataShopItem it in this._data_dummy.Values)
        {
            if (it.unlock_level < 0 || (it.type_id == (int)EShopItemType.SIT_FORMATION && PlayerData.Instance.GetActorIsUnlock(it.item_id))
                || (it.type_id == (int)EShopItemType.SIT_BOARD && PlayerData.Instance.GetBoardIsUnlock(it.item_id)))
            {
                continue;
            }

            if (it.unlock_level > nLevel)
            {
                if (type == 0)
                {
                    if (it.type_id == (int)EShopItemType.SIT_FORMATION || it.type_id == (int)EShopItemType.SIT_BOARD)
                    {
                        DataShopItems.Add(it);
                    }
                }
                else if (it.type_id == type)
                {
                    DataShopItems.Add(it);
                }
            }
        }
        return DataShopItems;
    }

    /// <summary>
    /// Returns the shop row id of the first row matching both item id and type, or 0; with
    /// duplicates, which row wins depends on dictionary enumeration order.
    /// </summary>
    public int GetShopIDByItemID(int id, EShopItemType type)
    {
        foreach (DataShopItem it in this._data_dummy.Values)
        {
            if (it.item_id == id && it.type_id == (int)type)
            {
                return (int)it.id;
            }
        }

        return 0;
    }

    /// <summary>
    /// Keeps only formation and board rows whose unlock_level equals nLevel exactly.
    /// </summary>
    public List<DataShopItem> GetCertainShopItemsByShopLevel(int nLevel)
    {
        List<DataShopItem> DataShopItems = new List<DataShopItem>();
        foreach (DataShopItem it in this._data_dummy.Values)
        {
            if (it.unlock_level == nLevel)
            {
                if (it.type_id == (int)EShopItemType.SIT_FORMATION || it.type_id == (int)EShopItemType.SIT_BOARD)
                {
                    DataShopItems.Add(it);
                }
            }
        }
        return DataShopItems;
    }

    public List<DataShopItem> GetShopItemsByType(int nType)
    {
        List<DataShopItem> dataList = new List<DataShopItem>();
        foreach (DataShopItem it in this._data_dummy.Values)
        {
            // Asking for SIT_SKIN also returns SIT_SKIN_PIECE rows; every other type must match
            // type_id exactly.
            if (nType == (int)EShopItemType.SIT_SKIN)
            {
                if (it.type_id == (int)EShopItemType.SIT_SKIN || it.type_id == (int)EShopItemType.SIT_SKIN_PIECE)
                {
                    dataList.Add(it);
                }
            }
            else
            {
                if (it.type_id == nType)
                {
                    dataList.Add(it);
                }
            }
        }
        return dataList;
    }

    /// <summary>
    /// Returns the first row with matching type_id and item_id, or null when none matches.
    /// </summary>
    public DataShopItem GetDataBuyTypeAndID(int type, int id)
    {
        DataShopItem item = null;
        foreach (var data in _data_dummy)
        {
            if (data.Value.type_id == type && data.Value.item_id == id)
            {
                item = data.Value;
                break;
            }
        }
        return item;
    }
}
