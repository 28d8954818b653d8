using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The first scene's root object. It stays across scenes, starts the game's systems in the order
/// they need each other, ticks them every frame and hands on pause, focus and quit.
/// </summary>
public class GameRoot : MonoBehaviour
{
	public static GameRoot Root;

	// The Google Play account of a third-party login, read by UI_Register.
	public static string gpOrgcUserID = string.Empty;
	public static string gpOrgcUserName = string.Empty;
	public static string gpOrgcIconUrl = string.Empty;

	// The festival atlas that DownloadAssetBundle puts here and MainScene clears.
	public UIAtlas festivalAtlas;
	public Material festivalMat;
	public Texture festivalTexture;

	void Awake()
	{
		Root = this;
		DontDestroyOnLoad(gameObject);

		SystemBasis<EventManager>.Instance.Init();
		SystemBasis<TimeEventManager>.Instance.Init();
		SystemBasis<ResourceManager>.Instance.Init();
		SystemBasis<AudioManager>.Instance.Init();
		SystemBasis<UIFactory>.Instance.Init();
		SystemBasis<NewbeeGuide>.Instance.Init();
		// Helpshift is installed on the UI root's object, so after the UI stack.
		SystemBasis<HelpshiftManager>.Instance.Init();
		SystemBasis<AdManager>.Instance.Init();
		SystemBasis<EventManager>.Instance.RegisterEvent(EventID.EID_LoadScene, OnLoadScene);
		SystemBasis<SceneLoadManager>.Instance.Init();
	}

	void Update()
	{
		SystemBasis<EventManager>.Instance.Update();
		SystemBasis<TimeEventManager>.Instance.Update();
		SystemBasis<AudioManager>.Instance.Update();
		SystemBasis<AchievementManager>.Instance.Update();
		SystemBasis<AdManager>.Instance.Update();
		SystemBasis<SceneLoadManager>.Instance.Update();
	}

	void LateUpdate()
	{
		SystemBasis<AudioManager>.Instance.LateUpdate();
		SystemBasis<SceneLoadManager>.Instance.LateUpdate();
	}

	// Nothing else handles EID_LoadScene: the named scene is loaded here, and its completion is sent
	// on the next frame, once the old scene's objects are gone.
	void OnLoadScene(EventParam param)
	{
		LoadSceneParam p = param as LoadSceneParam;
		SceneManager.LoadScene(p._scene_file);
		StartCoroutine(SceneLoaded());
	}

	IEnumerator SceneLoaded()
	{
		yield return null;
		SystemBasis<EventManager>.Instance.SendEvent(EventID.EID_LoadScene_Complete);
	}

	void OnApplicationPause(bool pause)
	{
		SystemBasis<EventManager>.Instance.OnAppPause(pause);
		SystemBasis<AudioManager>.Instance.OnAppPause(pause);
		SystemBasis<SceneLoadManager>.Instance.OnAppPause(pause);
	}

	void OnApplicationFocus(bool focus)
	{
		SystemBasis<EventManager>.Instance.OnAppFocus(focus);
		SystemBasis<AudioManager>.Instance.OnAppFocus(focus);
		SystemBasis<SceneLoadManager>.Instance.OnAppFocus(focus);
	}

	void OnApplicationQuit()
	{
		SystemBasis<EventManager>.Instance.OnAppQuit();
		SystemBasis<AudioManager>.Instance.OnAppQuit();
		SystemBasis<SceneLoadManager>.Instance.OnAppQuit();
	}

	public static void SetTimeScale(float scale)
	{
		Time.timeScale = scale;
	}

	// The callers pass the whole new velocity of a shot.
	public static void AddVelocity(Rigidbody2D body, Vector2 velocity)
	{
		body.velocity = velocity;
	}

	public static void AddForce(Rigidbody2D body, Vector2 force)
	{
		body.AddForce(force);
	}

	/// <summary>
	/// The first start has no local asset index: the tables that the remote index names are copied
	/// out of Resources, then the update goes on with the index that the copy wrote.
	/// </summary>
	public void MoveTableFromResource(List<string> files)
	{
		SystemBasis<ResourceUpdateHelper>.Instance.MoveFileFromResources(files);
		SystemBasis<ResourceUpdateHelper>.Instance.RequestAssetIDX_Step2(true);
	}

	/// <summary>
	/// Compares the tables on disk with the md5 that the last update's index gave them; a table that
	/// differs drops the local asset index, so the next start's update fetches the tables again.
	/// </summary>
	public void CheckMD5()
	{
		string list = Path.Combine(Application.persistentDataPath, DateTableManager.kTablesMD5File);
		if (!File.Exists(list))
		{
			return;
		}
		foreach (string line in File.ReadAllLines(list))
		{
			string[] pair = line.Split('|');
			string file = Path.Combine(Application.persistentDataPath, pair[0]);
			if (pair.Length < 2 || !File.Exists(file))
			{
				continue;
			}
			using (System.Security.Cryptography.MD5 md5 = System.Security.Cryptography.MD5.Create())
			{
				string hash = BitConverter.ToString(md5.ComputeHash(File.ReadAllBytes(file))).Replace("-", string.Empty);
				if (!string.Equals(hash, pair[1], StringComparison.OrdinalIgnoreCase))
				{
					Debug.LogWarning("table changed on disk: " + pair[0]);
					File.Delete(ResourceManager.StreamingAssetsPath + "/asset.idx");
					return;
				}
			}
		}
	}

	/// <summary>
	/// Pings a host and answers "ip,milliseconds"; a host that does not answer within the timeout
	/// (in seconds) answers with the timeout.
	/// </summary>
	public void PingTest(string ip, int timeout, Action<string> callback)
	{
		StartCoroutine(Pinging(ip, timeout, callback));
	}

	IEnumerator Pinging(string ip, int timeout, Action<string> callback)
	{
		Ping ping = new Ping(ip);
		float start = Time.realtimeSinceStartup;
		while (!ping.isDone && Time.realtimeSinceStartup - start < timeout)
		{
			yield return null;
		}
		int ms = ping.isDone && ping.time >= 0 ? ping.time : timeout * 1000;
		callback(ip + "," + ms);
	}
}
