/*
 * Level-up open parameters extended with an achievement's name, descriptions, rank, points and
 * icon, all held as strings.
 */
using UnityEngine;

public class AchieveFinishOpenParam : LevelUpOpenParam
{
	public string AchieveName;

	public string AchieveTempDis;

	public string AchieveDis;

	public string AchieveRank;

	public string AchievePoint;

	public string AchieveIcon;
}
