/*
 * Drives the startup update sequence as a small state machine. It fetches a version file from the
 * resource server and checks its CRC-32 checksum. It then either sends the player to an app
 * download or compares the remote asset index with the local asset.idx. New or changed files are
 * downloaded one at a time into the temporary cache, then moved into StreamingAssetsPath with the
 * new asset.idx, and files no longer listed are deleted. Steps advance only through ChangeToNext,
 * which Update applies on its next run, and every network call goes through one URLRequest
 * component built by StartUpdate, with addresses from URLBuilder.
 */
using System;
using System.IO;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

public class ResourceUpdateHelper : SystemBasis<ResourceUpdateHelper>
{
	/// <summary>
	/// Steps of the update sequence. EBS_End is the idle value set by Reset. The steps actually run
	/// VerifyAppVersion, VerifyResVersion, UpdateResource, Bulletin, regardless of declaration
	/// order.
	/// </summary>
	public enum EBootstrapStep
	{
        EBS_Bulletin,
		EBS_VerifyAppVersion,
		EBS_VerifyResVersion,
		EBS_UpdateResource,
		EBS_RequestServerList,

		EBS_FirstStep,
		EBS_End,
	};

	public enum EUpdateErrorCode
	{
		EUEC_TimeOut,
		EUEC_ConnecntFailed,
		EUEC_End
	}

	/// <summary>
	/// Lookup table for the reflected CRC-32 polynomial, filled by GetCRC32Table; null until the
	/// first checksum is computed.
	/// </summary>
	private static ulong[] Crc32Table = null;

	/// <summary>
	/// Builds the 256-entry table: each byte value is shifted right eight times, XOR-ing in
	/// 0xEDB88320 whenever the bit shifted out is 1, which gives the standard reflected CRC-32
	/// table.
	/// </summary>
	private static void GetCRC32Table()
	{
		Crc32Table = new ulong[256];
		for (int i = 0; i < 256; ++i)
		{
			ulong crc = (ulong)i;
			for (int bit = 8; bit > 0; --bit)
			{
				if ((crc & 1) == 1)
				{
					crc = (crc >> 1) ^ 0xEDB88320;
				}
				else
				{
					crc >>= 1;
				}
			}
			Crc32Table[i] = crc;
		}
	}

	/// <summary>
	/// Computes the standard CRC-32 of the string's ASCII bytes: start at 0xFFFFFFFF, fold each
	/// byte through the table, then invert. For "123456789" the result is 0xCBF43926, which
	/// ToString renders as 3421780262, the decimal form the version file's checksum line is
	/// compared with. Under ASCII encoding, non-ASCII characters become '?' before hashing.
	/// </summary>
	private static ulong GetCRC32Str(string sInputString)
	{
		// The table is rebuilt on every call, so no call depends on earlier initialisation.
		GetCRC32Table();
		byte[] buffer = Encoding.ASCII.GetBytes(sInputString);
		ulong crc = 0xFFFFFFFF;
		for (int i = 0; i < buffer.Length; ++i)
		{
			crc = (crc >> 8) ^ Crc32Table[(crc & 0xFF) ^ buffer[i]];
		}
		return crc ^ 0xFFFFFFFF;
	}

	public override void Init() { Reset(); }
	/// <summary>
	/// Applies a pending step change once per change and runs that step's entry action. While in
	/// EBS_UpdateResource it also polls UpdateAsset every frame.
	/// </summary>
	public override void Update()
	{
		 // Entry actions run only when ChangeToNext has recorded a step different from the current
		 // one; asking for the step already current does nothing.
		 if (_step != _changeto)
		 {
            _step = _changeto;
            switch (_changeto)
            {
                case EBootstrapStep.EBS_VerifyAppVersion:
                    GameDefines._LeavePoint = 2;
                    // Resets the retry budget used when the version file's checksum does not
                    // match.
                    verifyGameVersionTime = 10;
                    VerifyGameVersion();
                    break;
                case EBootstrapStep.EBS_VerifyResVersion:
                    GameDefines._LeavePoint = 3;
                    RequestAssetIDX();
                    break;
                case EBootstrapStep.EBS_UpdateResource:
                    GameDefines._LeavePoint = 6;
                    // Arms UpdateAsset so its next call starts the first download, or finishes at
                    // once when nothing needs updating.
                    _last_res_complete = true;
                    break;
                case EBootstrapStep.EBS_Bulletin:  
                    // UpdateAssetBundles asks for EBS_Bulletin, which is already the current step
                    // here, so only its asset-bundle flag has any effect.
                    UpdateAssetBundles();
                    GameDefines._LeavePoint = 7;
                    RequestBulletinBoard();
                    break;
                case EBootstrapStep.EBS_RequestServerList:                    
					RequestServerList();
					break;
				default:
					break;
			}
		}
        
        // UpdateAsset runs every frame here but acts only after the previous download's callback
        // has set _last_res_complete.
        if (_step == EBootstrapStep.EBS_UpdateResource)
        {
            UpdateAsset();
        }
	}

