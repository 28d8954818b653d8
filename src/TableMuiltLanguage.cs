/*
 * Serves localized text per language: each of the three handled languages has its own dictionary,
 * loaded from its own zip file the first time text is requested in that language. StartInit must
 * be called first; until then GetData returns null and GetText falls back to a few built-in
 * strings or the id itself. GameConfige.languageType is read on every call, so changing the
 * language at runtime switches dictionaries and may trigger a load. The same class also rewrites
 * title and bg sprite names to carry a language suffix.
 */
using System;
using System.Collections.Generic;
public class DataMutiLanguage
{
    public uint id;
    public string value;
}

public class TableMutiLanguage : DataTableBase<DataMutiLanguage>
{
    public TableMutiLanguage() 
        : base()
    {
        // The base _data_dummy is created, but lookups here go through the three per-language
        // dictionaries instead.
        _data_dummy = new Dictionary<uint, DataMutiLanguage>();
        _data_dummy_cn = new Dictionary<uint, DataMutiLanguage>();
        _data_dummy_en = new Dictionary<uint, DataMutiLanguage>();
        _data_dummy_tw = new Dictionary<uint, DataMutiLanguage>();
    }

    /// <summary>
    /// Gate for GetData; StartInit sets it and nothing here clears it.
    /// </summary>
    private bool init = false;

    // thread safe singleton
    public static TableMutiLanguage Instance
    {
        get { return Singleton<TableMutiLanguage>.Instance; }
    }

    public void StartInit()
    {
        init = true;
    }

    
    /// <summary>
    /// Static, so one suffix map is shared by every instance; it is built lazily by AfterInit or
    /// GetSpriteName, whichever runs first.
    /// </summary>
    public static Dictionary<LanguageType, string> _dic_sprite_addition;
    private Dictionary<uint, DataMutiLanguage> _data_dummy_cn;
    private Dictionary<uint, DataMutiLanguage> _data_dummy_en;
    private Dictionary<uint, DataMutiLanguage> _data_dummy_tw;

    /// <summary>
    /// Any language other than English or traditional Chinese gets the simplified Chinese
    /// dictionary, which may still be empty if GetData has not loaded it yet.
    /// </summary>
    public Dictionary<uint, DataMutiLanguage> GetMap()
    {
        if (GameConfige.languageType == LanguageType.ENGLISH)
        {
            return _data_dummy_en;
        }
        else if (GameConfige.languageType == LanguageType.中文简体)
        {
            return _data_dummy_cn;
        }
        else if (GameConfige.languageType == LanguageType.中文正體)
        {
            return _data_dummy_tw;
        }
        else
        {
            return _data_dummy_cn;
        }
    }

    /// <summary>
    /// Does no loading and does not call the base method; it only makes sure the sprite suffix map
    /// exists. GetData calls it after each lazy load.
    /// </summary>
    public override void AfterInit(string file)
    {
        if (_dic_sprite_addition == null)
        {
            _dic_sprite_addition = new Dictionary<LanguageType, string>();
            _dic_sprite_addition.Add(LanguageType.中文简体, "CN");
            _dic_sprite_addition.Add(LanguageType.ENGLISH, "EN");
            _dic_sprite_addition.Add(LanguageType.中文正體, "TW");
        }
    }

    /// <summary>
    /// Takes the text before the first underscore; if it is title or bg, the whole name becomes
    /// that prefix plus the current language suffix, e.g. bg_CN becomes bg_EN in English and
    /// title_old_x becomes title_CN in simplified Chinese. Other names and the empty string are
    /// left as they are, and the current language must be one of the three map keys or the indexer
    /// throws.
    /// </summary>
    public void GetSpriteName(ref string spriteName)
    {
        if (_dic_sprite_addition == null)
        {
            _dic_sprite_addition = new Dictionary<LanguageType, string>();
            _dic_sprite_addition.Add(LanguageType.中文简体, "CN");
            _dic_sprite_addition.Add(LanguageType.ENGLISH, "EN");
            _dic_sprite_addition.Add(LanguageType.中文正體, "TW");
        }

        if (spriteName != string.Empty)
        {
            string name = spriteName.Split('_')[0];
            if (name == "title")
            {
                spriteName = "title" + "_" + _dic_sprite_addition[GameConfige.languageType];
            }
            else if(name == "bg")
            {
                spriteName = "bg" + "_" + _dic_sprite_addition[GameConfige.languageType];
            }
        }
    }

