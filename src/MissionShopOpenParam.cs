/*
 * Panel-open parameter that carries an integer type for the mission shop.
 */
using UnityEngine;

public class MissionShopOpenParam : UIPanelOpenParamter  
{
	public int type;
}