    /// <summary>
    /// Set by RequestAssetIDX_Step2 when any remote index name contains AssetsBundles. Neither
    /// Reset nor any later run clears it.
    /// </summary>
    bool hasBundles;
    private int verifyGameVersionTime;

    private void UpdateAssetBundles()
    {
        // Asset-bundle data is switched on only when the remote index lists bundles and the
        // current scene is the login scene.
        if(hasBundles && SceneLoadManager.Instance.CurrentScene is LoginScene)
        {
            DownloadAssetBundle.USE_ASSET_DATA = true;
        }
        ChangeToNext(EBootstrapStep.EBS_Bulletin);
    }

	public override void LateUpdate() {}
	/// <summary>
	/// Returns to the idle EBS_End state and destroys the download component. The per-run download
	/// lists are not cleared here; RequestAssetIDX clears them when its index arrives.
	/// </summary>
	public override void Reset()
	{
		_running = false;
		_toupdate.Clear();
		_step = EBootstrapStep.EBS_End;
		_changeto = EBootstrapStep.EBS_End;
		if (_download_tool != null)
		{
			GameObject.Destroy(_download_tool.gameObject);
			_download_tool = null;
		}
		_remote_asset_idx = string.Empty;
	}
	public override void Release() { }
	public override void OnAppQuit() { }
	public override void OnAppPause(bool pause) { }
	public override void OnAppFocus(bool focus) { }

	/// <summary>
	/// Entry point: creates a fresh GameObject carrying the URLRequest that every later step uses,
	/// then schedules the app-version check for the next Update.
	/// </summary>
	public void StartUpdate()
	{
		Reset();
		GameObject reqHelper = new GameObject("Download Tool");
		_download_tool = reqHelper.AddComponent<URLRequest>();
		ChangeToNext(EBootstrapStep.EBS_VerifyAppVersion);
	}

    private void RequestBulletinBoard()
    {
        // PlayerPrefs.GetInt returns 0 for a missing key, so the privacy prompt appears until a
        // nonzero value is stored. Otherwise the bulletin-end and update-finished events are sent
        // directly.
        bool showPrivacyAccept = PlayerPrefs.GetInt("SHOW_PRIVICY_ACCEPT") == 0;
        if (showPrivacyAccept)
        {
            UIFactory.Instance.TipPanel.GetComponent<UI_Tips>().ShowPrivicyAccept();
        }
        else
        {
            SystemBasis<EventManager>.Instance.SendEvent(EventID.EID_BulletinDisplayEnd, null);
            SystemBasis<EventManager>.Instance.SendEvent(EventID.EID_ResourceUpdate_Finish, null);
        }
    }

    /// <summary>
    /// Shows a progress message, then fetches the version file; OnVerifyGameVersion handles the
    /// reply, and a checksum retry re-enters here.
    /// </summary>
    private void VerifyGameVersion()
    {
        ResourceUpdateInfoDisplay file_info = new ResourceUpdateInfoDisplay();
        file_info._msg = "Verifying the game version... ...";
        file_info._progress = 1f;
        SystemBasis<EventManager>.Instance.SendEvent(EventID.EID_ResourceUpdate_ProgressMSG, file_info);

        _download_tool.RequestURL(URLBuilder.URL_VerifyGameVersion(), OnVerifyGameVersion);
    }

