/*
 * Holds three UIAtlas references that are set in the Inspector.
 */
using UnityEngine;

public class AtlasDefine : MonoBehaviour
{
	public UIAtlas FestivalAtlas;

	public UIAtlas IconAtlas;

	public UIAtlas LumiAtlas;
}
