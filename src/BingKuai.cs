/*
 * Freezes the animal it strikes. On first contact with an animal, a balloon or a stage stone it
 * deals base damage and hides itself. If the target does not already carry the BuffType.冰块 buff,
 * it attaches a zero-damage continuing effect of that type, lasting GetEffCount counts, and sets
 * the animal's face to frozen.
 */
using UnityEngine;

public class BingKuai : Weapon
{
	public override void OnTriggerEnter2D (Collider2D collision)
	{
		base.OnTriggerEnter2D (collision);
		// After the first contact, an attack-once weapon ignores every later overlap.
		if (!_firstIn && _attackOnce) {
			return;
		}
		if (collision.transform.parent != null) {

			if (collision.transform.parent.GetComponent<AnimalATKAndDamage> () || collision.transform.parent.GetComponent<BalloonATKAndDamage> ()) {
				// Damage happens only while _damageList is empty, so at most one target is struck
				// per throw; other colliders still return here.
				if (_damageList.Count == 0) {					
					GameObject go = collision.transform.parent.gameObject;
					this.TakeDamage (go);
				}
				return;
			}
		}
		if (collision.GetComponent<StageStoneATKAndDamage> ()) {
			if (_damageList.Count == 0) {
				GameObject go = collision.gameObject;
				this.TakeDamage (go);
			}
			return;
		}
	}

	public override void takeDamage (float _thisAttackATN, GameObject enemy)
	{
		// True when the enemy lacks the buff; only then is AddBuff called, so an already frozen
		// target is not refrozen.
		bool isBing = !GameManager.Instance.IsObjGetBuff(enemy,BuffType.冰块);

		base.takeDamage (_thisAttackATN, enemy);
		foreach (var transform in gameObject.GetComponentsInChildren<Transform> ()) {
			transform.gameObject.layer = LayerMask.NameToLayer (Layers._cannotSee);
		}
		if (isBing)
		{
			AddBuff(enemy,GetEffCount());
		}

	}

    void AddBuff(GameObject enemy,int counts)
    {
		// The sound plays before the type check, so non-animal targets still hear it but get no
		// buff.
		SystemBasis<AudioManager>.Instance.play(AudioFile.Mushroom_BeAttacked, Vector3.zero);
        AnimalATKAndDamage ana = enemy.GetComponent<AnimalATKAndDamage>();
        if (ana == null)
        {
            return;
        }
        //add buff
		int touFromPid = 0;
		// The source position is taken only when the attacker's object type is 10007; otherwise it
		// stays 0.
		if (_attacker != null && _attacker.GetComponent<ATKAndDamage>().GetObjTypeID() == 10007)
		{
			touFromPid = _attacker.GetComponent<ObjIndex>().posID;
		}
		var datas = ana.GetContinueDamageInfoList();
        // An existing entry of this buff type is refreshed in place, with its count reset and its
        // source replaced. The method then returns without calling SetFrozen again.
        foreach (var da in datas)
        {
			if (da._buffType == (int)BuffType.冰块)
            {
                da._damageCounts = counts;
				da._tFromAniPosID = touFromPid;
                return;
            }
        }

		ana.AddContinueDamage(new ContinueDamageInfo() { _buffType = (int)BuffType.冰块, _damageCounts = counts, _damage = (double)0, _tFromAniPosID = touFromPid});
		if (ana._face != null)
		{
			ana._face.SetFrozen(true);
		}
    }
   
    /// <summary>
    /// Number of counts the freeze lasts: 4 here, and subclasses can override it.
    /// </summary>
    protected virtual int GetEffCount()
    {
		return 4;
    }
}