    /// <summary>
    /// Handles the version file. A 200 reply is checked and parsed into VersionInfo, GameDefines
    /// and PlayerData. If the app version matches, the sequence moves to the resource check;
    /// otherwise the player is prompted to get a new app and no further step is scheduled.
    /// </summary>
    private void OnVerifyGameVersion(UnityWebRequest www)
    {
        if (WWWDateValid(www))
        {
            PlayerData.Instance.ShowUpdateClientButton = false;
            string version_text = Encoding.UTF8.GetString(www.downloadHandler.data);
            // Carriage returns are removed so CRLF and LF files split into the same lines.
            string[] lines = version_text.Replace("\r", string.Empty).Split('\n');
            string checked_content = string.Empty;
            // The checksum covers every line except the last, joined with no separator: for
            // "a\nb\n123" the content is "ab", and "123" must equal its CRC-32 in decimal.
            for (int i = 0; i < lines.Length - 1; ++i)
            {
                checked_content += lines[i];
            }
            string check_sum = lines[lines.Length - 1];
            if (check_sum != GetCRC32Str(checked_content).ToString())
            {
                Debug.LogError("可能http被劫持了：" + version_text);
                // Post-decrement with a budget of 10 allows ten further requests after the first
                // mismatch. After that the error is logged and the sequence stays in this step.
                if (verifyGameVersionTime-- > 0)
                {
                    VerifyGameVersion();
                }
                else
                {
                    Debug.LogError("可能http被劫持了，重复请求次数>10次：" + version_text);
                }
                return;
            }

            // lines[1] holds the new version, optionally followed by ";1" to set APPLE_AUDIT.
            string[] version_info = lines[1].Split(';');
            string newversion = version_info[0];
            if (version_info.Length > 1)
            {
                GameDefines.APPLE_AUDIT = version_info[1] == "1";
            }
            VersionInfo.NextVersionString = newversion;
            string download_url = lines[2];
            VersionInfo.DownloadUrlNormal = download_url;
            string options = lines[4];
            // Later entries are optional and read only when the file is long enough; lines[16],
            // for example, needs at least 17 lines.
            if (lines.Length > 8)
            {
                VersionInfo.GooglePlayDownloadUrl = lines[8];
            }
            if (lines.Length > 9)
            {
                VersionInfo.APKCdnUrl = lines[9];
            }
            if (lines.Length > 11)
            {
                VersionInfo.ForceUpdateString = lines[11];
            }
            if (lines.Length > 15)
            {
                VersionInfo.AppleStoreDownloadUrl = lines[15];
            }
            if (lines.Length > 16)
            {
                // lines[16] must carry at least six ';'-separated fields. The second to fourth are
                // parsed with int.Parse, which throws on a non-numeric field.
                string[] server_info = lines[16].Split(';');
                GameDefines._gameserver_url = server_info[0];
                GameDefines.BlockId = int.Parse(server_info[1]);
                GameDefines.BlockId_logic = int.Parse(server_info[2]);
                GameDefines.SectionId = int.Parse(server_info[3]);
                PlayerData.Instance.curSectionName = server_info[4];
                PlayerData.Instance.curServerName = server_info[5];
            }
            // Options are matched as substrings anywhere in lines[4].
            GameDefines.SHOW_LOG_ON_SCREEN = options.Contains("log");
            GameDefines.USE_GM = options.Contains("use_gm");
            PlayerData.Instance.NewVersion = newversion;
            string cur_version = Util.GetGameVersion();
            // Keeps everything after the first '|' in the raw text. With no '|', IndexOf gives -1,
            // so the whole text is kept.
            _bulleting_2 = version_text.Substring(version_text.IndexOf("|") + 1);
            SystemBasis<EventManager>.Instance.SendEvent(EventID.EID_ResourceUpdate_UpdateInfo, null);

            // Same version: if the stored last_app_version differs, asset.idx is deleted, so
            // RequestAssetIDX takes its missing-index branch instead of comparing with the
            // previous app's index.
            if (cur_version.Equals(newversion))
            {
                if (PlayerPrefs.HasKey("last_app_version"))
                {
                    string last_version = PlayerPrefs.GetString("last_app_version");
                    if (!last_version.Equals(cur_version))
                    {
                        string idx_path = string.Format("{0}/asset.idx", ResourceManager.StreamingAssetsPath);
                        if (File.Exists(idx_path))
                        {
                            File.Delete(idx_path);
                        }
                    }
                }
                // Stored after the comparison so the next launch compares against this version.
                PlayerPrefs.SetString("last_app_version", cur_version);
                ChangeToNext(EBootstrapStep.EBS_VerifyResVersion);
            }
            else
            {
                RYDataAnalyticsManager.Instance.OnEvent(RYDataAnalyticsManager.Point.UI_ForceUpgrade_Open_.ToString() + newversion, null);
                PlayerPrefs.SetInt("SHOW_BULLETIN", 1);
                // Outside store builds, a "forceupdate" option hands off to the forced APK
                // download through an event and stops here. Store builds on the Google Play
                // channel prompt with the Play link instead. Every other case falls through to the
                // generic prompt with lines[2].
                if (!GameDefines.IOS_APPSTORE_OR_GOOGLEPLAY)
                {
                    if (options.Contains("forceupdate"))
                    {
                        RYDataAnalyticsManager.Instance.OnEvent(RYDataAnalyticsManager.Point.UI_Update_Open.ToString(), null);
                        ResourceUpdateInfoDisplay force_info = new ResourceUpdateInfoDisplay();
                        force_info._msg = string.Format("资源需要更新（Ver.{0}），本次需要更新[FFFF00]{1:N2}MB[FFFFFF]（建议在WIFI环境下更新）", newversion, UnityEngine.Random.Range(20f, 39f));
                        force_info._progress = 1f;
                        SystemBasis<EventManager>.Instance.SendEvent(EventID.EID_ResourceUpdate_ApplyForceDownloadApk, force_info);
                        return;
                    }
                }
                else if (VersionInfo.CurChannel == GameDefines.Channels.GooglePlay)
                {
                    // Reassigned before the lambda below captures it, so the prompt opens the Play
                    // link.
                    download_url = VersionInfo.GooglePlayDownloadUrl;
                    Util.ShowMessageYesNo(TipType.Okay, "A new update is available!Please download the 80MB update.", Util.GetLanguageStr(2701), () =>
                    {
                        RYDataAnalyticsManager.Instance.OnEvent(RYDataAnalyticsManager.Point.UI_ForceUpgrade_Agree_.ToString() + newversion, null);
                        Application.OpenURL(download_url);
                    }, null, null, null);
                    return;
                }

                Util.ShowMessageYesNo(TipType.Okay, "A new update is available! Please download the 80MB update.", Util.GetLanguageStr(2701), () =>
                {
                    RYDataAnalyticsManager.Instance.OnEvent(RYDataAnalyticsManager.Point.UI_ForceUpgrade_Agree_.ToString() + newversion, null);
                    Application.OpenURL(download_url);
                }, null, null, null);

                // Clears the progress text behind the prompt; no step change follows, so the
                // sequence waits on the player.
                ResourceUpdateInfoDisplay file_info = new ResourceUpdateInfoDisplay();
                file_info._msg = string.Empty;
                file_info._progress = 1f;
                SystemBasis<EventManager>.Instance.SendEvent(EventID.EID_ResourceUpdate_ProgressMSG, file_info);
            }
        }
        else
        {
            // Non-200 reply: a second address is fetched, and its lines[1] and lines[2] give the
            // version and link shown in the update message. A failed second request shows nothing.
            _download_tool.RequestURL(VersionInfo.kUpdateDownloadPath, (UnityWebRequest address_www) =>
            {
                if (WWWDateValid(address_www))
                {
                    string address_text = Encoding.UTF8.GetString(address_www.downloadHandler.data);
                    string[] address_lines = address_text.Replace("\r", string.Empty).Split('\n');
                    string latest_version = address_lines[1].Split(';')[0];
                    string download_url = address_lines[2];
                    string msg = string.Format("游戏版本需要更新\n[FF0000][[FFFF00]当前版本: {0}[FF0000]][FFFFFF]\n[FF0000][[FFFF00]最新版本: {1}[FF0000]][FFFFFF]\n请到官方指定位置下载：\n{2}", Util.GetGameVersion(), latest_version, download_url);
                    Util.ShowMessageYesNo(TipType.Okay, msg, Util.GetLanguageStr(2701), () =>
                    {
                        Application.OpenURL(download_url);
                    }, null, null, null);

                    ResourceUpdateInfoDisplay file_info = new ResourceUpdateInfoDisplay();
                    file_info._msg = string.Empty;
                    file_info._progress = 1f;
                    SystemBasis<EventManager>.Instance.SendEvent(EventID.EID_ResourceUpdate_ProgressMSG, file_info);
                }
            });
        }
    }

