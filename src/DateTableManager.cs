/*
 * Hands each game table a file name and then announces that loading is done. InitDateTable resets
 * two static counters and copies the English language file. It then runs Set on each table in a
 * fixed order: CopyTable writes the plain file, and the table's Init receives the same name with
 * ".zip". After the list it starts the language table, logs the count and any blank files, and
 * sends EID_LoadTableComplete. CopyTable writes files only when GameDefines.USE_LOCAL_TABLE is on.
 * WriteTablesMD5 works on its own, turning a name-to-md5 map into "name|md5" lines.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;

/// <summary>
/// Hands every table its file, then tells the login scene that the tables are ready
/// (EID_LoadTableComplete). Tables read their rows on first use. The files
/// shipped under Resources/Tables are first copied to where ResourceManager reads them
/// (persistentDataPath/Tables), in the local-table mode only.
/// </summary>
public static class DateTableManager
{
    /// <summary>
    /// The file name sits directly under persistentDataPath via Path.Combine, beside the Tables
    /// folder rather than inside it.
    /// </summary>
    public const string kTablesMD5File = "tables.md5";

    /// <summary>
    /// force is passed unchanged to every table's Init; this method does nothing else with it.
    /// </summary>
    public static void InitDateTable(bool force = false)
    {
        // _count and _blank are static, so they are cleared first; without this, a second run
        // would add to the totals and blank list of the last one.
        _count = 0;
        _blank.Clear();
        // Only the _EN language file is written here, and it is written before
        // TableMutiLanguage.StartInit runs at the end of this method.
        CopyTable("mutiLanguageTable_EN");
        // Each Set copies first and then calls Init, so _count grows by one per line. There are 73
        // Set calls, from here through xlua, so the log shows 73 tables.
        Set(NewBeeTable.Instance, "newbee", force);
        Set(SoundTable.Instance, "sound", force);
        Set(TableAITactic.Instance, "aitactic", force);
        Set(TableAchieveExp.Instance, "achieveexp", force);
        Set(TableAchievement.Instance, "achievement", force);
        Set(TableAds.Instance, "ads", force);
        Set(TableAnimalFace.Instance, "animalface", force);
        Set(TableAnimals.Instance, "animals", force);
        Set(TableBananaMode.Instance, "bananamode", force);
        Set(TableBattleTalk.Instance, "battletalk", force);
        Set(TableBoardShape.Instance, "boardshape", force);
        Set(TableBoards.Instance, "boards", force);
        Set(TableCandyShop.Instance, "candyshop", force);
        Set(TableChampionConfig.Instance, "championconfig", force);
        Set(TableClientConfig.Instance, "clientconfig", force);
        Set(TableCountryHost.Instance, "countryhost", force);
        Set(TableCreatAIFormation_DongWu.Instance, "creataiformation_dongwu", force);
        Set(TableCreatAIFormation_GunSheng.Instance, "creataiformation_gunsheng", force);
        Set(TableCreatAIFormation_LiuPai.Instance, "creataiformation_liupai", force);
        Set(TableElf.Instance, "elf", force);
        Set(TableElfLevel.Instance, "elflevel", force);
        Set(TableEmotion.Instance, "emotion", force);
        Set(TableEventFestivalShop.Instance, "eventfestivalshop", force);
        Set(TableExp.Instance, "exp", force);
        Set(TableFormation.Instance, "formation", force);
        Set(TableFriendsInvateChest.Instance, "friendsinvatechest", force);
        Set(TableGift.Instance, "gift", force);
        Set(TableGroupGift.Instance, "groupgift", force);
        Set(TableHeadFrame.Instance, "headframe", force);
        Set(TableHeroRate.Instance, "herorate", force);
        Set(TableItem.Instance, "item", force);
        Set(TableJoin.Instance, "join", force);
        Set(TableLevelEvent.Instance, "levelevent", force);
        Set(TableLevelintro.Instance, "levelintro", force);
        Set(TableMainUIAnimal.Instance, "mainuianimal", force);
        Set(TableMatchingTip.Instance, "matchingtip", force);
        Set(TableMission.Instance, "mission", force);
        Set(TableMissionShop.Instance, "missionshop", force);
        Set(TableMissionShopExtra.Instance, "missionshopextra", force);
        // This name keeps its capitals, unlike the others; the copied file and the Init name both
        // use it exactly as written.
        Set(TablePVPAI.Instance, "PVPAITable", force);
        Set(TableParticle.Instance, "particle", force);
        Set(TableProps.Instance, "props", force);
        Set(TableRandomName.Instance, "randomname", force);
        Set(TableRankExtraScoreAdd.Instance, "rankextrascoreadd", force);
        Set(TableRankSeasonAccount.Instance, "rankseasonaccount", force);
        Set(TableRankShop.Instance, "rankshop", force);
        Set(TableRecharge.Instance, "recharge", force);
        Set(TableRedPacket.Instance, "redpacket", force);
        Set(TableRefreshMission.Instance, "refreshmission", force);
        Set(TableShopExp.Instance, "shopexp", force);
        Set(TableShopItems.Instance, "shopitems", force);
        Set(TableShopRandom.Instance, "shoprandom", force);
        Set(TableShopUnlock.Instance, "shopunlock", force);
        Set(TableStage.Instance, "stage", force);
        Set(TableStageNewbee.Instance, "stagenewbee", force);
        Set(TableStage_NewBalloon.Instance, "stage_newballoon", force);
        Set(TableStage_balloon.Instance, "stage_balloon", force);
        Set(TableStage_stone.Instance, "stage_stone", force);
        Set(TableStage_tree.Instance, "stage_tree", force);
        Set(TableTexture.Instance, "texture", force);
        Set(TableTimeLimit.Instance, "timelimit", force);
        Set(TableTips.Instance, "tips", force);
        Set(TableTutotialStage.Instance, "tutotialstage", force);
        Set(TableUnitChest.Instance, "unitchest", force);
        Set(TableUnitLevel.Instance, "unitlevel", force);
        Set(TableUnitStallUnlock.Instance, "unitstallunlock", force);
        Set(TableUnityIAP.Instance, "unityiap", force);
        Set(TableUnityPower.Instance, "unitypower", force);
        Set(TableUnlockLevel.Instance, "unlocklevel", force);
        Set(TableVIP.Instance, "vip", force);
        Set(TableWeapons.Instance, "weapons", force);
        Set(TableWeeklyRankReward.Instance, "weeklyrankreward", force);
        Set(TableXlua.Instance, "xlua", force);
        // The language table picks its file (mutiLanguageTable_EN/CN/TW) by GameConfige.languageType.
        TableMutiLanguage.Instance.StartInit();

        // The suffix is added only in local-table mode, the only mode in which CopyTable writes
        // any files.
        Debug.Log("DateTableManager: " + _count + " tables set up" + (GameDefines.USE_LOCAL_TABLE ? " from Resources/Tables" : string.Empty));
        // Outside local-table mode this list stays empty, because CopyTable returns before it can
        // record a missing asset.
        if (_blank.Count > 0)
        {
            Debug.Log("DateTableManager: not shipped, left empty: " + string.Join(", ", _blank.ToArray()));
        }
        // Sent only after every Init and StartInit call has returned, so listeners run after all
        // tables have been given their files.
        SystemBasis<EventManager>.Instance.SendEvent(EventID.EID_LoadTableComplete);
    }

    /// <summary>
    /// Keeps the md5 of each table file in the update index ("name" → "md5"), a "name|md5" line
    /// each, in persistentDataPath/tables.md5.
    /// </summary>
    public static void WriteTablesMD5(Dictionary<string, string> md5)
    {
        // Builds the whole file in memory and writes it in one call at the end.
        StringBuilder builder = new StringBuilder();
        foreach (KeyValuePair<string, string> each in md5)
        {
            // Only .zip and .txt keys are kept. For example, {"boards.zip":"h1", "ui.png":"h2"}
            // writes the single line "boards.zip|h1"; lines follow the dictionary's enumeration
            // order.
            if (each.Key.EndsWith(".zip") || each.Key.EndsWith(".txt"))
            {
                // Lines always end in '\n', whatever the platform's own newline is.
                builder.Append(each.Key).Append('|').Append(each.Value).Append('\n');
            }
        }
        // CreateDirectory does nothing if the folder already exists; WriteAllText then replaces
        // the whole file, so entries from an earlier write do not survive.
        Directory.CreateDirectory(Application.persistentDataPath);
        File.WriteAllText(Path.Combine(Application.persistentDataPath, kTablesMD5File), builder.ToString());
    }

    /// <summary>
    /// Shared by every call; only InitDateTable resets them.
    /// </summary>
    private static int _count;
    private static List<string> _blank = new List<string>();

    /// <summary>
    /// T is limited to the row class of a DataTableBase, so every table in the list goes through
    /// the same copy-then-Init path.
    /// </summary>
    private static void Set<T>(DataTableBase<T> table, string name, bool force) where T : class, new()
    {
        // The copy comes before Init, so in local-table mode the plain file is already on disk
        // when the table receives its name.
        CopyTable(name);
        table.Init(name + ".zip", force);
        _count++;
    }

    /// <summary>
    /// Writes Resources/Tables/name to persistentDataPath/Tables/name.txt, where ResourceManager
    /// reads it. A table that is not shipped is written empty, so reading it finds no rows instead
    /// of a missing file (which ResourceManager answers by going back to the login scene).
    /// </summary>
    private static void CopyTable(string name)
    {
        // strTablePath is joined by plain string concatenation, so it must carry its own
        // separators; files end up at dir + name + ".txt".
        string dir = Application.persistentDataPath + ResourceManager.strTablePath;
        // The folder is created in both modes, because this runs before the mode check.
        Directory.CreateDirectory(dir);
        // Outside the local-table mode the tables are the enciphered ones the update brings: nothing plain is written.
        if (!GameDefines.USE_LOCAL_TABLE)
        {
            return;
        }
        // Resources.Load takes the path without an extension, relative to a Resources folder.
        TextAsset asset = Resources.Load<TextAsset>("Tables/" + name);
        if (asset == null)
        {
            _blank.Add(name);
        }
        // A missing asset writes an empty string, so in local-table mode the file always exists
        // afterwards, and any earlier copy is overwritten either way.
        File.WriteAllText(dir + name + ".txt", asset != null ? asset.text : string.Empty);
    }
}
