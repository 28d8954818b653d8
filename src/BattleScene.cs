/*
 * Holds one opponent's display data for a battle and sets the battle up and tears it down as the
 * scene is entered and left. The constructor copies the opponent fields and cuts both provinces
 * down to their first comma-separated part. EnterScene resets the time scale, initializes the
 * battle managers and opens the battle main panel with those values. LeaveScene ends the particle
 * effects recorded in the two effect id lists, then releases battle time events.
 */
using UnityEngine;

class BattleScene : Scene {
	/// <summary>
	/// Static, so this value is shared by every BattleScene instance rather than kept per battle.
	/// </summary>
	public static int enemy_formation_power;
	public static int my_formation_power;

	#region INTERFACE
	public BattleScene() {}
	
	public BattleScene(string enemyName, string enemyProvince, int enemyScore, string enemyIcon, int id, int headframeid, int enemy_toprank, int enemy_grade, int enemy_level)
	{
		_enemyName = enemyName;
		EnemyIcon = enemyIcon;
		_enemyScore = enemyScore;
		_enemyID = id;
		_enemyHeadFrameId = headframeid;
		Enemy_toprank = enemy_toprank;
		_enemy_grade = enemy_grade;
		_enemy_level = enemy_level;
		
		_enemyProvince = enemyProvince;
		// When the opponent has no province but the player does, only the player's province is
		// trimmed and the opponent's stays empty; for example, a player province of "X,Y" gives
		// _myProvince "X".
		if (_enemyProvince == string.Empty && PlayerData.Instance.Province != string.Empty)
		{
			_myProvince = PlayerData.Instance.Province.Split(',')[0];
		}
		else
		{
			// Both strings are split on commas and every path below keeps only element 0, so "A,B"
			// becomes "A"; an empty player province splits to one empty element, giving an empty
			// _myProvince.
			string[] provinceA = PlayerData.Instance.Province.Split(',');
			string[] provinceB = _enemyProvince.Split(',');
			if (provinceA[0] == provinceB[0] && provinceA.Length > 1 && provinceB.Length > 1)
			{
				_enemyProvince = provinceB[0];
			}
			else
			{
				_enemyProvince = provinceB[0];
			}

			if (provinceA.Length == 1)
			{
				_myProvince = provinceA[0];
			}
			else
			{
				_myProvince = provinceA[0];
			}
			
		}
	}
	public override string FileName { get { return "BattleScene"; } }
	public override ESceneType SceneType { get { return ESceneType.ST_Battle; } }
	public override bool Ready2Load { get { return true; } }

	public string _myProvince;
	public string _enemyProvince;

	// 战中需要使用的ID
	public int EnemyID {
		get { return _enemyID; }
		set { _enemyID = value; }
	}

	public string EnemyIcon
	{
		get { return _enemyIcon; }
		set { _enemyIcon = value; }
	}

	public int EnemyHeadFrameId
	{
		get { return _enemyHeadFrameId; }
		set { _enemyHeadFrameId = value; }
	}
	
	public int Enemy_toprank
	{
		get { return _enemy_toprank; }
		set { _enemy_toprank = value; }
	}
	
	public System.Collections.Generic.List<int> Drag_effects_id {
		get { return drag_effects_id; }
		set { drag_effects_id = value; }
	}

	public System.Collections.Generic.List<int> Fly_effects_id {
		get { return fly_effects_id; }
		set { fly_effects_id = value; }
	}
	
	public int Enemy_grade
	{
		get { return _enemy_grade; }
		set { _enemy_grade = value; }
	}
	
	public int EnemyScore
	{
		get { return _enemyScore; }
		set { _enemyScore = value; }
	}
	
	public override void EnterScene() {
		base.EnterScene();
		LogManager.Log("enter battle scene 1");
		// The time scale is forced back to 1 on entry, so a slowed or paused state from before
		// does not carry into the battle.
		GameRoot.SetTimeScale( 1f );
		LogManager.Log("enter battle scene 2");
		
		GameManager.Instance.Init();
		LogManager.Log("enter battle scene 3");
		CameraManager.Instance.Init();
		LogManager.Log("enter battle scene 4");
		AttackManage.Instance.Init();
		LogManager.Log("enter battle scene 5");
		EnemyAI.Instance.Init();
		LogManager.Log("enter battle scene 6");
		// The panel is pushed only after the managers above are initialized, and it receives the
		// opponent fields as they stand at entry.
		SystemBasis<UIFactory>.Instance.PushGamePanel(EUIResID.UIID_BattleMain, new OpenParamterBattleEnemyInfo{icon = EnemyIcon, name = _enemyName, score = EnemyScore, id=_enemyID, headframeid = _enemyHeadFrameId, enemy_toprank=_enemy_toprank, _myProvince = _myProvince, _enemyProvince = _enemyProvince, grade_id = _enemy_grade, enemy_level = _enemy_level});
		LogManager.Log("enter battle scene 7");
		
		Util.ClearPicture();
	}
	
	public override void LeaveScene() {
		base.LeaveScene();
		
		// Only positive ids are passed to EndParticleEffect; entries of zero or below are left
		// alone, and empty lists end nothing.
		for (int i = 0; i < drag_effects_id.Count; ++i) {
			if (drag_effects_id[i] > 0) {
				SystemBasis<ParticleManager>.Instance.EndParticleEffect(drag_effects_id[i]);
			}
		}
		for (int i = 0; i < fly_effects_id.Count; ++i) {
			if (fly_effects_id[i] > 0) {
				SystemBasis<ParticleManager>.Instance.EndParticleEffect(fly_effects_id[i]);
			}
		}
		
		SystemBasis<TimeEventManager>.Instance.ReleaseBattle();
		// The reward multiplier goes back to 1 on every exit, so a multiplied value does not carry
		// into the next scene.
		GameConfige._muti_rewards_times = 1f;
	}
	
	public override void Update () {
		base.Update();
	}

	public override void LateUpdate ()
	{
		base.LateUpdate();
	}
	#endregion
	
	#region IMPLEMENTATION
	private bool _init_system;
	private string _enemyName;
	private string _enemyIcon;
	private int _enemyScore;
	private int _enemyID;
	private int _enemyHeadFrameId;
	private int _enemy_toprank;
	private int _enemy_grade;
	private int _enemy_level;

	private System.Collections.Generic.List<int> drag_effects_id = new System.Collections.Generic.List<int> ();
	private System.Collections.Generic.List<int> fly_effects_id = new System.Collections.Generic.List<int> ();
	#endregion
}
