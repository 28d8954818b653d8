/*
 * Manages a rope piece whose look comes from a separate skinned display object built from a
 * Resources prefab. Update keeps that display on bonePos and bends its bones to follow the
 * bonePosFlags chain. On an Hp change it rebuilds the display for the new damage stage and calls
 * SetCheckMass. On death with _directDeath it also frees the rope from its hanger by disabling
 * joints tied to the rope's "up" body. CheckHp and PlayDamageAudio follow the board rules, using
 * rope coefficients and rope sounds.
 */
using UnityEngine;

public class StringATKAndDamage : ATKAndDamage
{
	public Sprite[] _damageSprite;

	public Transform bonePos;

	public Transform[] bonePosFlags;

	public GameObject _currentDisplayGameObj;

	public bool testL;

	public override void Update()
	{
		base.Update();
		if (_currentDisplayGameObj != null)
		{
			_currentDisplayGameObj.transform.position = bonePos.position;
			DisplayRopeObj ropeDisplay = _currentDisplayGameObj.GetComponent<DisplayRopeObj>();
			// Bone i is aimed along the vector from flag i+1 to flag i, measured from
			// Vector3.down, and its y euler angle is then zeroed to keep it in the 2D plane. bones
			// needs at least bonePosFlags.Length - 1 entries.
			for (int i = 0; i < bonePosFlags.Length - 1; i++)
			{
				ropeDisplay.bones[i].rotation = Quaternion.FromToRotation(Vector3.down, bonePosFlags[i].position - bonePosFlags[i + 1].position);
				Vector3 eulerAngles = ropeDisplay.bones[i].rotation.eulerAngles;
				eulerAngles.y = 0f;
				ropeDisplay.bones[i].rotation = Quaternion.Euler(eulerAngles);
			}
		}
		else
		{
			LogManager.LogError("_currentDisplayGameObj can not be null!");
		}
		if (_lastHp != (float)Hp)
		{
			_lastHp = Hp;
			if (Mathf.Floor(Hp) > (float)InitialHp)
			{
				LogManager.LogError("Hp is out of range!");
			}
			CheckDisplayState();
			GameManager.Instance.SetCheckMass();
		}
	}

	public override void OnDamage(float damage, DamageType damageType)
	{
		base.OnDamage(damage, damageType);
		// Any hit of type 飞镖 in stage _newStageStartID + 2 queues a tutorial talk through the
		// event manager.
		if (GameConfige.stageID == GameDefines._newStageStartID + 2 && damageType == DamageType.飞镖)
		{
			SystemBasis<EventManager>.Instance.SendEvent(EventID.EID_AddTutotialTalk, new EventAddTutorialTalk
			{
				type = TutorialStageTalkType.第三关第3回合后猫咪割中绳子但绳子没断
			});
		}
	}

	public override void CheckDisplayState()
	{
		base.CheckDisplayState();
		for (int quarter = 3; quarter >= 0; quarter--)
		{
			if (Hp > (float)quarter / 4f * (float)InitialHp)
			{
				// The display object's name holds its stage number, so a new prefab is built only
				// when the stage changes; with no current display, nothing is built.
				if (_currentDisplayGameObj != null && _currentDisplayGameObj.name != (3 - quarter).ToString())
				{
					string path = "RopeDisplayPrefab";
					if (testL)
					{
						path = "RopeDisplayPrefab_L";
					}
					GameObject newDisplay = Object.Instantiate(Resources.Load(path), base.transform.position, Quaternion.identity) as GameObject;
					newDisplay.transform.parent = base.transform;
					newDisplay.transform.localScale = Vector3.one;
					newDisplay.name = (3 - quarter).ToString();
					// The material is fetched per rope type ID and damage stage from
					// MaterialManager.
					Material material = MaterialManager.Instance.GetMaterial(ObjType.Rope, GetComponent<ObjIndex>().typeID, 3 - quarter);
					Transform ropeSprite = newDisplay.transform.Find("RopePrefab/Global_CTRL/New Sprite");
					ropeSprite.GetComponent<Renderer>().material = material;
					Transform[] displayParts = newDisplay.GetComponentsInChildren<Transform>();
					// The layer is copied from the old display before that display is destroyed
					// below, so the new one ends up on the same layer as the one it replaces.
					foreach (Transform part in displayParts)
					{
						part.gameObject.layer = _currentDisplayGameObj.layer;
					}
					if (testL)
					{
						newDisplay.transform.localScale *= GameDefines.WorldSizeCoe * 2f;
					}
					Object.Destroy(_currentDisplayGameObj);
					_currentDisplayGameObj = newDisplay;
				}
				break;
			}
		}
		// Death always rebuilds the stage 3 display, even if one is already shown. It also reads
		// the old display's layer, so _currentDisplayGameObj must be set here.
		if (Hp <= 0f)
		{
			if (!_directDeath)
			{
				return;
			}
			string deathPath = "RopeDisplayPrefab";
			if (testL)
			{
				deathPath = "RopeDisplayPrefab_L";
			}
			GameObject deathDisplay = Object.Instantiate(Resources.Load(deathPath), base.transform.position, Quaternion.identity) as GameObject;
			deathDisplay.transform.parent = base.transform;
			deathDisplay.transform.localScale = Vector3.one;
			deathDisplay.name = 3.ToString();
			Material deathMaterial = MaterialManager.Instance.GetMaterial(ObjType.Rope, GetComponent<ObjIndex>().typeID, 3);
			Transform deathRopeSprite = deathDisplay.transform.Find("RopePrefab/Global_CTRL/New Sprite");
			deathRopeSprite.GetComponent<Renderer>().material = deathMaterial;
			Transform[] deathDisplayParts = deathDisplay.GetComponentsInChildren<Transform>();
			foreach (Transform part in deathDisplayParts)
			{
				part.gameObject.layer = _currentDisplayGameObj.layer;
			}
			if (testL)
			{
				deathDisplay.transform.localScale *= GameDefines.WorldSizeCoe * 2f;
			}
			Object.Destroy(_currentDisplayGameObj);
			_currentDisplayGameObj = deathDisplay;
			// Any joint under _hangTrans that is connected to this rope's "up" Rigidbody2D is
			// disabled, detaching the rope from whatever holds it.
			Joint2D[] hangJoints = _hangTrans.GetComponentsInChildren<Joint2D>();
			foreach (Joint2D joint2D in hangJoints)
			{
				if (joint2D.connectedBody == base.transform.Find("up").GetComponent<Rigidbody2D>())
				{
					joint2D.enabled = false;
				}
			}
		}
	}