    private void RequestServerList() { }
	/// <summary>
	/// Only records the target; Update applies it on its next run, so several calls within one
	/// frame leave just the last.
	/// </summary>
	private void ChangeToNext(EBootstrapStep step) { _changeto = step; }
	private bool _running;
	private URLRequest _download_tool;
	private List<string> _toupdate = new List<string>();
	private string _bulletin = string.Empty;
	private EBootstrapStep _step = EBootstrapStep.EBS_End;
	private EBootstrapStep _changeto = EBootstrapStep.EBS_End;
	private string _remote_asset_idx = string.Empty;
	/// <summary>
	/// _file_to_update lists index names to download and _file_to_update_idx points at the one in
	/// flight. _file_to_delete lists local names absent from the remote index.
	/// </summary>
	private List<string> _file_to_update = new List<string>();
	private List<string> _file_to_delete = new List<string>();
	private int _file_to_update_idx = 0;
	/// <summary>
	/// True when no download is in flight and UpdateAsset may start the next one.
	/// </summary>
	private bool _last_res_complete = false;
	private bool _waiting_for_confirm_update = false;

	public string BulletinMSG { get { return _bulletin; } }
	private string _bulleting_2 = string.Empty;
	public string BulletingMSG2 { get { return _bulleting_2; } }
    private bool WWWDateValid(UnityWebRequest www)
    {
        // Only status 200 counts as success; any other code, including other 2xx codes and 0 for a
        // request that got no response, is a failure.
        if (www.responseCode == 200)
        {
            return true;
        }
        return false;
    }


