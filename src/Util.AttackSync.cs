/*
 * Static helpers on the partial Util class turn attack and attack-result data into flat strings
 * and back, and also handle chat labels, audio and language settings, screenshots, a trace log and
 * battery reads. Each encoder writes fields in a fixed order, joined by the caller's separator,
 * and writes a count before every variable-length list. The matching decoder splits on the same
 * separator and moves one cursor through the tokens in the same order, so any change to one side
 * must be made to the other in the same place. Screenshot capture and saving share the
 * temp_chaptured_texs list, and TraceLog and GetTraceLog share _trace_log.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using LitJson;
using System.Text;
using XLua;

public partial class Util
{
	//获得请求攻击的信息
	public static string ConvertToString_AttackInfo(AttackNetInfo netInfo, char separator0)
	{
		// Layout: dir xyz, magnitude, monkey id, prop count, one six-number group per prop, stone
		// xyz, object count, then one block per object. For example, with ',' and no props or
		// objects the result is "dx,dy,dz,m,id,0,sx,sy,sz,0,".
		StringBuilder result = new StringBuilder();
		result.Append(netInfo._dir.x);
		result.Append(separator0);
		result.Append(netInfo._dir.y);
		result.Append(separator0);
		result.Append(netInfo._dir.z);
		result.Append(separator0);
		result.Append(netInfo._magnitude);
		result.Append(separator0);
		result.Append(netInfo._monkeyID);
		result.Append(separator0);
		result.Append(netInfo._propPosList.Count);
		result.Append(separator0);
		for (int i = 0; i < netInfo._propPosList.Count; i++)
		{
			result.Append(netInfo._propPosList[i].x);
			result.Append(separator0);
			result.Append(netInfo._propPosList[i].y);
			result.Append(separator0);
			result.Append(netInfo._propPosList[i].z);
			result.Append(separator0);
			// A prop with no matching velocity entry still writes three numbers, 0,-100,0, so
			// every prop group has six tokens and the decoder's fixed stride stays aligned.
			if (netInfo._propVelocityList != null && netInfo._propVelocityList.Count > i)
			{
				result.Append(netInfo._propVelocityList[i].x);
				result.Append(separator0);
				result.Append(netInfo._propVelocityList[i].y);
				result.Append(separator0);
				result.Append(netInfo._propVelocityList[i].z);
			}
			else
			{
				result.Append(0);
				result.Append(separator0);
				result.Append(-100);
				result.Append(separator0);
				result.Append(0);
			}
			// Separators go only between prop groups here. The check after the loop adds the one
			// that closes the last group, and when there are no props the count's own separator
			// already ends the header.
			if (i != netInfo._propPosList.Count - 1)
			{
				result.Append(separator0);
			}
		}
		if (netInfo._propPosList.Count != 0)
			result.Append(separator0);
		result.Append(netInfo._stonePos.x);
		result.Append(separator0);
		result.Append(netInfo._stonePos.y);
		result.Append(separator0);
		result.Append(netInfo._stonePos.z);
		result.Append(separator0);
		result.Append(netInfo._objList.Count);
		result.Append(separator0);
		// Every value in an object block ends with a separator, so a string with objects ends in a
		// trailing separator. Split turns that into an empty last token, which the decoder never
		// reads.
		for (int i = 0; i < netInfo._objList.Count; i++)
		{
			result.Append(netInfo._objList[i]._psoID);
			result.Append(separator0);
			result.Append(netInfo._objList[i]._angularVelocity.Count);
			result.Append(separator0);
			for (int j = 0; j < netInfo._objList[i]._angularVelocity.Count; j++)
			{
				var value = netInfo._objList[i]._angularVelocity[j];
				// Angular values smaller than 0.001 in magnitude are written as 0, so 0.0004
				// becomes "0". This also keeps tiny floats from being written in exponent form.
				value = Mathf.Abs(value) < 0.001f ? 0 : value;
				result.Append(value);
				result.Append(separator0);
			}
			result.Append(netInfo._objList[i]._velocity.Count);
			result.Append(separator0);
			for (int j = 0; j < netInfo._objList[i]._velocity.Count; j++)
			{
				result.Append(netInfo._objList[i]._velocity[j].x);
				result.Append(separator0);
				result.Append(netInfo._objList[i]._velocity[j].y);
				result.Append(separator0);
				result.Append(netInfo._objList[i]._velocity[j].z);
				result.Append(separator0);
			}
			result.Append(netInfo._objList[i]._worldPos.Count);
			result.Append(separator0);
			for (int j = 0; j < netInfo._objList[i]._worldPos.Count; j++)
			{
				result.Append(netInfo._objList[i]._worldPos[j].x);
				result.Append(separator0);
				result.Append(netInfo._objList[i]._worldPos[j].y);
				result.Append(separator0);
				result.Append(netInfo._objList[i]._worldPos[j].z);
				result.Append(separator0);
			}
			result.Append(netInfo._objList[i]._worldRot.Count);
			result.Append(separator0);
			for (int j = 0; j < netInfo._objList[i]._worldRot.Count; j++)
			{
				result.Append(netInfo._objList[i]._worldRot[j].x);
				result.Append(separator0);
				result.Append(netInfo._objList[i]._worldRot[j].y);
				result.Append(separator0);
				result.Append(netInfo._objList[i]._worldRot[j].z);
				result.Append(separator0);
			}
		}
		return result.ToString();
	}

	/// <summary>
	/// Reverses ConvertToString_AttackInfo with a single cursor, count, that advances once per
	/// token. A missing token throws IndexOutOfRangeException and a non-numeric one throws
	/// FormatException, and no partial result is returned. Append and Parse both use the current
	/// culture's number format, so the separator must never be a character that appears inside a
	/// formatted number.
	/// </summary>
	public static AttackNetInfo ConvertToInfo_AttackInfo(string str, char separator0)
	{
		string[] result = str.Split(new char[] { separator0 });
		int count = 0;
		AttackNetInfo netInfo = new AttackNetInfo();
		netInfo._dir.x = float.Parse(result[count++]);
		netInfo._dir.y = float.Parse(result[count++]);
		netInfo._dir.z = float.Parse(result[count++]);
		netInfo._magnitude = float.Parse(result[count++]);
		netInfo._monkeyID = int.Parse(result[count++]);
		int listCount = int.Parse(result[count++]);
		// Each prop reads six tokens, a position and then a velocity, so after decoding the
		// velocity list is always the same length as the position list.
		for (int j = 0; j < listCount; j++)
		{
			RYVector3 pos = new RYVector3();
			pos.x = float.Parse(result[count++]);
			pos.y = float.Parse(result[count++]);
			pos.z = float.Parse(result[count++]);
			netInfo._propPosList.Add(pos);
			RYVector3 velocity = new RYVector3();
			velocity.x = float.Parse(result[count++]);
			velocity.y = float.Parse(result[count++]);
			velocity.z = float.Parse(result[count++]);
			netInfo._propVelocityList.Add(velocity);
		}
		netInfo._stonePos.x = float.Parse(result[count++]);
		netInfo._stonePos.y = float.Parse(result[count++]);
		netInfo._stonePos.z = float.Parse(result[count++]);
		listCount = int.Parse(result[count++]);
		// The object blocks have the same layout as in ConvertToInfo_SyncAttackInfo: id, then four
		// counted lists. The angular list holds one float per entry and the other three hold xyz
		// triples.
		for (int i = 0; i < listCount; i++)
		{
			RigidbodyStateInfo info = new RigidbodyStateInfo();
			info._psoID = int.Parse(result[count++]);
			int count0 = int.Parse(result[count++]);
			for (int j = 0; j < count0; j++)
			{
				info._angularVelocity.Add(float.Parse(result[count++]));
			}
			count0 = int.Parse(result[count++]);
			for (int j = 0; j < count0; j++)
			{
				RYVector3 v = new RYVector3();
				v.x = float.Parse(result[count++]);
				v.y = float.Parse(result[count++]);
				v.z = float.Parse(result[count++]);
				info._velocity.Add(v);
			}
			count0 = int.Parse(result[count++]);
			for (int j = 0; j < count0; j++)
			{
				RYVector3 v = new RYVector3();
				v.x = float.Parse(result[count++]);
				v.y = float.Parse(result[count++]);
				v.z = float.Parse(result[count++]);
				info._worldPos.Add(v);
			}
			count0 = int.Parse(result[count++]);
			for (int j = 0; j < count0; j++)
			{
				RYVector3 v = new RYVector3();
				v.x = float.Parse(result[count++]);
				v.y = float.Parse(result[count++]);
				v.z = float.Parse(result[count++]);
				info._worldRot.Add(v);
			}
			netInfo._objList.Add(info);
		}
		return netInfo;
	}


	/// "战斗中的X坐标" （移动方块）
	public static float GetMonkeyWorldX(float value)
	{
		// Scales a coordinate about the fixed center. If WorldSizeCoe were 2, 30 would map to 28 +
		// 2 * (30 - 28) = 32, and the center itself never moves.
		var centerX = 28f; //原本积木区的中心X坐标为28
		return centerX + GameDefines.WorldSizeCoe * (value - centerX);
	}

	/// "战斗中的Y坐标" （移动方块）
	public static float GetMonkeyWorldY(float value)
	{
		var centerY = 21f;  //原本积木区的中心Y坐标为21
		return centerY + (value - centerY) * GameDefines.WorldSizeCoe;
	}

	/// <summary>
	/// 取得战斗任务剩余时间
	/// </summary>
	public static int GetBattleMissionRestTime()
	{
		var servertime = GetCurrentDateTime();

		// Both nextday and regInitial are midnights, so their difference is a whole number of
		// days.
		var nextday = new DateTime(servertime.Year, servertime.Month, servertime.Day).AddDays(1);  //明天零点
		// RegisteTimeData is used as a tick count for DateTime.
		var regDT = new DateTime(PlayerData.Instance.RegisteTimeData);
		var regInitial = new DateTime(regDT.Year, regDT.Month, regDT.Day);
		// Missions run in three-day cycles that start at midnight of the registration day.
		// dayCount0 is the number of days that will have passed by tomorrow's midnight, taken mod
		// 3.
		int dayCount0 = (int)(nextday - regInitial).TotalDays % 3;
		// Seconds until tomorrow's midnight, plus the whole days left in the cycle. Take a player
		// who registered on day D, with the time now 18:00 on D+1: the gap is 2 days, (3-2)%3 = 1,
		// and the result is 6h plus 86400 s, which ends at midnight of D+3.
		int secondsCount = (int)(nextday - servertime).TotalSeconds
			+ (3 - dayCount0) % 3 * 60 * 60 * 24;

		return secondsCount;
	}

	/// <summary>
	///  文件是否存在
	/// </summary>
	public static bool IsFileExistByPath(string path)
	{
		// The FileInfo constructor throws on a null, empty or malformed path, so such input never
		// reaches the checks below. Exists is false for a directory or a missing file.
		FileInfo fileInfo = new FileInfo(path);

		bool ret = false;
		if (null == fileInfo || !fileInfo.Exists)
		{
			ret = false;
		}
		else
		{
			ret = true;
		}

		return ret;
	}

	//截取固定长度字符串
	public static string GetStaticLengthName(string name, int length)
	{
		// Names longer than length are cut and marked with "...", so "abcdef" with length 4 gives
		// "abcd...". The result can be up to length + 3 characters, and a null name throws.
		if (name.Length <= length)
			return name;
		else
		{
			string tmp = name.Substring(0, length);
			return tmp + "...";
		}
	}

	/// <summary>
	/// 从多语言配置文件根据Id获取字符串
	/// </summary>
	public static string GetLanguageStr(int id)
	{
		return TableMutiLanguage.Instance.GetText(id);
	}

	/// <summary>
	/// 设置语言
	/// </summary>
	public static void SetLanguage(LanguageType language)
	{
		// The choice is stored as an int under "language" and also set at runtime right away.
		PlayerPrefs.SetInt("language", (int)language);
		GameConfige.languageType = language;
	}

	/// <summary>
	/// 设置背景音乐开关
	/// </summary>
	public static void SetMuice(bool isopen)
	{
		// The flag goes to the config first and then to AudioManager, so playback sees the new
		// state. Turning it off stops the scene BGM and turning it on restarts the Miss_Attack
		// clip. The value is then stored as 1 or 0 under "MUSIC_ENABLE".
		GameConfige.MUSIC_ENABLE = isopen;
		SystemBasis<AudioManager>.Instance._BGMEnable = GameConfige.MUSIC_ENABLE;
		if (!GameConfige.MUSIC_ENABLE)
		{
			SystemBasis<AudioManager>.Instance.StopSceneBGM();
		}
		else
		{
			SystemBasis<AudioManager>.Instance.PlayerBGMClip(AudioFile.Miss_Attack, 1, true);
		}
		PlayerPrefs.SetInt("MUSIC_ENABLE", GameConfige.MUSIC_ENABLE ? 1 : 0);
		SystemBasis<AudioManager>.Instance.SavePlayerPrefs();
	}

	/// <summary>
	/// 设置的音效开关
	/// </summary>
	public static void SetSound(bool isopen)
	{
		// Unlike SetMuice, this only changes the flag and saves it. It does not stop or start any
		// sound itself.
		GameConfige.SOUND_ENABLE = isopen;
		SystemBasis<AudioManager>.Instance._SFXEnable = GameConfige.SOUND_ENABLE;
		PlayerPrefs.SetInt("SOUND_ENABLE", GameConfige.SOUND_ENABLE ? 1 : 0);
		SystemBasis<AudioManager>.Instance.SavePlayerPrefs();
	}

	/// <summary>
	/// 转换石头
	/// </summary>
	public static void ChangeElfToStone(int id, Action ClickedYesCallback)
	{

	}

	public static void FormatChatPrefab(WorldTalkType type, Transform prefab)
	{
		// Each known chat type sets the LB_Type label to a language-table text and tints
		// SP_TypeColor. If either child path is missing, Find returns null and the call throws.
		switch (type)
		{
			case WorldTalkType.RedPacket:
				prefab.Find("Sprite/LB_Type").GetComponent<UILabel>().text = GetLanguageStr(10224);
				prefab.Find("Sprite/SP_TypeColor").GetComponent<UISprite>().color = Color.red;
				break;
			case WorldTalkType.RelexBattle:
				prefab.Find("Sprite/LB_Type").GetComponent<UILabel>().text = GetLanguageStr(20341);
				prefab.Find("Sprite/SP_TypeColor").GetComponent<UISprite>().color = new Color32(255, 0, 237, 255);
				break;
			case WorldTalkType.FireBattle:
				prefab.Find("Sprite/LB_Type").GetComponent<UILabel>().text = GetLanguageStr(20340);
				prefab.Find("Sprite/SP_TypeColor").GetComponent<UISprite>().color = new Color32(255, 0, 237, 255);
				break;
			case WorldTalkType.MonkeySpeaker:
				prefab.Find("Sprite/LB_Type").GetComponent<UILabel>().text = GetLanguageStr(10226);
				prefab.Find("Sprite/SP_TypeColor").GetComponent<UISprite>().color = new Color32(45, 72, 255, 255);
				break;
			case WorldTalkType.Replay:
				prefab.Find("Sprite/LB_Type").GetComponent<UILabel>().text = GetLanguageStr(10227);
				prefab.Find("Sprite/SP_TypeColor").GetComponent<UISprite>().color = new Color32(39, 198, 0, 255);
				break;
			default:
				// Unknown types get a fully transparent tint and an empty label, which hides the
				// type tag.
				prefab.Find("Sprite/SP_TypeColor").GetComponent<UISprite>().color = new Color32(0, 0, 0, 0);
				prefab.Find("Sprite/LB_Type").GetComponent<UILabel>().text = String.Empty;
				break;
		}
	}

	/// <summary>
	/// For most types the result is a language-table id followed by the comma-joined contents, so
	/// RedPacket with ("A", 5) gives "10228,A,5". Any null content throws on ToString. A type with
	/// no case, or a MonkeySpeaker content type with no case, returns String.Empty.
	/// </summary>
	public static string FormatChat(WorldTalkType type, WorldTalkContentType content_type = WorldTalkContentType.Achievement, params object[] contents)
	{
		String result = String.Empty;
		var strs = new String[contents.Length];
		for (int i = 0; i < contents.Length; i++)
		{
			strs[i] = contents[i].ToString();
		}
		switch (type)
		{
			case WorldTalkType.RedPacket:
				result = 10228 + "," + String.Join(",", strs);
				break;
			case WorldTalkType.RelexBattle:
				result = 20338 + "," + String.Join(",", strs);
				break;
			case WorldTalkType.FireBattle:
				int v = 20339;
				result = v + "," + String.Join(",", strs);
				break;
			case WorldTalkType.Replay:
				result = 10231 + "," + String.Join(",", strs);
				break;
			case WorldTalkType.MonkeySpeaker:
				switch (content_type)
				{
					case WorldTalkContentType.Achievement:
						result = 10232 + "," + String.Join(",", strs);
						break;
					case WorldTalkContentType.GetHero:
						result = 10233 + "," + String.Join(",", strs);
						break;
					case WorldTalkContentType.DirectGetHero:
						// Here contents is used directly as the format arguments, so it needs at
						// least two items. The bracket codes are the rich-text colour and
						// underline markup read by the UI labels.
						result = string.Format("[ffe554]-----[-][u][FF7900]{0}[-][/u]打开扭蛋时获得了英雄[u][FF7900]{1}[-][/u]。[u][FF0000]点赞[-][/u]", contents);
						break;
				}
				break;
		}
		return result;
	}


	//共享攻击信息
	public static string ConverToString_SyncAttackInfo(AttackOverNetInfo netInfo, char separator0)
	{
		// Layout: object count and object blocks (the same as in the attack string), then an hp
		// count and hp entries, then four round flags. Only the last flag has no trailing
		// separator.
		StringBuilder result = new StringBuilder();
		result.Append(netInfo._objList.Count);
		result.Append(separator0);
		for (int i = 0; i < netInfo._objList.Count; i++)
		{
			result.Append(netInfo._objList[i]._psoID);
			result.Append(separator0);
			result.Append(netInfo._objList[i]._angularVelocity.Count);
			result.Append(separator0);
			for (int j = 0; j < netInfo._objList[i]._angularVelocity.Count; j++)
			{
				var value = netInfo._objList[i]._angularVelocity[j];
				value = Mathf.Abs(value) < 0.001 ? 0 : netInfo._objList[i]._angularVelocity[j];
				result.Append(value);
				result.Append(separator0);
			}
			result.Append(netInfo._objList[i]._velocity.Count);
			result.Append(separator0);
			for (int j = 0; j < netInfo._objList[i]._velocity.Count; j++)
			{
				result.Append(netInfo._objList[i]._velocity[j].x);
				result.Append(separator0);
				result.Append(netInfo._objList[i]._velocity[j].y);
				result.Append(separator0);
				result.Append(netInfo._objList[i]._velocity[j].z);
				result.Append(separator0);
			}
			result.Append(netInfo._objList[i]._worldPos.Count);
			result.Append(separator0);
			for (int j = 0; j < netInfo._objList[i]._worldPos.Count; j++)
			{
				result.Append(netInfo._objList[i]._worldPos[j].x);
				result.Append(separator0);
				result.Append(netInfo._objList[i]._worldPos[j].y);
				result.Append(separator0);
				result.Append(netInfo._objList[i]._worldPos[j].z);
				result.Append(separator0);
			}
			result.Append(netInfo._objList[i]._worldRot.Count);
			result.Append(separator0);
			for (int j = 0; j < netInfo._objList[i]._worldRot.Count; j++)
			{
				result.Append(netInfo._objList[i]._worldRot[j].x);
				result.Append(separator0);
				result.Append(netInfo._objList[i]._worldRot[j].y);
				result.Append(separator0);
				result.Append(netInfo._objList[i]._worldRot[j].z);
				result.Append(separator0);
			}
		}
		result.Append(netInfo._hpInfoList.Count);
		result.Append(separator0);
		for (int i = 0; i < netInfo._hpInfoList.Count; i++)
		{
			result.Append(netInfo._hpInfoList[i].atkID);
			result.Append(separator0);
			var value = netInfo._hpInfoList[i].hp;
			// An hp strictly between 0 and 1 is written as 1, so 0.4 becomes 1, while 0, negative
			// values and whole amounts are unchanged.
			value = value > 0 && value < 1 ? 1 : value;
			result.Append(value);
			result.Append(separator0);
			result.Append(netInfo._hpInfoList[i].dirDeath);
			result.Append(separator0);
			result.Append(netInfo._hpInfoList[i].continueDamageList.Count);
			result.Append(separator0);
			for (int j = 0; j < netInfo._hpInfoList[i].continueDamageList.Count; j++)
			{
				result.Append(netInfo._hpInfoList[i].continueDamageList[j]._damage);
				result.Append(separator0);
				result.Append(netInfo._hpInfoList[i].continueDamageList[j]._damageCounts);
				result.Append(separator0);
				result.Append(netInfo._hpInfoList[i].continueDamageList[j]._buffType);
				result.Append(separator0);
				// The bool is written as "True" or "False", which bool.Parse in the decoder
				// accepts.
				result.Append(netInfo._hpInfoList[i].continueDamageList[j]._firstIn);
				result.Append(separator0);
				result.Append(netInfo._hpInfoList[i].continueDamageList[j]._tFromAniPosID);
				result.Append(separator0);
			}
		}
		result.Append(netInfo._getOneMoreAttackThisAround);
		result.Append(separator0);
		result.Append(netInfo._forceInsProp);
		result.Append(separator0);
		result.Append(netInfo._JuJiTimes);
		result.Append(separator0);
		result.Append(netInfo._hasTuziDeathThisAround);
		return result.ToString();
	}

	public static PlayerDisplayInfo GetSelfDisplayInfo()
	{
		PlayerDisplayInfo other;

		// The log upload request is sent before the snapshot is built.
		NetManager.Instance.RequestUploadLog("Point07_Moveto_UIPlayerInformation");
		// Copies the current PlayerData into a new display object. If PROVINCE_ENABLE is off, a
		// language-table text replaces the province, and the rank is raised to at least 1, so 0
		// becomes 1.
		other = new PlayerDisplayInfo
		{
			achiviment_level = (int)PlayerData.Instance.AchieveLevel,
			favorite_animal_id = PlayerData.Instance.FavoriteAnimalID,
			formationData = PlayerData.Instance.GetCurrentPlayerFormation(),
			friends_counts = PlayerData.Instance.server_friends.Count,
			grade_id = PlayerData.Instance.my_areaData.grade_id,
			head_frame_id = PlayerData.Instance.Headframe_ID,
			isSelf = true,
			online_time = PlayerData.Instance.SumOnlineMinutes,
			popularity = PlayerData.Instance.Popularity,
			province = GameConfige.PROVINCE_ENABLE ? PlayerData.Instance.Province : GetLanguageStr(1927),
			role_exp = PlayerData.Instance.Exp,
			role_icon = PlayerData.Instance.Icon,
			role_id = PlayerData.Instance.ID,
			role_level = PlayerData.Instance.Level,
			role_name = PlayerData.Instance.Name,
			role_sex = PlayerData.Instance.Sex,
			score_best = PlayerData.Instance.Bestscore,
			score_normal = PlayerData.Instance.Score_normal,
			sum_win = PlayerData.Instance.SumWin,
			sum_lose = PlayerData.Instance.SumLose,
			role_seasons = PlayerData.Instance.seasons,
			is_online = true,
			user_rank = Math.Max(1, PlayerData.Instance.my_areaData.myrank_group),
			winStreak_max = PlayerData.Instance.MaxWinStreak,
			winStreak_cur = PlayerData.Instance.CurWinStreak,
			achieveIconStr = PlayerData.Instance.AchieveIconStr
		};
		return other;
	}

	public static AttackOverNetInfo ConvertToInfo_SyncAttackInfo(string str, char separator0)
	{

		// Mirrors ConverToString_SyncAttackInfo token for token. hp is parsed as a float and
		// _damage as a double, and malformed input throws just as in ConvertToInfo_AttackInfo.
		String[] result = str.Split(new char[] { separator0 });
		int count = 0;
		AttackOverNetInfo netInfo = new AttackOverNetInfo();
		int listCount = int.Parse(result[count++]);
		for (int i = 0; i < listCount; i++)
		{
			RigidbodyStateInfo info = new RigidbodyStateInfo();
			info._psoID = int.Parse(result[count++]);
			int count0 = int.Parse(result[count++]);
			for (int j = 0; j < count0; j++)
			{
				info._angularVelocity.Add(float.Parse(result[count++]));
			}
			count0 = int.Parse(result[count++]);
			for (int j = 0; j < count0; j++)
			{
				RYVector3 v = new RYVector3();
				v.x = float.Parse(result[count++]);
				v.y = float.Parse(result[count++]);
				v.z = float.Parse(result[count++]);
				info._velocity.Add(v);
			}
			count0 = int.Parse(result[count++]);
			for (int j = 0; j < count0; j++)
			{
				RYVector3 v = new RYVector3();
				v.x = float.Parse(result[count++]);
				v.y = float.Parse(result[count++]);
				v.z = float.Parse(result[count++]);
				info._worldPos.Add(v);
			}
			count0 = int.Parse(result[count++]);
			for (int j = 0; j < count0; j++)
			{
				RYVector3 v = new RYVector3();
				v.x = float.Parse(result[count++]);
				v.y = float.Parse(result[count++]);
				v.z = float.Parse(result[count++]);
				info._worldRot.Add(v);
			}
			netInfo._objList.Add(info);
		}
		listCount = int.Parse(result[count++]);
		for (int i = 0; i < listCount; i++)
		{
			HpInfo info = new HpInfo();
			info.atkID = int.Parse(result[count++]);
			info.hp = float.Parse(result[count++]);
			info.dirDeath = int.Parse(result[count++]);
			int count0 = int.Parse(result[count++]);
			for (int j = 0; j < count0; j++)
			{
				ContinueDamageInfo durationInfo = new ContinueDamageInfo();
				durationInfo._damage = double.Parse(result[count++]);
				durationInfo._damageCounts = int.Parse(result[count++]);
				durationInfo._buffType = int.Parse(result[count++]);
				durationInfo._firstIn = bool.Parse(result[count++]);
				durationInfo._tFromAniPosID = int.Parse(result[count++]);
				info.continueDamageList.Add(durationInfo);
			}
			netInfo._hpInfoList.Add(info);
		}
		netInfo._getOneMoreAttackThisAround = int.Parse(result[count++]);
		netInfo._forceInsProp = int.Parse(result[count++]);
		netInfo._JuJiTimes = int.Parse(result[count++]);
		netInfo._hasTuziDeathThisAround = int.Parse(result[count++]);
		return netInfo;
	}

	public static void SavePictureToLocal()
	{
		// Each saved file is named after CurScreenShotIndex, which increases by one per texture.
		// The list is then cleared, so the same texture is never saved twice.
		foreach (var tex in temp_chaptured_texs)
		{
			SystemBasis<ResourceManager>.Instance.SaveScreenShot(tex, (PlayerData.Instance.CurScreenShotIndex++).ToString());
		}
		temp_chaptured_texs.Clear();
	}

	public static void ClearPicture()
	{
		// Starts numbering again at 1 and drops any unsaved captures.
		PlayerData.Instance.CurScreenShotIndex = 1;
		temp_chaptured_texs.Clear();
	}

	public static void CaptureCamera(Vector3 v1, Vector3 v2)
	{
		// At most two captures are held. When both slots are full, a RandomRange(2) result of 2
		// drops the oldest capture to make room, and any other result skips this capture.
		if (temp_chaptured_texs.Count == 2)
		{
			if (RandomRange(2) == 2)
			{
				temp_chaptured_texs.RemoveAt(0);
			}
			else
			{
				return;
			}
		}
		// The rectangle starts at the smaller x and y of the two corners. Width and height are
		// truncated to whole pixels, so a 10.9-pixel span reads 10.
		var w0 = Mathf.Abs(v1.x - v2.x);
		var width = (int)w0;
		var h0 = Mathf.Abs(v1.y - v2.y);
		var height = (int)h0;
		Texture2D tex = new Texture2D(width, height, TextureFormat.RGB24, false);
		var x = v1.x > v2.x ? v2.x : v1.x;
		var y = v1.y > v2.y ? v2.y : v1.y;
		tex.ReadPixels(new Rect(x, y, width, height), 0, 0, true);
		temp_chaptured_texs.Add(tex);
	}

	public static void TraceLog(string content)
	{
		// Time since startup is shown as hh:mm:ss, next to the wall-clock time. For 3725.4 s that
		// gives seconds 5, totalMinutes 62 and hours 1, so the entry starts "01:02:05".
		int seconds = Mathf.FloorToInt(Time.realtimeSinceStartup % 60);
		int totalMinutes = Mathf.FloorToInt(Time.realtimeSinceStartup / 60);
		int hours = totalMinutes / 60;
		string logCurrentTime = DateTime.Now.ToLongTimeString();

		string item = String.Format("{0:00}:{1:00}:{2:00} [{3}] MSG:{4}", (object)hours, (object)(totalMinutes % 60), (object)seconds, (object)logCurrentTime, (object)content);
		_trace_log.Add(item);
		// The log keeps at most 10000 entries and drops the oldest first.
		if (_trace_log.Count > 10000)
		{
			_trace_log.RemoveAt(0);
		}
	}

	public static List<string> GetTraceLog()
	{
		// Returns the live list itself, so any change a caller makes also changes the stored log.
		return _trace_log;
	}

	public static float GetBatteryLevel()
	{
		try
		{
			// Reads the Linux sysfs battery capacity as a percentage, so "85" becomes 0.85.
			// Trailing whitespace such as a newline is accepted by float.Parse.
			var capacityText = File.ReadAllText("/sys/class/power_supply/battery/capacity");
			var level = float.Parse(capacityText);
			var battery = level / 100;
			return battery;
		}

		catch (Exception ex)
		{
			// If the file cannot be read or parsed, the error is logged and the method falls
			// through to report 1, a full battery.
			LogManager.Log("Failed to read battery power; " + ex.Message);
		}

		return 1;
	}
}