	public override float CheckHp()
	{
		int treeId = 0;
		// The same side and balloon rules apply as for the board. Tree 1 scales only First and
		// Second, trees 2 and 3 scale all four layers with the rope coefficients, and any other
		// value logs and returns 0.
		if (base.gameObject.layer == LayerMask.NameToLayer(Layers._left))
		{
			treeId = PlayerData.Instance.GetLeftTreeID();
		}
		else
		{
			treeId = PlayerData.Instance.GetRightTreeID();
			if (GameConfige._gameType == GameType.Stage_New_Balloon)
			{
				return base.CheckHp();
			}
		}
		if (treeId == 1)
		{
			if (_layer == BodyLayers.First)
			{
				return base.CheckHp() * GameDefines._ropeHPCOE_1;
			}
			if (_layer == BodyLayers.Second)
			{
				return base.CheckHp() * GameDefines._ropeHPCOE_2;
			}
			if (_layer == BodyLayers.Third)
			{
				return base.CheckHp();
			}
			LogManager.LogError("!");
			return 0f;
		}
		if (treeId == 2)
		{
			if (_layer == BodyLayers.First)
			{
				return base.CheckHp() * GameDefines._ropeHPCOE_1;
			}
			if (_layer == BodyLayers.Second)
			{
				return base.CheckHp() * GameDefines._ropeHPCOE_2;
			}
			if (_layer == BodyLayers.Third)
			{
				return base.CheckHp() * GameDefines._ropeHpCOE_3;
			}
			if (_layer == BodyLayers.Forth)
			{
				return base.CheckHp() * GameDefines._ropeHpCOE_4;
			}
			LogManager.LogError("!");
			return 0f;
		}
		if (treeId == 3)
		{
			if (_layer == BodyLayers.First)
			{
				return base.CheckHp() * GameDefines._ropeHPCOE_1;
			}
			if (_layer == BodyLayers.Second)
			{
				return base.CheckHp() * GameDefines._ropeHPCOE_2;
			}
			if (_layer == BodyLayers.Third)
			{
				return base.CheckHp() * GameDefines._ropeHpCOE_3;
			}
			if (_layer == BodyLayers.Forth)
			{
				return base.CheckHp() * GameDefines._ropeHpCOE_4;
			}
			LogManager.LogError("!");
			return 0f;
		}
		LogManager.LogError("!");
		return 0f;
	}

	public override void PlayDamageAudio(DamageType type)
	{
		base.PlayDamageAudio(type);
		bool isSoft = true;
		// These four type IDs use the hard rope sound, and all others use the soft one.
		if (GetObjTypeID() == 10033 || GetObjTypeID() == 10003 || GetObjTypeID() == 10023 || GetObjTypeID() == 10000)
		{
			isSoft = false;
		}
		int id = -1;
		id = ((!isSoft) ? TableWeapons.Instance.GetData((int)type).hit_rope_hard_audio_id : TableWeapons.Instance.GetData((int)type).hit_rope_soft_audio_id);
		SystemBasis<AudioManager>.Instance.play((AudioFile)id);
	}

	public override int GetObjRealID()
	{
		return base.GetObjRealID();
	}
}