    public static bool is_first_login = false;
    public string BulletingMsg_Update = string.Empty;
	/// <summary>
	/// Compares the downloaded index (www_text) with the local one (local_idx_content), both stored
	/// by RequestAssetIDX, and fills the update and delete lists. With reaload_local_idx true it
	/// first hides the load-delay view and rereads asset.idx from disk. Example: local {a:1, b:2,
	/// d:5} against remote {a:1, b:3, c:4} queues b and c for download and d for deletion.
	/// </summary>
	public void RequestAssetIDX_Step2(bool reaload_local_idx)
	{
        GameDefines._LeavePoint = 4;
        if (reaload_local_idx)
        {
            UIFactory.Instance.LoadDelay.GetComponent<UI_LoadDelay>().SetActivity(false);
            if (File.Exists(local_idx_path))
            {
                FileStream localIDXFileStream = new FileStream(local_idx_path, FileMode.Open, FileAccess.Read);
                StreamReader localIDXRead = new StreamReader(localIDXFileStream);
                local_idx_content = localIDXRead.ReadToEnd();
                localIDXRead.Close();
                localIDXFileStream.Close();
            }
        }

		string loc_ver = string.Empty;
        // local_idx_content is empty when asset.idx could not be read. Splitting it yields one
        // empty element, so the local index is empty and every remote entry is queued.
        Dictionary<string, string> localidx = GetAssetIDX(local_idx_content, ref loc_ver);
		//update resource list form server table
		_remote_asset_idx = www_text;
		string remote_ver = string.Empty;
		Dictionary<string, string> remoteidx = GetAssetIDX(www_text, ref remote_ver);
        // The remote index is handed over before any download starts, so the table hashes follow
        // the server's list.
        DateTableManager.WriteTablesMD5(remoteidx);
        GameDefines._LeavePoint = 5;
		foreach (KeyValuePair<string, string> each in remoteidx)
        {
            if (!hasBundles)
            {
                if (each.Key.Contains("AssetsBundles"))
                {
                    hasBundles = true;
                }
            }

			if (localidx.ContainsKey(each.Key))
			{
				if (!each.Value.Equals(localidx[each.Key]))
				{
					_file_to_update.Add(each.Key);
				}
			}
			else
			{
				_file_to_update.Add(each.Key);
			}
		}

		foreach (KeyValuePair<string, string> each in localidx)
		{
			if (!remoteidx.ContainsKey(each.Key))
			{
				_file_to_delete.Add(each.Key);
			}
		}

		// Both branches enter UpdateResource; a non-empty list only additionally sets
		// SHOW_BULLETIN.
		if (_file_to_update.Count != 0)
		{
            PlayerPrefs.SetInt("SHOW_BULLETIN", 1);
            ChangeToNext(EBootstrapStep.EBS_UpdateResource);
		}
		else
		{
			ChangeToNext(EBootstrapStep.EBS_UpdateResource);
		}
	}
    /// <summary>
    /// Raw remote index text, local asset.idx contents and its path, kept between RequestAssetIDX
    /// and RequestAssetIDX_Step2, which is public and can be called again with true.
    /// </summary>
    string www_text;
    string local_idx_content;
    string local_idx_path;

    /// <summary>
    /// Fetches the remote asset index. On success it clears the per-run state. If asset.idx exists
    /// it is read and compared at once through RequestAssetIDX_Step2(false); if not, the load-delay
    /// view is shown and every remote file name is passed to GameRoot.MoveTableFromResource. On
    /// failure only the error text is shown, and the sequence stays in this step.
    /// </summary>
    private void RequestAssetIDX()
	{
        ResourceUpdateInfoDisplay file_info = new ResourceUpdateInfoDisplay();

        file_info._msg = string.Format("Verifying the game version... ...");
        file_info._progress = 1f;

        SystemBasis<EventManager>.Instance.SendEvent(EventID.EID_ResourceUpdate_ProgressMSG, file_info);

        _download_tool.RequestURL(URLBuilder.URL_AssetIDX(ResourceManager.Instance.GetResVersion()), (UnityWebRequest www) =>
        {
				if (WWWDateValid(www))
				{
                    _file_to_update.Clear();
                    _file_to_delete.Clear();
                    _file_to_update_idx = 0;
                    _remote_asset_idx = string.Empty;
                    _waiting_for_confirm_update = false;
                    local_idx_content = string.Empty;
                    local_idx_path = string.Format("{0}/asset.idx", ResourceManager.StreamingAssetsPath);
                    www_text = www.downloadHandler.text;
                    if (File.Exists(local_idx_path))
                    {
                        FileStream localIDXFileStream = new FileStream(local_idx_path, FileMode.Open, FileAccess.Read);
                        StreamReader localIDXRead = new StreamReader(localIDXFileStream);
                        local_idx_content = localIDXRead.ReadToEnd();
                        localIDXRead.Close();
                        localIDXFileStream.Close();

                        RequestAssetIDX_Step2(false);

                    }
                    else
                    {
                        UIFactory.Instance.LoadDelay.GetComponent<UI_LoadDelay>().SetActivity(true);
                        LogManager.LogError("move from resource to local");
                        string loc_ver = string.Empty;
                        Dictionary<string, string> remoteidx = GetAssetIDX(www.downloadHandler.text, ref loc_ver);
                        Dictionary<string, string>.Enumerator m_Enumerator = remoteidx.GetEnumerator();
                        List<string> idxtxts = new List<string>();
                        while (m_Enumerator.MoveNext())
                        {
                            idxtxts.Add(m_Enumerator.Current.Key);
                        }
                        GameRoot.Root.GetComponent<GameRoot>().MoveTableFromResource(idxtxts);
                    }
				}
				else
				{
					ResourceUpdateInfoDisplay file_info_Ex = new ResourceUpdateInfoDisplay();
					string error = string.Format("Fetch AssetIDX Failed {0}", www.error);
                    file_info_Ex._msg = error;
					file_info_Ex._progress =  1f ;
					SystemBasis<EventManager>.Instance.SendEvent(EventID.EID_ResourceUpdate_ProgressMSG, file_info_Ex);
				}
		});
    }
    
