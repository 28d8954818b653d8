/*
 * Plays out a shot without player input. For AI stages it picks an attacker, eases the weapon back
 * and launches it. For PvP and replays it launches a shot received as data, then restores recorded
 * rigidbody states. FixedUpdate sends each physics step to UpdateAI or UpdatePvP, and AttackNetSet
 * must run before UpdatePvP, because it fills monkey, weapon, the arm transforms and the shot data
 * that UpdatePvP reads. monkey marks a pending shot: it is set when a shot is prepared and
 * cleared, together with _timer, once the weapon is launched.
 */
using System.Collections.Generic;
using UnityEngine;

public class EnemyAI : MonoBehaviour
{
	/// <summary>
	/// Stays false until Init; Update and FixedUpdate return at once while it is false.
	/// </summary>
	private bool OPEN_COMPONENT;
	private GameObject weapon;
	private GameObject monkey;
	private Transform monkeyBody;
	private Transform armShot;
	private Transform armLong;
	/// <summary>
	/// Phase lengths in seconds for UpdateAI: think, pull over _pullingStringTransitionTime, then
	/// hold for _waitTime. With the defaults the weapon is released once _timer reaches 1 + 1.5 +
	/// 0.8 = 3.3 s.
	/// </summary>
	public float _AIThinkTime = 1f;
	public float _pullingStringTransitionTime = 1.5f;
	public float _waitTime = 0.8f;
	private float _timer;
	private Vector3 direction;
	/// <summary>
	/// Set from AttackManage in Init. It is the full pull distance for AI shots and the divisor
	/// that turns a recorded PvP magnitude into a share of full power.
	/// </summary>
	private float _maxMagnitude;
	private float _magnitude;
	public static EnemyAI _instance;
	/// <summary>
	/// Time since a replay turn began. FixedUpdate waits one second of it before replaying the
	/// recorded shot, and resets it whenever neither side has the turn.
	/// </summary>
	private float rePlayTimer;
	private Vector3 _netStonePos;
	private bool _print;
	private int con;
	private Vector3 _dir = Vector3.zero;
	/// <summary>
	/// Recorded rigidbody states set by AttackNetSet and applied to matching objects when a PvP or
	/// replay shot is released.
	/// </summary>
	private List<RigidbodyStateInfo> netInfoList = new List<RigidbodyStateInfo>();
	private List<RigidbodyStateInfo> netInfoList2 = new List<RigidbodyStateInfo>();

