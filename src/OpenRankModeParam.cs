/*
 * Panel-open parameter with a floor number and a list of tower info for rank mode.
 */
using UnityEngine;
using System.Collections.Generic;

public class OpenRankModeParam : UIPanelOpenParamter
{
	public int floor;
	public List<UI_RankMode.TowerInfo> list;
}
