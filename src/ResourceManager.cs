/*
 * Builds file and resource paths for the game and loads data through them: folder prefixes under
 * Resources from ResPath, and persistentDataPath-based locations for tables, asset bundles, APK
 * downloads, screenshots and video. Screenshots are written and read back as numbered files in one
 * folder. ReadTextAsset reads a table file, and a missing file sends the game back to the login
 * scene. Loaded Resources objects are cached by name, and GetResource either clones them or hands
 * back the shared cached object.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

using UnityEngine;
using Object = UnityEngine.Object;

public class ResourceManager : SystemBasis<ResourceManager>
{
    public const string strRoot = "";
    public const string strUIPath = "ResUI/";
    public const string strTablePath = "/Tables/";
    public const string strAssetsBundlesPath = "/AssetsBundles/";
    public const string strMvPath = "ResMv/";
    public const string strStageBTPath = "ResStageBT/";
    public const string strDataPath = "Data/";
    public const string strCamera = "Camera/";
    public const string strPlayer = "Player/";
    public const string strBlood = "Effect/Bloods/";
    public const string strParticle = "Effect/";
    public const string strSound = "Sound/";

    public const string strScreenShot = "/ScreenShot";
    public const string strVideos = "/Video";

    /// <summary>
    /// Unknown types give null, so FormatPathInGame then returns the bare persistentDataPath.
    /// </summary>
    private string GetPathInGame(InGamePath type)
    {
        switch (type)
        {
            case InGamePath.ScreenShot:
                return strScreenShot;
            case InGamePath.Video:
                return strVideos;
            default:
                return null;
        }
    }

    /// <summary>
    /// Maps a ResPath to its folder prefix under Resources; RootPath and any unmatched value both
    /// give an empty prefix, and the unmatched case also logs an error.
    /// </summary>
    private string GetPath(ResPath type)
    {
        if (type == ResPath.RootPath)
        {
            return string.Empty;
        }
        if (type == ResPath.UIPath)
        {
            return strUIPath;
        }
        if (type == ResPath.MvPath)
        {
            return strMvPath;
        }
        if (type == ResPath.StageBTPath)
        {
            return strStageBTPath;
        }
        if (type == ResPath.DataPath)
        {
            return strDataPath;
        }
        if (type == ResPath.Camera)
        {
            return strCamera;
        }
        if (type == ResPath.Player)
        {
            return strPlayer;
        }
        if (type == ResPath.Blood)
        {
            return strBlood;
        }
        if (type == ResPath.Particle)
        {
            return strParticle;
        }
        if (type == ResPath.Sound)
        {
            return strSound;
        }
        LogManager.LogError("没找到：" + type);
        return string.Empty;
    }

    /// <summary>
    /// Despite the property name, this holds Application.persistentDataPath, read once when the
    /// class is first initialized; tables, bundles and APK downloads are all located under it.
    /// </summary>
    private static readonly string strStreamingAssetsPath = Application.persistentDataPath;

    public static string StreamingAssetsPath { get { return strStreamingAssetsPath; } }
    public static string ResourcePath { get { return Application.dataPath + "/Resources"; } }

    /// <summary>
    /// Prefix plus name with no separator added, e.g. (UIPath, "Main") gives "ResUI/Main"; each
    /// prefix carries its own trailing slash.
    /// </summary>
    public string FormatPath(ResPath parent, string file_name)
    {
        StringBuilder builder = new StringBuilder();
        builder.Append(GetPath(parent));
        builder.Append(file_name);

        return builder.ToString();
    }

    public string FormatPathInGame(InGamePath parent)
    {
        string _root = Application.persistentDataPath;
        string _path = _root + GetPathInGame(parent);

        return _path;
    }

    #region Screnshot
    public void SaveScreenShot(Texture2D tex, string fileName)
    {
        // File.WriteAllBytes does not create folders, so the screenshot folder is made here when
        // it is missing.
        if (!Directory.Exists(FormatPathInGame(InGamePath.ScreenShot)))
        {
            Directory.CreateDirectory(FormatPathInGame(InGamePath.ScreenShot));
        }

        // The bytes are encoded before Compress changes the texture's format in memory; 80 is the
        // JPG quality on a 0 to 100 scale.
        byte[] bytes = tex.EncodeToJPG(80);

        tex.Compress(false);

        // The full name is the folder, "//", the given name and ".png", e.g. name "3" becomes
        // <persistentDataPath>/ScreenShot//3.png.
        File.WriteAllBytes(Util.ConcatString(FormatPathInGame(InGamePath.ScreenShot), "//", fileName, ".png"), bytes);
    }

    public void ClearScreenShots()
    {
        string _fullPath = string.Empty;
        // Deletes numbered files from 1 up to MAX_SCREEN_SHOT_COUNT - 1; numbers with no file are
        // skipped.
        for (int i = 1; i < GameDefines.MAX_SCREEN_SHOT_COUNT; i++)
        {
            _fullPath = Util.ConcatString(FormatPathInGame(InGamePath.ScreenShot), "//", i.ToString(), ".png");
            if (File.Exists(_fullPath))
            {
                File.Delete(_fullPath);
            }
        }
    }

    public class CapturedTexture
    {
        public DateTime _captureTime;
        public Texture2D tex;
    }

    /// <summary>
    /// The captures kept in memory (Util.temp_chaptured_texs), oldest first, stamped now.
    /// </summary>
    public List<CapturedTexture> GetAllScreenShotsTemp(int width, int height)
    {
        List<CapturedTexture> list = new List<CapturedTexture>();
        foreach (Texture2D tex in Util.temp_chaptured_texs)
        {
            list.Add(new CapturedTexture() { tex = tex, _captureTime = Util.GetCurrentDateTime() });
        }
        return list;
    }

    public List<CapturedTexture> GetAllScreenShots(int width, int height)
    {
        List<CapturedTexture> list = new List<CapturedTexture>();
        Texture2D texture;
        string _fullPath = string.Empty;
        // Probes numbers 0 to MAX_SCREEN_SHOT_COUNT - 1 and loads each file that exists, so gaps
        // are skipped and the list follows number order.
        for (int i = 0; i < GameDefines.MAX_SCREEN_SHOT_COUNT; i++)
        {
            _fullPath = Util.ConcatString(FormatPathInGame(InGamePath.ScreenShot), "//", i, ".png");
            if (File.Exists(_fullPath))
            {
                // LoadImage resizes the texture to the decoded image, so width and height only set
                // its starting size.
                texture = new Texture2D(width, height);
                texture.LoadImage(File.ReadAllBytes(_fullPath));
                texture.name = i.ToString();
                // The file's creation time is used as the capture time.
                list.Add(new CapturedTexture() { tex = texture, _captureTime = File.GetCreationTime(_fullPath) });
            }
        }
        return list;
    }

    #endregion

    public string FormatTablePath(string file_name)
    {
        StringBuilder builder = new StringBuilder();
        builder.Append(strStreamingAssetsPath);
        builder.Append(strTablePath);
        builder.Append(file_name);
        return builder.ToString();
    }


    public string FormatAssetsBundlePath(string file_name)
    {
        StringBuilder builder = new StringBuilder();
        builder.Append("file://");
        builder.Append(strStreamingAssetsPath);
        builder.Append(strAssetsBundlesPath);
        builder.Append(PlatformManifest.GetPlatFormPath());
        builder.Append(file_name);

        return builder.ToString();
    }

    public string FormatAssetsAPK()
    {
        StringBuilder builder = new StringBuilder();
        builder.Append(strStreamingAssetsPath);
        builder.Append("/APKDownload/");
        return builder.ToString();
    }


    /// <summary>
    /// A .txt name is first switched to .zip; only when USE_LOCAL_TABLE is set does .zip become
    /// .txt again, so local mode reads plain text and otherwise the .zip file is read.
    /// </summary>
    public string ReadTextAsset(string file_path, string file_name)
    {
        if (file_path.Contains(".txt"))
        {
            Debug.LogError("file_contains.txt");
            file_path = file_path.Replace(".txt", ".zip");
        }
        if (GameDefines.USE_LOCAL_TABLE && file_path.Contains(".zip"))
        {
            file_path = file_path.Replace(".zip", ".txt");
        }
        string _file_str = string.Empty;

        if (System.IO.File.Exists(file_path) == true)
        {
            FileStream filestream = new FileStream(file_path, FileMode.Open, FileAccess.Read);
            StreamReader streamReader = new StreamReader(filestream, Encoding.UTF8);
            _file_str = streamReader.ReadToEnd();
            // Only non-local files go through Util.RYFastDecryptCaesar; local .txt tables are
            // returned as read.
            if (GameDefines.USE_LOCAL_TABLE==false)
            {
                _file_str = Util.RYFastDecryptCaesar(ref _file_str);
            }
            streamReader.Close();
            filestream.Close();
        }
        else
        {
            // A missing table file deletes asset.idx under persistentDataPath and starts the login
            // scene again, and the caller gets an empty string.
            var idx_path = string.Format("{0}/asset.idx", StreamingAssetsPath);

            System.IO.File.Delete(idx_path);

            LoginScene login_scene = new LoginScene();
            login_scene.Load();
            return string.Empty;
        }
        return _file_str;
    }
    /// <summary>
    /// Keyed by the full resource name after any ResPath prefix; only successful loads are stored,
    /// so a name that fails to load is looked up again on every call.
    /// </summary>
    private Dictionary<string, UnityEngine.Object> _cache_resource_loaded = new Dictionary<string, Object>();
    private Dictionary<string, UnityEngine.Object> _cache_assetbundle_loaded = new Dictionary<string, Object>();
    private Object _getResouce(string res_name)
    {
        if (_cache_resource_loaded.ContainsKey(res_name) == false)
        {
            Object o = Resources.Load(res_name);
            if (o != null)
            {
                _cache_resource_loaded.Add(res_name, o);
            }
        }
        if (this._cache_resource_loaded.ContainsKey(res_name) == true)
        {
            Object o = this._cache_resource_loaded[res_name];
            return o;
        }
        return null;
    }

    /// <summary>
    /// A fresh instance of the resource.
    /// </summary>
    public T GetResource<T>(string res_name) where T : class
    {
        return GetResource<T>(res_name, true);
    }

    /// <summary>
    /// With a parentPath the name is prefixed first, e.g. ("Main", false, ResPath.Camera) loads
    /// "Camera/Main". With instantiate false the cached object itself is returned, so changes to it
    /// reach every later caller. Component types come from GetComponent on the loaded GameObject,
    /// giving null if it is not a GameObject or lacks the component; other types are a plain cast.
    /// </summary>
    public T GetResource<T>(string res_name, bool instantiate, ResPath parentPath = ResPath.NULL) where T : class
    {

        if (parentPath != ResPath.NULL)
        {
            res_name = this.FormatPath(parentPath, res_name);
        }
        Object _object = _getResouce(res_name);
        T t = null;
        if (_object != null)
        {
            Object o = instantiate ? Object.Instantiate(_object) : _object;
            Type _type = typeof(T);
            if (_type.IsSubclassOf(typeof(Component)))
            {
                GameObject _obj = o as GameObject;
                if (_obj != null)
                {
                    t = _obj.GetComponent(_type) as T;
                }
            }
            else
            {
                t = o as T;
            }
        }
        return t;
    }

    /// <summary>
    /// Always reports version "0".
    /// </summary>
    public string GetResVersion()
    {
        string _version = "0";

        return _version;
    }
}