	/// <summary>
	/// Moves to UpdateResource only while _waiting_for_confirm_update is set, and clears the flag
	/// so a repeated confirm has no effect.
	/// </summary>
	public void ConfirmResourceUpdate()
	{
		if (_waiting_for_confirm_update)
		{
			ChangeToNext(EBootstrapStep.EBS_UpdateResource);
			_waiting_for_confirm_update = false;
		}
	}

    /// <summary>
    /// Parses an index: the first line is returned through ver, and each later line of the form
    /// name|hash becomes an entry. Lines without exactly one '|' are skipped, and a repeated name
    /// makes Dictionary.Add throw ArgumentException.
    /// </summary>
    private Dictionary<string, string> GetAssetIDX(string content, ref string ver)
    {
        Dictionary<string, string> localidx = new Dictionary<string, string>();
        string[] localidx_content = content.Split('\n');
        ver = localidx_content[0];
        for (int i = 1; i < localidx_content.Length; ++i)
        {
            if (localidx_content.Equals(string.Empty)) continue;
            string[] line = localidx_content[i].Split('|');
            if (line.Length == 2)
            {
                localidx.Add(line[0], line[1]);
            }
        }
        return localidx;
    }

	/// <summary>
	/// Starts at most one download per call. It clears _last_res_complete, then either ends the
	/// step when the index has passed the last file, or shows progress and requests the current
	/// file.
	/// </summary>
	public void UpdateAsset()
	{
        if (_last_res_complete)
        {
            _last_res_complete = false;
            // Reached on the first call with an empty list, or after the callback has moved past
            // the last file. MoveFile then installs the files and the bulletin step follows.
            if (_file_to_update_idx >= _file_to_update.Count || _file_to_update.Count == 0)
            {
                MoveFile();
                ChangeToNext(EBootstrapStep.EBS_Bulletin);
            }
            else
            {
                string filename = _file_to_update[_file_to_update_idx];

                string msg = string.Format("Update progress： [FFFF00]{0} / {1}[FFFFFF]       Filesize：[FFFF00]{2:N2}MB[FFFFFF]", _file_to_update_idx, _file_to_update.Count, UnityEngine.Random.Range(0.05f, 0.2f));
                // Progress counts the file being fetched: index 0 of 4 gives 0.25 and index 3
                // gives 1.0. The text shows the zero-based index.
                float progress = (_file_to_update_idx + 1f) / _file_to_update.Count;
                ResourceUpdateInfoDisplay file_info = new ResourceUpdateInfoDisplay();
                file_info._msg = msg;
                file_info._progress = progress;

                SystemBasis<EventManager>.Instance.SendEvent(EventID.EID_ResourceUpdate_ProgressMSG, file_info);

                _download_tool.RequestURL(URLBuilder.URL_RequestDownload(filename), UpdateAssetCallBack);
            }
        }
	}

    /// <summary>
    /// Download callback. On success the body is written into the temporary cache under its index
    /// name, as raw bytes for AssetsBundles paths and as decoded text otherwise, and the index
    /// advances. On failure the index stays put, so the next UpdateAsset call shows the error and
    /// requests the same file again.
    /// </summary>
    public void UpdateAssetCallBack(UnityWebRequest www)
    {
        if (WWWDateValid(www))
        {
            _last_res_complete = true;
            if (_file_to_update[_file_to_update_idx].Contains("AssetsBundles"))
            {
                WriteToFileBytes(_file_to_update[_file_to_update_idx], Application.temporaryCachePath, www.downloadHandler.data);
            }
            else
            {
                WriteToFile(_file_to_update[_file_to_update_idx], Application.temporaryCachePath, www.downloadHandler.text);
            }            
            _file_to_update_idx++;
        }
        else
        {
            _last_res_complete = true;
            string filename = _file_to_update[_file_to_update_idx];
            string error_msg = string.Format("Fetching Error: {0}, Error MSG: {1}", filename, www.error);
            float progress = (_file_to_update_idx + 1f) / _file_to_update.Count;
            ResourceUpdateInfoDisplay file_info_Ex = new ResourceUpdateInfoDisplay();
            file_info_Ex._msg = error_msg;
            file_info_Ex._progress = progress;

            SystemBasis<EventManager>.Instance.SendEvent(EventID.EID_ResourceUpdate_ProgressMSG, file_info_Ex);
        }
    }

    /// <summary>
    /// Checks that parentdir/filename resolves inside parentdir by comparing full paths. A
    /// separator is added to the root so a sibling such as /cache2 does not match /cache. Example:
    /// /cache with a/b.txt gives /cache/a/b.txt, inside; with ../x it gives /x, outside. An empty
    /// parentdir is checked against "/", and any exception from GetFullPath yields false.
    /// </summary>
    private static bool IsPathInside(string parentdir, string filename)
    {
        try
        {
            string full = Path.GetFullPath(parentdir + "/" + filename);
            string root = Path.GetFullPath(string.IsNullOrEmpty(parentdir) ? "/" : parentdir)
                .TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            return full.StartsWith(root, StringComparison.Ordinal);
        }
        catch (Exception)
        {
            return false;
        }
    }