	/// <summary>
	/// Finds the scene's EnemyAI the first time it is read; later reads return the cached
	/// component.
	/// </summary>
	public static EnemyAI Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType<EnemyAI>();
			}
			return _instance;
		}
	}

	public void Init()
	{
		OPEN_COMPONENT = true;
		// AttackManage must exist before this call; MaxMagnitude is read once, so later changes to
		// it are not seen here.
		_maxMagnitude = AttackManage.Instance.MaxMagnitude;
	}

	public void Update()
	{
		if (!OPEN_COMPONENT)
		{
			return;
		}
	}

	public void FixedUpdate()
	{
		if (!OPEN_COMPONENT || GameManager.Instance.GameState == GameState.Pause)
		{
			return;
		}
		// Outside replays the component acts only on the right side's turn on a client, or on the
		// left side's turn on the host. PvP shots come from data, other stages are AI-driven, and
		// balloon stages get neither.
		if (!GameConfige.isReplay)
		{
			if ((!GameManager.Instance._isRightTurn || !GameConfige._isClient) && (!GameManager.Instance._isLeftTurn || GameConfige._isClient))
			{
				return;
			}
			if (GameConfige._isPVP)
			{
				UpdatePvP();
				return;
			}
			if (GameConfige._gameType != GameType.Stage_balloon && GameConfige._gameType != GameType.Stage_New_Balloon)
			{
				UpdateAI();
			}
		}
		else if (GameManager.Instance._isRightTurn || GameManager.Instance._isLeftTurn)
		{
			// In a replay, if no shot is pending and the current turn has no recorded entry under
			// key 1, the turn is ended at once.
			if (monkey == null && (!PlayerData.Instance._rePlayBattleDataDic.ContainsKey(GameManager.Instance.Turns) || !PlayerData.Instance._rePlayBattleDataDic[GameManager.Instance.Turns].ContainsKey(1)))
			{
				GameManager.Instance.ClientTurnOver();
				return;
			}
			rePlayTimer += Time.fixedDeltaTime;
			if (rePlayTimer < 1f)
			{
				return;
			}
			// The record is split on '&'. The first part gives the shooter, direction, magnitude,
			// stone position, props and first state list; only the object list of the second part
			// is used, as the second state list.
			string[] recordParts = PlayerData.Instance._rePlayBattleDataDic[GameManager.Instance.Turns][1].Split('&');
			string aiInfo = recordParts[0];
			string info = recordParts[1];
			AttackNetInfo _attackInfo = Util.ConvertToInfo_AttackInfo(aiInfo, ',');
			AttackNetInfo stateInfo = Util.ConvertToInfo_AttackInfo(info, ',');
			AttackNetSet(_attackInfo._monkeyID, new Vector3(_attackInfo._dir.x, _attackInfo._dir.y, _attackInfo._dir.z), _attackInfo._magnitude, new Vector3(_attackInfo._stonePos.x, _attackInfo._stonePos.y, _attackInfo._stonePos.z), _attackInfo._objList, stateInfo._objList);
			// A prop entry with x equal to 0 is queued with GameManager: y becomes its prop timer
			// and z its prop ID. Any other entry spawns prop z at (x, y) with the velocity stored
			// at the same index, so both lists must line up.
			for (int i = 0; i < _attackInfo._propPosList.Count; i++)
			{
				if (_attackInfo._propPosList[i].x == 0f)
				{
					GameManager.Instance._propTimer = _attackInfo._propPosList[i].y;
					GameManager.Instance._propIDList.Add((int)_attackInfo._propPosList[i].z);
					continue;
				}
				GameObject prop = GameManager.Instance.InstantiateProp((int)_attackInfo._propPosList[i].z, false);
				prop.GetComponent<Rigidbody2D>().position = new Vector3(_attackInfo._propPosList[i].x, _attackInfo._propPosList[i].y, 0f);
				prop.GetComponent<Rigidbody2D>().velocity = new Vector3(_attackInfo._propVelocityList[i].x, _attackInfo._propVelocityList[i].y, 0f);
			}
			if (monkey == null)
			{
				GameManager.Instance.ClientTurnOver();
			}
			else
			{
				UpdatePvP();
			}
		}
		else
		{
			rePlayTimer = 0f;
		}
	}

	/// <summary>
	/// Runs each physics step of an AI turn. Once _timer passes _AIThinkTime it prepares the
	/// attacker's weapon, eases it back along the shot direction, then launches it. Clearing monkey
	/// and _timer at launch lets the next turn start with a fresh think phase.
	/// </summary>
	private void UpdateAI()
	{
		_timer += Time.fixedDeltaTime;
		if (_timer < _AIThinkTime)
		{
			return;
		}
		// First step past the think time: take the attacker chosen by AITacticManager and spawn
		// its weapon at the body as kinematic, so physics does not move it during the pull. The
		// long arm is shown and the resting arm is hidden on the _cannotSee layer.
		if (monkey == null)
		{
			monkey = SystemBasis<AITacticManager>.Instance.Attacker;
			monkeyBody = monkey.transform.Find("monkeyBody");
			weapon = Object.Instantiate(monkey.GetComponent<AnimalATKAndDamage>().GetAnimalWeapon(), monkeyBody.position, Quaternion.identity);
			weapon.GetComponent<Rigidbody2D>().isKinematic = true;
			weapon.gameObject.layer = LayerMask.NameToLayer(Layers._rightStone);
			int posId = monkey.GetComponent<ObjIndex>().posID;
			if (posId > 100)
			{
				posId -= 100;
			}
			weapon.GetComponent<Weapon>().InitWeaponData(monkey.GetComponent<ATKAndDamage>()._layer, monkey.gameObject.layer, monkey.transform, monkey.transform, 0, true, true);
			GameManager.Instance.CurrentWeapon = weapon;
			GameManager.Instance.GameState = GameState.RightPullingStone;
			armLong = monkeyBody.transform.Find("arm_long");
			armShot = monkey.transform.Find("arm_shot");
			armLong.Find("arm_long").gameObject.SetActive(true);
			armLong.localScale = Vector3.one * 0.01f;
			armShot.gameObject.layer = LayerMask.NameToLayer(Layers._cannotSee);
			if (monkey.GetComponent<AnimalATKAndDamage>()._face != null)
			{
				monkey.GetComponent<AnimalATKAndDamage>()._face.ShowLeftHand(false);
			}
			// The right side's count is used on odd turns and the left side's on even turns; any
			// value above zero sets the flag passed to GetAttackSpeed.
			int skillType = GameManager.Instance._rightJuJiTimes;
			if (GameManager.Instance.Turns % 2 == 0)
			{
				skillType = GameManager.Instance._leftJuJiTimes;
			}
			direction = Util.GetAttackSpeed(weapon.GetComponent<Weapon>(), monkey.transform, skillType > 0);
		}
		if (_timer < _AIThinkTime + _pullingStringTransitionTime + _waitTime)
		{
			// t is 0 when thinking ends and 1 after _pullingStringTransitionTime. With the
			// defaults, _timer 1.75 gives t = 0.5 before the ease-in curve is applied; the end
			// point lies _maxMagnitude behind the body, opposite the shot direction.
			Vector3 pullPos = LerpEaseInV3(monkeyBody.position, monkeyBody.position - direction * _maxMagnitude, (_timer - _AIThinkTime) / _pullingStringTransitionTime);
			weapon.transform.position = pullPos;
			// The arm's x scale follows the pull distance so it reaches from the body to the
			// weapon. Its z rotation follows the angle between direction and straight down.
			armLong.transform.localScale = new Vector3(Vector3.Distance(monkeyBody.transform.position, pullPos) * GameDefines._armLongCOE / GameDefines.WorldSizeCoe, 1f, 1f);
			float pullAngle = Vector3.Angle(direction, Vector3.down);
			armLong.rotation = Quaternion.Euler(armLong.rotation.eulerAngles.x, armLong.rotation.eulerAngles.y, 90f - pullAngle);
		}
		else if (monkey != null)
		{
			int releaseSkillType = GameManager.Instance._rightJuJiTimes;
			if (GameManager.Instance.Turns % 2 == 0)
			{
				releaseSkillType = GameManager.Instance._leftJuJiTimes;
			}
			// At release, direction is computed again. The weapon is made dynamic and moved back
			// to the body before velocity is added, so the pull offset does not shift the launch
			// point.
			direction = Util.GetAttackSpeed(weapon.GetComponent<Weapon>(), monkey.transform, releaseSkillType > 0);
			armLong.Find("arm_long").gameObject.SetActive(false);
			if (monkey.GetComponent<AnimalATKAndDamage>()._face != null)
			{
				monkey.GetComponent<AnimalATKAndDamage>()._face.ShowLeftHand(true);
			}
			armShot.gameObject.layer = LayerMask.NameToLayer(Layers._armHang);
			weapon.GetComponent<Rigidbody2D>().isKinematic = false;
			weapon.transform.position = monkeyBody.transform.position;
			if ((bool)weapon.transform.Find("trail"))
			{
				weapon.transform.Find("trail").gameObject.SetActive(true);
			}
			GameRoot.AddVelocity(weapon.GetComponent<Rigidbody2D>(), direction * weapon.GetComponent<Weapon>().velocityCOE);
			weapon.GetComponent<Weapon>().OnFly();
			monkey.GetComponent<AnimalATKAndDamage>().AttackTimes++;
			GameManager.Instance.GameState = GameState.StoneFlying;
			GameManager.Instance._lastAttacker = monkey.gameObject;
			monkey = null;
			_timer = 0f;
		}
	}

	/// <summary>
	/// Does nothing while no shot is pending. The pull branch runs only while _timer is below zero;
	/// once _timer is at 0 or more, the weapon is released on that step.
	/// </summary>
	private void UpdatePvP()
	{
		if (monkey == null)
		{
			return;
		}
		_timer += Time.fixedDeltaTime;
		if (_timer < 0f)
		{
			Vector3 pullPos = Vector3.Lerp(monkeyBody.position, monkeyBody.position + _dir * _magnitude, _timer / _pullingStringTransitionTime);
			weapon.transform.position = pullPos;
			armLong.transform.localScale = new Vector3(Vector3.Distance(monkeyBody.transform.position, pullPos) * GameDefines._armLongCOE, 1f, 1f);
			float pullAngle = Vector3.Angle(_dir, Vector3.down);
			if (GameConfige._isClient)
			{
				armLong.rotation = Quaternion.Euler(armLong.rotation.eulerAngles.x, armLong.rotation.eulerAngles.y, pullAngle - 90f);
			}
			else
			{
				armLong.rotation = Quaternion.Euler(armLong.rotation.eulerAngles.x, armLong.rotation.eulerAngles.y, 90f - pullAngle);
			}
		}
		else if (monkey != null)
		{
			armLong.Find("arm_long").gameObject.SetActive(false);
			if (monkey.GetComponent<AnimalATKAndDamage>()._face != null)
			{
				monkey.GetComponent<AnimalATKAndDamage>()._face.ShowLeftHand(true);
			}
			armShot.gameObject.layer = LayerMask.NameToLayer(Layers._armHang);
			weapon.GetComponent<Rigidbody2D>().isKinematic = false;
			// The weapon starts from the recorded stone position. Its speed is scaled by the
			// recorded magnitude's share of the maximum: magnitude 2 with MaxMagnitude 4 launches
			// at half of velocityCOE along _dir.
			weapon.transform.position = _netStonePos;
			if ((bool)weapon.transform.Find("trail"))
			{
				weapon.transform.Find("trail").gameObject.SetActive(true);
			}
			GameRoot.AddVelocity(weapon.GetComponent<Rigidbody2D>(), _dir * _magnitude / _maxMagnitude * weapon.GetComponent<Weapon>().velocityCOE);
			weapon.GetComponent<Weapon>().OnFly();
			monkey.GetComponent<AnimalATKAndDamage>().AttackTimes++;
			GameManager.Instance.GameState = GameState.StoneFlying;
			GameManager.Instance._lastAttacker = monkey.gameObject;
			monkey = null;
			_timer = 0f;
			_print = true;
			con = 0;
			// Each recorded state goes to the object whose posID matches, searching the left list
			// before the right; a state with no match is skipped.
			foreach (RigidbodyStateInfo netInfo in netInfoList)
			{
				int _psoID = netInfo._psoID;
				bool foundOnLeft = false;
				foreach (GameObject left in GameManager.Instance._leftList)
				{
					if (left.GetComponent<ObjIndex>().posID.CompareTo(_psoID) == 0)
					{
						NetSync.Instance.SetInfo(netInfo, left, true);
						foundOnLeft = true;
						break;
					}
				}
				if (foundOnLeft)
				{
					continue;
				}
				foreach (GameObject right in GameManager.Instance._rightList)
				{
					if (right.GetComponent<ObjIndex>().posID.CompareTo(_psoID) == 0)
					{
						NetSync.Instance.SetInfo(netInfo, right, true);
						break;
					}
				}
			}
			// The second list is applied after the first, so an object named in both ends with its
			// state from the second list.
			if (netInfoList2 != null)
			{
				foreach (RigidbodyStateInfo item in netInfoList2)
				{
					int _psoID2 = item._psoID;
					bool foundOnLeft = false;
					foreach (GameObject left2 in GameManager.Instance._leftList)
					{
						if (left2.GetComponent<ObjIndex>().posID.CompareTo(_psoID2) == 0)
						{
							NetSync.Instance.SetInfo(item, left2, true);
							foundOnLeft = true;
							break;
						}
					}
					if (foundOnLeft)
					{
						continue;
					}
					foreach (GameObject right2 in GameManager.Instance._rightList)
					{
						if (right2.GetComponent<ObjIndex>().posID.CompareTo(_psoID2) == 0)
						{
							NetSync.Instance.SetInfo(item, right2, true);
							break;
						}
					}
				}
			}
			// Once the states are restored, every BoardMassManage in the scene rechecks its state.
			BoardMassManage[] boards = FindObjectsOfType<BoardMassManage>();
			foreach (BoardMassManage boardMassManage in boards)
			{
				boardMassManage.CheckState();
			}
		}
	}

	/// <summary>
	/// Prepares a received or replayed shot. It finds the shooter by posID, searching right animals
	/// first, and stores direction, magnitude, stone position and both state lists for UpdatePvP.
	/// It then sets up the kinematic weapon and the stretched arm as UpdateAI does. monkeyID must
	/// match an animal in one of the lists, because monkeyBody is read from that animal.
	/// </summary>
	public void AttackNetSet(int monkeyID, Vector3 dir, float magnitude, Vector3 stonePos, List<RigidbodyStateInfo> info, List<RigidbodyStateInfo> info2)
	{
		foreach (GameObject right in GameManager.Instance._rightAnimalList)
		{
			if (right.GetComponent<ObjIndex>().posID == monkeyID)
			{
				monkey = right;
				break;
			}
		}
		if (monkey == null)
		{
			foreach (GameObject left in GameManager.Instance._leftAnimalList)
			{
				if (left.GetComponent<ObjIndex>().posID == monkeyID)
				{
					monkey = left;
					break;
				}
			}
		}
		_dir = dir;
		_magnitude = magnitude;
		netInfoList = info;
		netInfoList2 = info2;
		_netStonePos = stonePos;
		monkeyBody = monkey.transform.Find("monkeyBody");
		weapon = Object.Instantiate(monkey.GetComponent<AnimalATKAndDamage>().GetAnimalWeapon(), monkeyBody.position, Quaternion.identity);
		weapon.GetComponent<Rigidbody2D>().isKinematic = true;
		GameManager.Instance.CurrentWeapon = weapon;
		// The client plays the shot as the right side and the host as the left; game state and
		// stone layer must agree. A replay (no client) plays each shot from its shooter's side.
		if (GameManager.Instance._rightAnimalList.Contains(monkey))
		{
			GameManager.Instance.GameState = GameState.RightPullingStone;
			weapon.gameObject.layer = LayerMask.NameToLayer(Layers._rightStone);
		}
		else
		{
			GameManager.Instance.GameState = GameState.LeftPullingStone;
			weapon.gameObject.layer = LayerMask.NameToLayer(Layers._leftStone);
		}
		// Weapon kind is fixed at 0 here, and the last InitWeaponData flag is false where UpdateAI
		// passes true.
		int newWeaponKind = 0;
		weapon.GetComponent<Weapon>().InitWeaponData(monkey.GetComponent<ATKAndDamage>()._layer, monkey.gameObject.layer, monkey.transform, monkey.transform, newWeaponKind, true, false);
		armShot = monkey.transform.Find("arm_shot");
		armLong = monkeyBody.transform.Find("arm_long");
		armLong.Find("arm_long").gameObject.SetActive(true);
		armLong.localScale = Vector3.one * 0.01f;
		armShot.gameObject.layer = LayerMask.NameToLayer(Layers._cannotSee);
		if (monkey.GetComponent<AnimalATKAndDamage>()._face != null)
		{
			monkey.GetComponent<AnimalATKAndDamage>()._face.ShowLeftHand(false);
		}
	}

	public void ReceiveAniArmAngle(int AniPosID, float angel)
	{
	}

	/// <summary>
	/// Blends from a to b by the ease-in curve's value at t. If CurveDefines is missing from
	/// GameRoot, or the curve gives 0 at t = 1, it logs an error and returns Vector3.zero, and
	/// UpdateAI places the weapon there.
	/// </summary>
	private Vector3 LerpEaseInV3(Vector3 a, Vector3 b, float t)
	{
		if (GameRoot.Root.GetComponent<CurveDefines>() == null || GameRoot.Root.GetComponent<CurveDefines>().EaseInCurve.Evaluate(1f) == 0f)
		{
			LogManager.LogError("曲线丢了");
			return Vector3.zero;
		}
		float time = GameRoot.Root.GetComponent<CurveDefines>().EaseInCurve.Evaluate(t);
		return (b - a) * time + a;
	}
}
