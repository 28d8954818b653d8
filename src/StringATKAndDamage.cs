using UnityEngine;

/// <summary>
/// Rope whose display prefab is rebuilt at each wear stage and whose bones follow the bonePosFlags
/// chain every frame.
/// </summary>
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
			DisplayRopeObj component = _currentDisplayGameObj.GetComponent<DisplayRopeObj>();
			// bones must hold at least bonePosFlags.Length - 1 entries. Each bone points along its
			// flag segment, with the y euler angle zeroed to keep it in the 2D plane.
			for (int i = 0; i < bonePosFlags.Length - 1; i++)
			{
				component.bones[i].rotation = Quaternion.FromToRotation(Vector3.down, bonePosFlags[i].position - bonePosFlags[i + 1].position);
				Vector3 eulerAngles = component.bones[i].rotation.eulerAngles;
				eulerAngles.y = 0f;
				component.bones[i].rotation = Quaternion.Euler(eulerAngles);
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
		for (int num = 3; num >= 0; num--)
		{
			if (Hp > (float)num / 4f * (float)InitialHp)
			{
				// The prefab's name stores its stage index, so it is rebuilt only when the stage
				// changes.
				if (_currentDisplayGameObj != null && _currentDisplayGameObj.name != (3 - num).ToString())
				{
					string path = "RopeDisplayPrefab";
					if (testL)
					{
						path = "RopeDisplayPrefab_L";
					}
					GameObject gameObject = Object.Instantiate(Resources.Load(path), base.transform.position, Quaternion.identity) as GameObject;
					gameObject.transform.parent = base.transform;
					gameObject.transform.localScale = Vector3.one;
					gameObject.name = (3 - num).ToString();
					Material material = MaterialManager.Instance.GetMaterial(ObjType.Rope, GetComponent<ObjIndex>().typeID, 3 - num);
					Transform transform = gameObject.transform.Find("RopePrefab/Global_CTRL/New Sprite");
					transform.GetComponent<Renderer>().material = material;
					Transform[] componentsInChildren = gameObject.GetComponentsInChildren<Transform>();
					foreach (Transform transform2 in componentsInChildren)
					{
						// The new display inherits the old one's layer, so this copy must happen
						// before the old object is destroyed.
						transform2.gameObject.layer = _currentDisplayGameObj.layer;
					}
					if (testL)
					{
						// The large variant is scaled after localScale is reset to one.
						gameObject.transform.localScale *= GameDefines.WorldSizeCoe * 2f;
					}
					Object.Destroy(_currentDisplayGameObj);
					_currentDisplayGameObj = gameObject;
				}
				break;
			}
		}
		if (Hp <= 0f)
		{
			if (!_directDeath)
			{
				return;
			}
			string path2 = "RopeDisplayPrefab";
			if (testL)
			{
				path2 = "RopeDisplayPrefab_L";
			}
			GameObject gameObject2 = Object.Instantiate(Resources.Load(path2), base.transform.position, Quaternion.identity) as GameObject;
			gameObject2.transform.parent = base.transform;
			gameObject2.transform.localScale = Vector3.one;
			gameObject2.name = 3.ToString();
			Material material2 = MaterialManager.Instance.GetMaterial(ObjType.Rope, GetComponent<ObjIndex>().typeID, 3);
			Transform transform3 = gameObject2.transform.Find("RopePrefab/Global_CTRL/New Sprite");
			transform3.GetComponent<Renderer>().material = material2;
			Transform[] componentsInChildren2 = gameObject2.GetComponentsInChildren<Transform>();
			foreach (Transform transform4 in componentsInChildren2)
			{
				transform4.gameObject.layer = _currentDisplayGameObj.layer;
			}
			if (testL)
			{
				gameObject2.transform.localScale *= GameDefines.WorldSizeCoe * 2f;
			}
			Object.Destroy(_currentDisplayGameObj);
			_currentDisplayGameObj = gameObject2;
			// On death the rope is released by disabling every joint under _hangTrans that
			// connects to this rope's "up" body.
			Joint2D[] componentsInChildren3 = _hangTrans.GetComponentsInChildren<Joint2D>();
			foreach (Joint2D joint2D in componentsInChildren3)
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
		// Same scaling scheme as the board, but using the rope coefficients.
		int num = 0;
		if (base.gameObject.layer == LayerMask.NameToLayer(Layers._left))
		{
			num = PlayerData.Instance.GetLeftTreeID();
		}
		else
		{
			num = PlayerData.Instance.GetRightTreeID();
			if (GameConfige._gameType == GameType.Stage_New_Balloon)
			{
				return base.CheckHp();
			}
		}
		if (num == 1)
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
		if (num == 2)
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
		if (num == 3)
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
		bool flag = true;
		// These type IDs use the hard rope hit sound.
		if (GetObjTypeID() == 10033 || GetObjTypeID() == 10003 || GetObjTypeID() == 10023 || GetObjTypeID() == 10000)
		{
			flag = false;
		}
		int id = -1;
		id = ((!flag) ? TableWeapons.Instance.GetData((int)type).hit_rope_hard_audio_id : TableWeapons.Instance.GetData((int)type).hit_rope_soft_audio_id);
		SystemBasis<AudioManager>.Instance.play((AudioFile)id);
	}

	public override int GetObjRealID()
	{
		return base.GetObjRealID();
	}
}
