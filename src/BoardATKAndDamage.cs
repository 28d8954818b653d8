/*
 * Drives the damage display, scaled hit points and hit audio of a board piece on top of the
 * ATKAndDamage base. Each frame, Update compares Hp with its last value. On a change,
 * CheckDisplayState swaps the mesh texture and child sprites to one of four damage stages, and the
 * game manager is asked to SetCheckMass. CheckHp scales the base hit points by the owning side's
 * tree ID and the piece's body layer. PlayDamageAudio picks a hard or soft board sound from the
 * weapon table.
 */
using System.Collections.Generic;
using UnityEngine;

public class BoardATKAndDamage : ATKAndDamage
{
	[System.Serializable]
	public class Sprites_
	{
		public Sprite[] _damageSprite;
	}

	public Sprite[] _damageSprite;

	public List<Sprites_> _chlidlightSprite = new List<Sprites_>();

	public int GiveForceDir;

	private const float force = 0f;

	private Rigidbody2D _rig;

	/// <summary>
	/// Looks up the Rigidbody2D on first read and caches it; assigning null makes the next read
	/// look it up again.
	/// </summary>
	private Rigidbody2D Rig
	{
		get
		{
			if (_rig == null)
			{
				_rig = GetComponent<Rigidbody2D>();
			}
			return _rig;
		}
		set
		{
			_rig = value;
		}
	}

	public override void Update()
	{
		base.Update();
		// _lastHp limits the display work to frames where Hp actually changed; an Hp above
		// InitialHp is only logged, not clamped.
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
		if (GameConfige.stageID == GameDefines._newStageStartID + 1 && damageType == DamageType.石头)
		{
			SystemBasis<EventManager>.Instance.SendEvent(EventID.EID_AddTutotialTalk, new EventAddTutorialTalk
			{
				type = TutorialStageTalkType.第二关第2回合后石头的砸中顶棍但没坏
			});
		}
	}

	public override void CheckDisplayState()
	{
		base.CheckDisplayState();
		// The stage index is 3 - num for the highest quarter that Hp exceeds: with InitialHp 100
		// and Hp 60, 60 > 75 fails and 60 > 50 picks index 1, and any Hp in (0, 25] gives index 3.
		// Child renderers are matched to _chlidlightSprite entries by their order in
		// GetComponentsInChildren.
		for (int num = 3; num >= 0; num--)
		{
			if (Hp > (float)num / 4f * (float)InitialHp)
			{
				base.GetComponent<MeshRenderer>().material.mainTexture = _damageSprite[3 - num].texture;
				for (int i = 0; i < _chlidlightSprite.Count; i++)
				{
					base.transform.GetComponentsInChildren<SpriteRenderer>()[i].sprite = _chlidlightSprite[i]._damageSprite[3 - num];
				}
				break;
			}
		}
		// At Hp 0 or below no quarter matches, so the final sprite is set here, and only when
		// _directDeath is set.
		if (Hp <= 0f)
		{
			if (!_directDeath)
			{
				return;
			}
			base.GetComponent<MeshRenderer>().material.mainTexture = _damageSprite[3].texture;
			for (int j = 0; j < _chlidlightSprite.Count; j++)
			{
				base.transform.GetComponentsInChildren<SpriteRenderer>()[j].sprite = _chlidlightSprite[j]._damageSprite[3];
			}
		}
	}

	public override float CheckHp()
	{
		int num = 0;
		// The left layer reads the left tree ID and any other layer reads the right one;
		// right-side pieces in Stage_New_Balloon keep the unscaled base Hp. Tree 1 scales only the
		// First and Second layers, and an unknown layer or tree logs and yields 0.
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
				return base.CheckHp() * GameDefines._boardHPCOE_1;
			}
			if (_layer == BodyLayers.Second)
			{
				return base.CheckHp() * GameDefines._boardHPCOE_2;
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
				return base.CheckHp() * GameDefines._boardHPCOE_1;
			}
			if (_layer == BodyLayers.Second)
			{
				return base.CheckHp() * GameDefines._boardHPCOE_2;
			}
			if (_layer == BodyLayers.Third)
			{
				return base.CheckHp() * GameDefines._boardHPCOE_3;
			}
			if (_layer == BodyLayers.Forth)
			{
				return base.CheckHp() * GameDefines._boardHPCOE_4;
			}
			LogManager.LogError("!");
			return 0f;
		}
		if (num == 3)
		{
			if (_layer == BodyLayers.First)
			{
				return base.CheckHp() * GameDefines._boardHPCOE_1;
			}
			if (_layer == BodyLayers.Second)
			{
				return base.CheckHp() * GameDefines._boardHPCOE_2;
			}
			if (_layer == BodyLayers.Third)
			{
				return base.CheckHp() * GameDefines._boardHPCOE_3;
			}
			if (_layer == BodyLayers.Forth)
			{
				return base.CheckHp() * GameDefines._boardHPCOE_4;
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
		// Object type IDs in this list use the hard board sound; every other type uses the soft
		// one.
		if (GetObjTypeID() == 10005 || GetObjTypeID() == 10004 || GetObjTypeID() == 10000 || GetObjTypeID() == 10006 || GetObjTypeID() == 10007 || GetObjTypeID() == 10011 || GetObjTypeID() == 10012 || GetObjTypeID() == 10024 || GetObjTypeID() == 10025 || GetObjTypeID() == 10034 || GetObjTypeID() == 10035)
		{
			flag = false;
		}
		int id = -1;
		id = ((!flag) ? TableWeapons.Instance.GetData((int)type).hit_board_hard_audio_id : TableWeapons.Instance.GetData((int)type).hit_board_soft_audio_id);
		SystemBasis<AudioManager>.Instance.play((AudioFile)id);
	}

	public override int GetObjRealID()
	{
		// A realID of 0 means nothing is cached yet, so the parent's ObjIndex typeID is read and
		// stored; a stored 0 repeats the lookup.
		if ((int)realID == 0)
		{
			realID = (int)base.transform.parent.GetComponent<ObjIndex>().typeID;
		}
		return realID;
	}
}