    /// <summary>
    /// Writes bytes to parentdir/filename, creating each missing folder along the '/'-separated
    /// name and replacing an existing file. It returns without writing if parentdir is missing or
    /// the name leaves it. The caller still advances, and MoveFile later skips the absent cache
    /// file.
    /// </summary>
    private void WriteToFileBytes(string filename, string parentdir, byte[] bytes)
    {
        if (!Directory.Exists(parentdir) || !IsPathInside(parentdir, filename)) return;
        string[] dirs = filename.Split('/');
        string temppath = parentdir;
        for (int i = 0; i < dirs.Length - 1; ++i)
        {
            temppath = temppath + "/" + dirs[i];
            if (!Directory.Exists(temppath))
            {
                Directory.CreateDirectory(temppath);
            }
        }
        temppath = temppath + "/" + dirs[dirs.Length - 1];
        if (File.Exists(temppath))
        {
            File.Delete(temppath);
        }
        File.WriteAllBytes(temppath, bytes);
    }

	/// <summary>
	/// Text counterpart of WriteToFileBytes, with the same checks and folder creation; StreamWriter
	/// writes UTF-8 without a byte-order mark.
	/// </summary>
	private void WriteToFile(string filename, string parentdir, string content)
	{
		if (!Directory.Exists(parentdir) || !IsPathInside(parentdir, filename)) return;
        string[] dirs = filename.Split('/');
        string temppath = parentdir;
        for(int i = 0; i < dirs.Length - 1; ++i)
        {
            temppath = temppath + "/" + dirs[i];
            if(!Directory.Exists(temppath))
            {
                Directory.CreateDirectory(temppath);
            }
        }
		temppath = temppath + "/" + dirs[dirs.Length - 1];
		if (File.Exists(temppath))
		{
			File.Delete(temppath);
		}
		FileStream file_stream = new FileStream(temppath, FileMode.Create, FileAccess.ReadWrite);
		StreamWriter write = new StreamWriter(file_stream);
		write.AutoFlush = true;
		write.Write(content);
		write.Close();
		file_stream.Close();
	}

	/// <summary>
	/// Installs the finished downloads. Each cached file is moved into StreamingAssetsPath at the
	/// same relative path, replacing any older copy, and names dropped from the remote index are
	/// then deleted. Last, the remote index text is written as asset.idx, so the next run's
	/// comparison treats these files as current.
	/// </summary>
	private void MoveFile()
	{
		for(int i = 0; i < _file_to_update.Count; ++i)
		{
			string filename = _file_to_update[i];
            string cachedFilePath = string.Format("{0}/{1}", Application.temporaryCachePath, filename);
			string staFilePath = string.Format("{0}/{1}", ResourceManager.StreamingAssetsPath, filename);
            // Files that failed to download or were refused by the path check have no cached copy
            // and are left unchanged.
            if (IsPathInside(Application.temporaryCachePath, filename) && IsPathInside(ResourceManager.StreamingAssetsPath, filename) && File.Exists(cachedFilePath))
            {
                string[] dirs = filename.Split('/');
                string temppath = ResourceManager.StreamingAssetsPath;
                for (int t = 0; t < dirs.Length - 1; ++t)
                {
                    temppath = temppath + "/" + dirs[t];
                    if (!Directory.Exists(temppath))
                    {
                        Directory.CreateDirectory(temppath);
                    }
                }
                if (File.Exists(staFilePath))
                {
                    File.Delete(staFilePath);
                }
                File.Move(cachedFilePath, staFilePath);
            }
		}
		for(int i = 0; i < _file_to_delete.Count; ++i)
		{
            string filename = _file_to_delete[i];
            string byoFilenameStr = string.Format("{0}/{1}", ResourceManager.StreamingAssetsPath, filename);
			if (IsPathInside(ResourceManager.StreamingAssetsPath, filename) && File.Exists(byoFilenameStr))
			{
				File.Delete(byoFilenameStr);
                // Walks up from the deleted file, removing each folder that holds no files, until
                // it reaches StreamingAssetsPath or a folder with files. Deleting <root>/a/b/c.txt
                // checks <root>/a/b, then <root>/a, then stops at <root>. Directory.GetFiles
                // counts only files, not subfolders.
                while(true)
                {
                    int lastSplitPos = byoFilenameStr.LastIndexOf('/');
                    byoFilenameStr = byoFilenameStr.Substring(0, lastSplitPos);
                    if(!byoFilenameStr.Equals(ResourceManager.StreamingAssetsPath))
                    {
                        string[] filecount = Directory.GetFiles(byoFilenameStr);
                        if(filecount.Length == 0)
                        {
                            Util.DeleteADirectory(byoFilenameStr);
                        }
                        else
                        {
                            break;
                        }
                    }
                    else
                    {
						break;
                    }
                }

			}
		}
		// A failure while writing asset.idx is only logged; _remote_asset_idx is cleared once its
		// text has been written.
		try
		{
            string idx_path = string.Format("{0}/asset.idx", ResourceManager.StreamingAssetsPath);
			FileStream file_stream = new FileStream(idx_path, FileMode.Create, FileAccess.Write);
			StreamWriter write = new StreamWriter(file_stream);
			write.AutoFlush = true;
			write.Write(_remote_asset_idx);
			_remote_asset_idx = string.Empty;
			write.Close();
			file_stream.Close();

		}
		catch (Exception e)
		{
            LogManager.LogError(e.StackTrace);
            LogManager.LogError(e.Message);
		}
	}

