/*
 * Keeps the latest Awake instance in a static field for global access.
 */
using UnityEngine;

public class UI_RankModeManager : MonoBehaviour {
	public static UI_RankModeManager Instance;
	public UI_RankMode ui_RankModel;

	private void Awake()
	{
		Instance = this;
	}
}
