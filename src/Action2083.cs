/*
 * Turns a list of ranked players from the response into the player's king group list.
 * DecodePackage reads each record in order into a child ActionResult under Children_1.
 * GetResponseData then builds UserData from those children, clamps and merges the entries, and
 * sorts them by score. It stores the list on PlayerData and raises
 * EID_UpdateServerRanks_Kinggroup, so it needs DecodePackage to have filled actionResult first.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Action2083 : GameAction
{
	private ActionResult actionResult;

	public Action2083()
		: base(2083)
	{
	}

	protected override void SendParameter(NetWriter writer, ActionParam actionParam)
	{
	}

	protected override void DecodePackage(NetReader reader)
	{
		this.actionResult = new ActionResult();
		int count = reader.getInt();
		ActionResult[] children = new ActionResult[count];
		for (int i = 0; i < count; i++)
		{
			ActionResult actionResult = new ActionResult();
			reader.recordBegin();
			actionResult["user_id"] = reader.getInt();
			actionResult["role_name"] = reader.readString();
			actionResult["role_score"] = reader.getInt();
			actionResult["win_times"] = reader.getInt();
			actionResult["role_icon"] = reader.readString();
			actionResult["role_region"] = reader.readString();
			actionResult["role_sex"] = reader.getInt();
			reader.recordEnd();
			children[i] = actionResult;
		}
		this.actionResult["Children_1"] = children;
	}

	public override ActionResult GetResponseData()
	{
		ActionResult[] children = (ActionResult[])this.actionResult["Children_1"];
		List<PlayerData.AreaData.UserData> kingGroupList = new List<PlayerData.AreaData.UserData>();
		for (int i = 0; i < children.Length; i++)
		{
			PlayerData.AreaData.UserData userData = new PlayerData.AreaData.UserData();
			userData.userid = children[i].Get<int>("user_id");
			userData.username = children[i].Get<string>("role_name");
			userData.score = children[i].Get<int>("role_score");
			// A win count of 0 or below becomes level 1, so -3 and 0 both give 1.
			userData.level = Mathf.Max(1, children[i].Get<int>("win_times"));
			userData.province = children[i].Get<string>("role_region");
			userData.sex = children[i].Get<int>("role_sex");
			// Scores under 700 are raised to 700: 650 becomes 700, while 900 stays.
			if (userData.score < 700)
			{
				userData.score = 700;
			}
			string[] regionParts = userData.province.Split(new char[]
			{
				','
			});
			// Only a region with exactly one comma is split. For "X,Y" where X is the player's own
			// country, Y is shown; otherwise X is shown.
			if (regionParts.Length == 2)
			{
				if (regionParts[0] == PlayerData.Instance.GetMyCountry)
				{
					userData.province = regionParts[1];
				}
				else
				{
					userData.province = regionParts[0];
				}
			}
			// Entries with the same name are merged into the first one, keeping the larger score
			// and the larger level.
			PlayerData.AreaData.UserData sameNameUser = kingGroupList.Find((PlayerData.AreaData.UserData r) => r.username == userData.username);
			if (sameNameUser != null)
			{
				sameNameUser.score = Mathf.Max(sameNameUser.score, userData.score);
				sameNameUser.level = Mathf.Max(sameNameUser.level, userData.level);
			}
			else
			{
				kingGroupList.Add(userData);
			}
		}
		// Sorts by score, highest first.
		kingGroupList.Sort((PlayerData.AreaData.UserData usera, PlayerData.AreaData.UserData userb) => userb.score.CompareTo(usera.score));
		PlayerData.Instance.my_areaData.king_group_list = kingGroupList;
		SystemBasis<EventManager>.Instance.SendEvent(EventID.EID_UpdateServerRanks_Kinggroup, null, false);
		return this.actionResult;
	}
}
