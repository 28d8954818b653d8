/*
 * Explosive flying weapon: while flying it keeps pointing along its velocity. When its trigger
 * meets an object carrying ATKAndDamage, on the collider or its parent and not already in
 * _damageList, it checks IsRebound on that target. If the target does not rebound it, it damages
 * every damageable object within damageRange, plays the 武器消失 particle and the 武器爆炸 sound, and
 * moves itself and all children to the _cannotSee layer. Each damage goes through takeDamage,
 * which may halve the attack for some target types and then attaches a burn with a huge tick
 * count.
 */
using UnityEngine;


public class LongBaoBaoWeapon : Weapon
{
    /// <summary>
    /// Holds the in-flight particle systems; OnFlyParticle switches it on and restarts each child
    /// particle system every time it runs.
    /// </summary>
    public Transform effect_fly;
    /// <summary>
    /// Radius, in world units, of the circle searched for targets when the weapon bursts.
    /// </summary>
    public float damageRange = 1.0f;
    public override void OnFlyParticle()
    {
        base.OnFlyParticle();
        // Activating first matters: GetComponentsInChildren without includeInactive skips inactive
        // objects, so an inactive effect_fly would yield no particle systems to play.
        effect_fly.gameObject.SetActive(true);
        ParticleSystem[] parents = effect_fly.GetComponentsInChildren<ParticleSystem>();
        for (int i = 0; i < parents.Length; i++)
        {
            parents[i].Play();
        }
    }
    public override void Update()
    {
        base.Update();
        if (this.weaponState == WeaponState.Flying && _Rigidbody2D != null)
        {
            Vector2 _dir = _Rigidbody2D.velocity.normalized;
            // Aligning the local right axis with the normalized velocity makes the sprite face its
            // direction of travel, e.g. velocity (3, 3) gives a 45 degree heading.
            this.transform.right = _dir;
        }
    }

    public override void OnTriggerEnter2D(Collider2D collision)
    {
        base.OnTriggerEnter2D(collision);
        if (collision.gameObject.GetComponent<ATKAndDamage>() && !_damageList.Contains(collision.gameObject))
        {
            GameObject CurTarget = collision.gameObject;
            if (IsRebound(CurTarget.transform))
            {
            }
            else
            {
                // Area burst: every collider overlapping a circle of damageRange around the weapon
                // is examined, not only the one that triggered.
                Collider2D[] cols = Physics2D.OverlapCircleAll(this.transform.position, damageRange);
                foreach (var collider2d in cols)
                {
                    // The parent is checked first, so a child collider of a damageable object
                    // damages the parent; the collider itself is used only when the parent does
                    // not qualify.
                    if (collider2d.transform.parent != null && collider2d.transform.parent.GetComponent<ATKAndDamage>() && !_damageList.Contains(collider2d.transform.parent.gameObject))
                    {
                        TakeDamage(collider2d.transform.parent.gameObject);
                    }
                    else if (collider2d.GetComponent<ATKAndDamage>() && !_damageList.Contains(collider2d.transform.gameObject))
                    {
                        TakeDamage(collider2d.gameObject);
                    }
                }
                SystemBasis<ParticleManager>.Instance.CreateParticleEffect(this.transform, (int)ParticleManager.ParticleName.武器消失);
                SystemBasis<AudioManager>.Instance.play((int)AudioFile.武器爆炸);
                Transform[] all = this.gameObject.GetComponentsInChildren<Transform>();
                foreach (var trans in all)
                {
                    // The returned array includes the weapon's own transform, so the root and
                    // every child move to the _cannotSee layer after the burst.
                    trans.gameObject.layer = LayerMask.NameToLayer(Layers._cannotSee);
                }
            }
        }
        else if (collision.transform.parent != null && collision.transform.parent.GetComponent<ATKAndDamage>() && !_damageList.Contains(collision.transform.parent.gameObject))
        {
            // Same burst as the branch above, taken when the hit collider is a child whose parent
            // carries ATKAndDamage.
            GameObject CurTarget = collision.transform.parent.gameObject;
            if (IsRebound(CurTarget.transform))
            {
            }
            else
            {
                Collider2D[] cols = Physics2D.OverlapCircleAll(this.transform.position, damageRange);
                foreach (var collider2d in cols)
                {
                    if (collider2d.transform.parent != null && collider2d.transform.parent.GetComponent<ATKAndDamage>() && !_damageList.Contains(collider2d.transform.parent.gameObject))
                    {
                        TakeDamage(collider2d.transform.parent.gameObject);
                    }
                    else if (collider2d.GetComponent<ATKAndDamage>() && !_damageList.Contains(collider2d.transform.gameObject))
                    {
                        TakeDamage(collider2d.gameObject);
                    }
                }
                SystemBasis<ParticleManager>.Instance.CreateParticleEffect(this.transform, (int)ParticleManager.ParticleName.武器消失);
                SystemBasis<AudioManager>.Instance.play((int)AudioFile.武器爆炸);
                Transform[] all = this.gameObject.GetComponentsInChildren<Transform>();
                foreach (var trans in all)
                {
                    trans.gameObject.layer = LayerMask.NameToLayer(Layers._cannotSee);
                }
            }
        }
    }
    public override void takeDamage(float _thisAttackATN, GameObject enemy)
    {
        ATKAndDamage b = enemy.GetComponent<ATKAndDamage>();
        int typeID = b.GetObjTypeID();
        // The three checks differ only in component type; each halves the attack when the target
        // also reports the 茅草 type ID, e.g. 10 becomes 5.
        if (enemy.GetComponent<BoardATKAndDamage>() && typeID == (int)ObjTypeId.茅草)
        {
            _thisAttackATN *= 0.5f;
        }
        else if (enemy.GetComponent<knotATKAndDamage>() && typeID == (int)ObjTypeId.茅草)
        {
            _thisAttackATN *= 0.5f;
        }
        else if (enemy.GetComponent<StringATKAndDamage>() && typeID == (int)ObjTypeId.茅草)
        {
            _thisAttackATN *= 0.5f;
        }
        // Base damage is applied with the possibly halved value, and the burn below uses that same
        // value.
        base.takeDamage(_thisAttackATN, enemy);
        // The burn is added only when the target lacks the 龙宝宝武器 buff, so repeated hits do not
        // stack fires.
        if (!GameManager.Instance.IsObjGetBuff(enemy, BuffType.龙宝宝武器))
        {
            int FireID = SystemBasis<ParticleManager>.Instance.CreateParticleEffect(b.GetBodyTrans(),
                (int)ParticleManager.ParticleName.龙宝宝燃烧, true, true, false);
            // Keeps the burn particle ID on the target's own component, tying the effect to the
            // target rather than to this weapon.
            b.longBaoBaoFireID = FireID;
            // Each tick deals half the attack used above, e.g. a 茅草 target hit for 10 is halved to
            // 5 and burns for 2.5; a count of int.MaxValue means it does not run out by count.
            enemy.GetComponent<ATKAndDamage>().AddContinueDamage(new ContinueDamageInfo()
            {
                _buffType = (int)BuffType.龙宝宝武器,
                _damage = _thisAttackATN / 2.0f,
                _damageCounts = int.MaxValue,
                _firstIn = true,
            }, false);
        }
    }
}
