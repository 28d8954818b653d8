/*
 * Singleton elf table that decodes a packed typeID: the digits from the millions place up give the
 * row id, and each of three two-digit groups below it counts as an extra part when nonzero. The
 * number of parts, 1 to 4, picks the common, rare, super or legend column for the icon, icon
 * background, name and des3 getters. Only how many groups are nonzero matters to those getters,
 * not their values.
 */
using System.Collections.Generic;
using System.Linq;

public class TableElf : DataTableBase<DataElf>
{
    public TableElf()
    {
        _data_dummy = new Dictionary<uint, DataElf>();
    }

    public static TableElf Instance
    {
        get { return Singleton<TableElf>.Instance; }
    }

    /// <summary>
    /// 获取精灵typeID的所有阶段
    /// </summary>
    /// <param name="typeID"></param>
    /// <returns></returns>
    private List<int> GetAllTypeID(int typeID)
    {
        List<int> typeIDList = new List<int>();
        // The row id is added even when it is 0, so the list is never empty and holds 1 to 4
        // entries.
        typeIDList.Add(GetElfID(typeID));

        // For 3010200, 10200 / 10000 gives 1 here, 200 / 100 gives 2 next and 0 comes last, so the
        // list is [3, 1, 2].
        int typeID1 = (typeID % 1000000) / 10000;
        if (typeID1 != 0)
        {
            typeIDList.Add(typeID1);
        }

        int typeID2 = typeID % 10000 / 100;
        if (typeID2 != 0)
        {
            typeIDList.Add(typeID2);
        }

        int typeID3 = typeID % 100;
        if (typeID3 != 0)
        {
            typeIDList.Add(typeID3);
        }

        return typeIDList;
    }

    public int GetElfID(int typeID)
    {
        // Integer division drops the six low digits, so 3010200 gives 3.
        return typeID / 1000000;
    }

    public string GetIcon(int typeID)
    {
        // Non-positive ids return GameDefines.GostElfName without any decoding.
        if (typeID <= 0) return GameDefines.GostElfName;
        int elfID = GetElfID(typeID);
        // Count 3 for 3010200 selects icon_super from row 3.
        switch (GetAllTypeID(typeID).Count)
        {
            case 1:
                return GetData(elfID).icon_common;
            case 2:
                return GetData(elfID).icon_rare;
            case 3:
                return GetData(elfID).icon_super;
            case 4:
                return GetData(elfID).icon_legend;
            default:
                return string.Empty;
        }
    }

    public string GetIconBg(int typeID)
    {
        int elfID = GetElfID(typeID);
        switch (GetAllTypeID(typeID).Count)
        {
            case 1:
                return GetData(elfID).elf_icon_bg_common;
            case 2:
                return GetData(elfID).elf_icon_bg_rare;
            case 3:
                return GetData(elfID).elf_icon_bg_super;
            case 4:
                return GetData(elfID).elf_icon_bg_legend;
            default:
                return string.Empty;
        }
    }

    public string GetName(int typeID)
    {
        int elfID = GetElfID(typeID);
        switch (GetAllTypeID(typeID).Count)
        {
            case 1:
                return GetData(elfID).name_common;
            case 2:
                return GetData(elfID).name_rare;
            case 3:
                return GetData(elfID).name_super;
            case 4:
                return GetData(elfID).name_legend;
            default:
                return string.Empty;
        }
    }

    public string GetDes3(int typeID)
    {
        int elfID = GetElfID(typeID);
        switch (GetAllTypeID(typeID).Count)
        {
            case 1:
                return GetData(elfID).des3_common;
            case 2:
                return GetData(elfID).des3_rare;
            case 3:
                return GetData(elfID).des3_super;
            case 4:
                return GetData(elfID).des3_legend;
            default:
                return string.Empty;
        }
    }
}
