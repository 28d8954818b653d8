/*
 * Handles a knot piece: on each Hp change it sets its own sprite and its children's sprites to one
 * of four damage stages and calls SetCheckMass. CheckHp scales the base hit points by the side's
 * tree ID and body layer using the knot coefficients, with no balloon-mode exception. When the
 * knot dies it takes down the sibling woodL and woodR pieces. Its hit sounds come from the rope
 * audio columns of the weapon table.
 */
using System.Collections.Generic;
using UnityEngine;

public class knotATKAndDamage : ATKAndDamage
{
	public int DaZuiHuaLevel;

	public Sprite[] _damageSprite;

	public List<BoardATKAndDamage.Sprites_> _chlidlightSprite = new List<BoardATKAndDamage.Sprites_>();

	public void Update()
	{
		base.Update();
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

	public override void CheckDisplayState()
	{
		base.CheckDisplayState();
		// As with the board, the stage index is 3 - quarter for the highest quarter that Hp
		// exceeds; for example, Hp 30 of 100 gives index 2. Child sprites are matched by child
		// index, so child i takes _chlidlightSprite[i].
		for (int quarter = 3; quarter >= 0; quarter--)
		{
			if (Hp > (float)quarter / 4f * (float)InitialHp)
			{
				GetComponent<SpriteRenderer>().sprite = _damageSprite[3 - quarter];
				for (int i = 0; i < _chlidlightSprite.Count; i++)
				{
					base.transform.GetChild(i).GetComponent<SpriteRenderer>().sprite = _chlidlightSprite[i]._damageSprite[3 - quarter];
				}
				break;
			}
		}
		// Hp at or below 0 matches no quarter, so the final sprite is set here, and only when
		// _directDeath is true.
		if (Hp <= 0f)
		{
			if (!_directDeath)
			{
				return;
			}
			GetComponent<SpriteRenderer>().sprite = _damageSprite[3];
			for (int j = 0; j < _chlidlightSprite.Count; j++)
			{
				base.transform.GetChild(j).GetComponent<SpriteRenderer>().sprite = _chlidlightSprite[j]._damageSprite[3];
			}
		}
	}

	public override float CheckHp()
	{
		int treeId = 0;
		if (base.gameObject.layer == LayerMask.NameToLayer(Layers._left))
		{
			treeId = PlayerData.Instance.GetLeftTreeID();
		}
		else
		{
			treeId = PlayerData.Instance.GetRightTreeID();
		}
		// Tree 1 has three layers, with Third left unscaled, while trees 2 and 3 scale all four.
		// Any other tree or layer logs and returns 0.
		if (treeId == 1)
		{
			if (_layer == BodyLayers.First)
			{
				return base.CheckHp() * GameDefines._knotHPCOE_1;
			}
			if (_layer == BodyLayers.Second)
			{
				return base.CheckHp() * GameDefines._knotHPCOE_2;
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
				return base.CheckHp() * GameDefines._knotHPCOE_1;
			}
			if (_layer == BodyLayers.Second)
			{
				return base.CheckHp() * GameDefines._knotHPCOE_2;
			}
			if (_layer == BodyLayers.Third)
			{
				return base.CheckHp() * GameDefines._knotHPCOE_3;
			}
			if (_layer == BodyLayers.Forth)
			{
				return base.CheckHp() * GameDefines._knotHPCOE_4;
			}
			LogManager.LogError("!");
			return 0f;
		}
		if (treeId == 3)
		{
			if (_layer == BodyLayers.First)
			{
				return base.CheckHp() * GameDefines._knotHPCOE_1;
			}
			if (_layer == BodyLayers.Second)
			{
				return base.CheckHp() * GameDefines._knotHPCOE_2;
			}
			if (_layer == BodyLayers.Third)
			{
				return base.CheckHp() * GameDefines._knotHPCOE_3;
			}
			if (_layer == BodyLayers.Forth)
			{
				return base.CheckHp() * GameDefines._knotHPCOE_4;
			}
			LogManager.LogError("!");
			return 0f;
		}
		LogManager.LogError("!");
		return 0f;
	}

	public override void OnDeath(DamageType damageType)
	{
		base.OnDeath(damageType);
		Transform woodL = base.transform.parent.Find("woodL");
		Transform woodR = base.transform.parent.Find("woodR");
		// Each sibling found under the parent has _directDeath cleared and takes a hit of 100
		// times its current Hp with showDamage false; a missing sibling is skipped.
		if ((bool)woodL)
		{
			woodL.GetComponent<ATKAndDamage>()._directDeath = false;
			woodL.GetComponent<ATKAndDamage>().TakeDamage(woodL.GetComponent<ATKAndDamage>().Hp * 100f, damageType, false);
		}
		if ((bool)woodR)
		{
			woodR.GetComponent<ATKAndDamage>()._directDeath = false;
			woodR.GetComponent<ATKAndDamage>().TakeDamage(woodR.GetComponent<ATKAndDamage>().Hp * 100f, damageType, false);
		}
	}

	public override void PlayDamageAudio(DamageType type)
	{
		base.PlayDamageAudio(type);
		bool isSoft = true;
		// The same type ID list that the board uses selects the hard rope sound here.
		if (GetObjTypeID() == 10005 || GetObjTypeID() == 10004 || GetObjTypeID() == 10000 || GetObjTypeID() == 10006 || GetObjTypeID() == 10007 || GetObjTypeID() == 10011 || GetObjTypeID() == 10012 || GetObjTypeID() == 10024 || GetObjTypeID() == 10025 || GetObjTypeID() == 10034 || GetObjTypeID() == 10035)
		{
			isSoft = false;
		}
		int id = -1;
		id = ((!isSoft) ? TableWeapons.Instance.GetData((int)type).hit_rope_hard_audio_id : TableWeapons.Instance.GetData((int)type).hit_rope_soft_audio_id);
		SystemBasis<AudioManager>.Instance.play((AudioFile)id);
	}

	public override int GetObjRealID()
	{
		// Caches the parent's ObjIndex typeID on the first call; a cached 0 is looked up again.
		if ((int)realID == 0)
		{
			realID = base.transform.parent.GetComponent<ObjIndex>().typeID;
		}
		return realID;
	}
}