    /// <summary>
    /// Copies text assets bundled under Resources into StreamingAssetsPath. It appends asset.txt to
    /// the caller's list and loads each name with every ".txt" removed. The text is written at the
    /// same relative path, with the asset entry written as asset.idx. Example: tables/item.txt
    /// loads tables/item and writes &lt;StreamingAssetsPath&gt;/tables/item.txt. Names with no
    /// Resources asset or failing the path check are skipped.
    /// </summary>
    public void MoveFileFromResources(List<string> _remoteidx_tmp)
    {
        _remoteidx_tmp.Add("asset.txt");

        for (int i = 0; i < _remoteidx_tmp.Count; ++i)
        {
            string filename = _remoteidx_tmp[i];
            string cachedFilePath = string.Format("{0}/{1}", ResourceManager.ResourcePath, filename);
            string staFilePath = string.Format("{0}/{1}", ResourceManager.StreamingAssetsPath, filename);
            string cachedFilePath_Res = filename.Replace(".txt", string.Empty);

            TextAsset ast = Resources.Load<TextAsset>(cachedFilePath_Res);

            if(ast != null && IsPathInside(ResourceManager.StreamingAssetsPath, filename))
            {
                string temppath = ResourceManager.StreamingAssetsPath;
                string[] dirs = filename.Split('/');
                for (int t = 0; t < dirs.Length - 1; ++t)
                {
                    temppath = temppath + "/" + dirs[t];
                    if (!Directory.Exists(temppath))
                    {
                        Directory.CreateDirectory(temppath);
                    }
                }

                if (cachedFilePath_Res == "asset")
                {
                    staFilePath = staFilePath.Replace(".txt", string.Empty) + ".idx";
                }

                StreamWriter read = File.CreateText(staFilePath);
                read.Write(ast.text);
                read.Flush();
                read.Close();
            }
        }
    }

}

/// <summary>
/// Runs one GET at a time in a coroutine and hands the finished UnityWebRequest to the stored
/// callback.
/// </summary>
public class URLRequest : MonoBehaviour
{
	public delegate void URLHandle(UnityWebRequest www);
	private bool _running;
	private URLHandle _callback;
	private string _url;

	void Awake()
	{
		reset();
	}

	private void reset()
	{
		_callback = null;
		_url = string.Empty;
		_running = false;
	}

	/// <summary>
	/// Ignored while a request is running or when cb is null, so a second call before the first
	/// reply is dropped rather than queued.
	/// </summary>
	public void RequestURL(string url, URLHandle cb)
	{
		if (!_running && cb != null)
		{
			_callback = cb;
			_url = url;
			_running = true;
			StartCoroutine(UpdateURLRequest());
		}
	}

	/// <summary>
	/// Sends a GET with no-cache headers and waits for it to finish, whether it succeeds or fails.
	/// </summary>
	IEnumerator UpdateURLRequest()
	{
		UnityWebRequest request = UnityWebRequest.Get(URLAntiCacheRandomizer(_url));
        request.SetRequestHeader("Cache-Control", "no-cache, no-store, must-revalidate");
		yield return request.Send();
		// The callback is copied before reset clears it. Resetting first frees the component so
		// the callback can start the next request itself, as the retry and fallback paths do.
		URLHandle temp = _callback; //pointer, can't use _callback
		reset();
		temp(request);
	}

	public static string URLAntiCacheRandomizer(string url)
	{
		return url;
	}
}

public class URLBuilder
{
	private static string kURLRoot { get { return VersionInfo.kResourcesServerAddr; } }
	private static string URLFormat_Request(string page)
	{
		return string.Format("http://{0}/{1}", kURLRoot, page);
	}
	private static string URLFormat_GetFile(string file_name)
	{
		return string.Format("http://{0}/{1}/{2}", kURLRoot, VersionInfo.kResourcesServerAssetPath, file_name);
	}

    public static string URL_Bulletin(string bullettinTxt)
    {
        return URLFormat_Request(string.Format("{0}", bullettinTxt));
    }
    public static string URL_VerifyGameVersion()
    {
        return URLFormat_Request(VersionInfo.kMajorVersionConfirm);
    }

    public static string URL_AssetIDX(string resversion)
    {
        return URLFormat_Request(string.Format("{0}", VersionInfo.kResourceServerAssetIdx));
    }

    /// <summary>
    /// filename is inserted as given, '/' separators included, so nested index names map to nested
    /// server paths.
    /// </summary>
    public static string URL_RequestDownload(string filename)
    {
        return URLFormat_GetFile(filename);
    }
}