    /// <summary>
    /// Loads the current language's file only while its dictionary is still empty, then looks the
    /// id up. A language outside the three leaves map null and returns null, unlike GetMap, which
    /// falls back to simplified Chinese.
    /// </summary>
    public DataMutiLanguage GetData(int key)
    {
        if (!init)
        {
            return null;
        }

        if (GameConfige.languageType == LanguageType.ENGLISH)
        {
            if (_data_dummy_en.Count == 0)
            {
                DataParser._Init<DataMutiLanguage>(DataParser._ReadFile("mutiLanguageTable_EN.zip"), _data_dummy_en);
                AfterInit("mutiLanguageTable_EN.zip");
            }
        }
        else if (GameConfige.languageType == LanguageType.中文简体)
        {
            if (_data_dummy_cn.Count == 0)
            {
                DataParser._Init<DataMutiLanguage>(DataParser._ReadFile("mutiLanguageTable_CN.zip"), _data_dummy_cn);
                AfterInit("mutiLanguageTable_CN.zip");
            }
        }
        else if (GameConfige.languageType == LanguageType.中文正體)
        {
            if (_data_dummy_tw.Count == 0)
            {
                DataParser._Init<DataMutiLanguage>(DataParser._ReadFile("mutiLanguageTable_TW.zip"), _data_dummy_tw);
                AfterInit("mutiLanguageTable_TW.zip");
            }
        }

        Dictionary<uint, DataMutiLanguage> map = null;
        if (GameConfige.languageType == LanguageType.ENGLISH)
        {
            map = _data_dummy_en;
        }
        else if (GameConfige.languageType == LanguageType.中文简体)
        {
            map = _data_dummy_cn;
        }
        else if (GameConfige.languageType == LanguageType.中文正體)
        {
            map = _data_dummy_tw;
        }

        // In the default unchecked context a negative id wraps to a large uint and simply misses.
        uint k = (uint)key;
        if (map != null && map.ContainsKey(k))
        {
            return map[k];
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// Table text wins; the built-in strings are used only when GetData returns null, whether
    /// because StartInit has not run, the id is unknown or the language is not handled.
    /// </summary>
    public string GetText(int id)
    {
        DataMutiLanguage data = GetData(id);
        if (data != null)
        {
            return data.value;
        }
        else if (id == 2701 || id == 3303)
        {
            if (GameConfige.languageType == LanguageType.ENGLISH)
            {
                return "OK";
            }
            else if (GameConfige.languageType == LanguageType.中文简体)
            {
                return "确定";
            }
            else if (GameConfige.languageType == LanguageType.中文正體)
            {
                return "確定";
            }
            else
            {
                return "OK";
            }
            
        }
        else if (id == 3304)
        {
            if (GameConfige.languageType == LanguageType.ENGLISH)
            {
                return "Cancel";
            }
            else if (GameConfige.languageType == LanguageType.中文简体)
            {
                return "取消";
            }
            else if (GameConfige.languageType == LanguageType.中文正體)
            {
                return "取消";
            }
            else
            {
                return "Cancel";
            }
        }
        else if (id == 20308)
        {
            if (GameConfige.languageType == LanguageType.ENGLISH)
            {
                return "Not Again";
            }
            else if (GameConfige.languageType == LanguageType.中文简体)
            {
                return "不再提示";
            }
            else if (GameConfige.languageType == LanguageType.中文正體)
            {
                return "不再提示";
            }
            else
            {
                return "Not Again";
            }
        }
        else if (id == 2702)
        {
            if (GameConfige.languageType == LanguageType.ENGLISH)
            {
                return "Update";
            }
            else if (GameConfige.languageType == LanguageType.中文简体)
            {
                return "更新";
            }
            else if (GameConfige.languageType == LanguageType.中文正體)
            {
                return "更新";
            }
            else
            {
                return "Update";
            }
        }
        else if (id == 2703)
        {
            if (GameConfige.languageType == LanguageType.ENGLISH)
            {
                return "NOTICE";
            }
            else if (GameConfige.languageType == LanguageType.中文简体)
            {
                return "公 告";
            }
            else if (GameConfige.languageType == LanguageType.中文正體)
            {
                return "公 告";
            }
            else
            {
                return "NOTICE";
            }
        }
        else if (id == 3301)
        {
            if (GameConfige.languageType == LanguageType.ENGLISH)
            {
                return "Connecting";
            }
            else if (GameConfige.languageType == LanguageType.中文简体)
            {
                return "连接中...";
            }
            else if (GameConfige.languageType == LanguageType.中文正體)
            {
                return "連接中...";
            }
            else
            {
                return "Connecting";
            }
        }
        else if (id == 20142)
        {
            if (GameConfige.languageType == LanguageType.ENGLISH)
            {
                return "The network is not connected. Please check the network";
            }
            else if (GameConfige.languageType == LanguageType.中文简体)
            {
                return "网络未连接，请检查网络";
            }
            else if (GameConfige.languageType == LanguageType.中文正體)
            {
                return "網絡未連接，請檢查網絡";
            }
            else
            {
                return "The network is not connected. Please check the network";
            }
        }
        else
        {
            // Any other missing id shows as its number, e.g. 12345 becomes "12345".
            return id.ToString();
        }
    }

}
