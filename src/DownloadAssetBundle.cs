/*
 * Downloads an atlas asset bundle at runtime through a chain of coroutines. StartDownLoadFestival
 * sets the paths and starts the chain: the manifest bundle is fetched first, then every dependency
 * of "atlas/festival" is downloaded one at a time, and last the bundle itself is loaded. From that
 * bundle, the UIAtlas, material and texture of the "Atlas_Festival" prefab are stored on
 * GameRoot.Root. Each stage hands the manifest and the dependency bundles to the next through its
 * completion delegate. The stored callback runs only if the chain reaches the last stage; a
 * manifest download error ends the chain without calling it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 图集动态下载挂载脚本
/// </summary>
public class DownloadAssetBundle : MonoBehaviour
{
    private string m_assetPath = string.Empty;//最终保存的ab文件的地址
    private string m_manifestPath = string.Empty;//manifest文件的路径
    /// <summary>
    /// Holds the manifest bundle; it is unloaded right after the manifest object is read from it.
    /// </summary>
    public UnityEngine.AssetBundle bundle;
    /// <summary>
    /// Bundle name as written here; it is lowercased before the manifest lookup and URL building.
    /// </summary>
    string fileName = "atlas/festival";
    public int version;
    private float time;
    public static bool USE_ASSET_DATA = false;
    /// <summary>
    /// Invoked at the very end of LoadAssetByName, after the dependency bundles are unloaded.
    /// </summary>
    public Action callback;
    /// <summary>
    /// Fixed prefab name loaded from the bundle, independent of the file name.
    /// </summary>
    string loadAtlasName_festival = "Atlas_Festival";

    public void StartDownLoadFestival(Action action)
    {
        USE_ASSET_DATA = true;
        callback = action;
        // Dependency and bundle URLs are built by plain concatenation onto this root.
        m_assetPath = SystemBasis<ResourceManager>.Instance.FormatAssetsBundlePath(string.Empty);//游戏内部的AB资源跟目录

        string strModelName = string.Empty;
        //根据目标平台动态切换Manifest文件(必须是目标平台的并且要存在。NOTE：因为只运行于Android平台，所以AB资源肯定是基于Android平台的，不同平台的AB资源是无法通用的)
        strModelName = "ANDROID";
        m_manifestPath = SystemBasis<ResourceManager>.Instance.FormatAssetsBundlePath(strModelName);//Manifest文件的相对地址(游戏内部地址)
        time = Time.time;

        // Each stage starts the next from its completion delegate, so the order manifest,
        // dependencies, asset is kept.
        StartCoroutine(DownloadAssetBundleManifest((AssetBundleManifest Manifest) => 
        {
            StartCoroutine(LoadDependenceAsset(fileName, Manifest, (string fileName2, AssetBundleManifest Manifest2, AssetBundle[] bundle) => 
            {
                StartCoroutine(LoadAssetByName(fileName2, Manifest2, bundle));
            }));
        }));
    }

    /// <summary>
    /// Bundle names recorded in a Unity manifest are lowercase, so lookups and URLs use the
    /// lowercased name.
    /// </summary>
    private string GetLower(string s)
    {
        return s.ToLower();
    }

    /// <summary>
    /// 下载Manifest文件中的所有相关信息，保存相关ab信息；
    /// </summary>
    /// <param name="finish"></param>
    public IEnumerator DownloadAssetBundleManifest(Action<AssetBundleManifest> finish = null)
    {
        WWW www = new WWW(m_manifestPath);
        yield return www;
        if (!string.IsNullOrEmpty(www.error))
        {
            LogManager.LogError(www.error);
            yield break;
        }

        bundle = www.assetBundle;//获取ab包中的所有信息

        // Unload(false) drops the bundle data but keeps the already loaded manifest object usable.
        AssetBundleManifest main = bundle.LoadAsset<AssetBundleManifest>("AssetBundleManifest");
        bundle.Unload(false);
        if (finish != null)
            finish(main);
    }

    /// <summary>
    /// 基于资源manifest，下载资源依赖；
    /// </summary>
    public IEnumerator LoadDependenceAsset(string fileName, AssetBundleManifest manifest = null, Action<string, AssetBundleManifest, AssetBundle[]> loadAsset = null)
    {
        if (manifest == null)
            yield return null;

        // Returns the full dependency list, including indirect dependencies, in manifest form.
        string[] dps = manifest.GetAllDependencies(GetLower(fileName));
        LogManager.Log("依赖资源的数目：" + dps.Length);
        AssetBundle[] dpsBundle = new AssetBundle[dps.Length];

        //依次下载依赖资源
        for (int i = 0; i < dpsBundle.Length; i++)
        {
            LogManager.Log(dps[i]);
            string dUrl = m_assetPath + dps[i];
            using (WWW www = new WWW(dUrl))
            {
                yield return www;
                if (!string.IsNullOrEmpty(www.error))
                {
                    LogManager.LogError(www.error);
                    // A failed download leaves this slot null; the unload loop in LoadAssetByName
                    // skips nulls.
                    continue;
                }
                // Dependencies stay loaded so references from the target bundle's assets can
                // resolve.
                dpsBundle[i] = www.assetBundle;
            }
        }
        if (loadAsset != null)
            loadAsset(fileName, manifest, dpsBundle);
    }

    /// <summary>
    /// 加载资源包中的资源；
    /// </summary>
    public IEnumerator LoadAssetByName(string fileName, AssetBundleManifest manifest = null, AssetBundle[] dpsBundles = null)
    {
        if (manifest == null)
        {
            yield return null;
        }

        using (WWW www = new WWW(m_assetPath + GetLower(fileName)))
        {
            yield return www;
            if (!string.IsNullOrEmpty(www.error))
            {
                LogManager.LogError(www.error);
            }
            else
            {
                AssetBundle tmp = www.assetBundle;
                string name = fileName;
                // Worked example: "atlas/festival" has no '.', so only the path is cut, giving
                // "festival"; "a/b.c" gives "b".
                if (name.LastIndexOf('.') >= 0)//去后缀
                    name = name.Substring(0, name.LastIndexOf('.'));
                if (name.LastIndexOf('/') >= 0) //去路径
                    name = name.Substring(name.LastIndexOf('/') + 1);
                LogManager.Log(name);

                // Looked up by the fixed prefab name, not by the stripped name above.
                GameObject tmpObj = tmp.LoadAsset<GameObject>(loadAtlasName_festival);
                if (tmpObj != null)
                {
                    GameRoot.Root.festivalAtlas = tmpObj.GetComponent<UIAtlas>();
                    GameRoot.Root.festivalMat = GameRoot.Root.festivalAtlas.spriteMaterial;
                    GameRoot.Root.festivalTexture = GameRoot.Root.festivalAtlas.texture;
                }
                // Unload(false) keeps the loaded prefab and its atlas alive on GameRoot.Root.
                tmp.Unload(false);
            }
        }
        // Dependencies are released only after the target asset has been loaded.
        foreach (AssetBundle bd in dpsBundles)
        {
            if (bd != null)
                bd.Unload(false);
        }

        if (callback != null)
            callback();
    }
}
