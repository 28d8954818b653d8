/*
 * Implements a chaining shot: after damaging its first animal or stage stone, it picks one more
 * living target of the same kind and deals it a scaled share of the attack, drawing a beam between
 * the two. Both the second target and the damage factor come from GameManager's _laoShuStr table
 * indexed by Turns % 10, so the choice repeats for a given turn. takeDamage sets first_target,
 * which OnHit later uses for its hit effects. Balloon hits take damage but never chain.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class LaoShuWeapon : Weapon
{
    Transform first_target;
    /// <summary>
    /// These bounds become whole percents, and their difference is used as a modulus, so the two
    /// must differ by at least 0.01.
    /// </summary>
    public float maxDamageCoe = 1.0f;
    public float minDamageCoe = 0.5f;
	// Update is called once per frame
	public override void Update () {
        base.Update();
    }

    public override void OnTriggerEnter2D(Collider2D collision)
    {
        base.OnTriggerEnter2D(collision);

        if (collision.transform.parent != null
            && (collision.transform.parent.GetComponent<AnimalATKAndDamage>() || collision.transform.parent.GetComponent<BalloonATKAndDamage>()))
        {
            //使增加伤害不重复叠加
            if (_damageList.Count == 0)
            {
                GameObject enemy = collision.transform.parent.gameObject;
                TakeDamage(enemy);
            }
        }
		else if (collision.GetComponent<StageStoneATKAndDamage>() && _damageList.Count == 0)
		{
			GameObject enemy = collision.gameObject;
			TakeDamage(enemy);
		}
	}

    public override void takeDamage(float _thisAttackATN, GameObject enemy)
    {
        base.takeDamage(_thisAttackATN, enemy);

        first_target = enemy.transform;

        // 打在气球上不击中其他动物
        if (enemy.GetComponent<BalloonATKAndDamage>()) return;

        //这里处理停留动物不要跟着动物移动----------
        Transform[] trails = gameObject.GetComponentsInChildren<Transform>();
        for (int i = 0; i < trails.Length; ++i)
        {
            trails[i].gameObject.layer = LayerMask.NameToLayer(Layers._cannotSee);
        }

        var other_target = GetAnotherTarget(enemy);
        if (other_target != null)
        {
            OnHitOtherAnimal(enemy.transform, other_target.transform);

            //每次的伤害是基础伤害，生命剩余可能大于造成的伤害，所以这里重新计算伤害
            float lastDamage = _thisAttackATN * ((GameManager.Instance._laoShuStr[GameManager.Instance.Turns % 10] % ((int)(maxDamageCoe * 100) - (int)(minDamageCoe * 100)) + (int)(minDamageCoe * 100)) / 100f);
            // Damage is applied directly on the second target's ATKAndDamage and bypasses this
            // weapon's takeDamage.
            other_target.GetComponent<ATKAndDamage>().TakeDamage(lastDamage, _damageType, true);
        }
    }

    GameObject GetAnotherTarget(GameObject enemy)
    {
        GameObject other_target = null;

        List<GameObject> can_hit_list = new List<GameObject>();
        // For animals, candidates come from the right animal list unless GameManager._leftList
        // contains the enemy. Stage stones draw from every StageStoneATKAndDamage in the scene,
        // dead objects and the enemy itself are excluded, and any other enemy kind returns null.
        if (enemy.GetComponent<AnimalATKAndDamage>())
        {
            List<GameObject> animal_list = GameManager.Instance._rightAnimalList;
            if (GameManager.Instance._leftList.Contains(enemy))
            {
                animal_list = GameManager.Instance._leftAnimalList;
            }

            foreach (var animal in animal_list)
            {
                if (animal.GetComponent<ATKAndDamage>().Hp > 0 && animal.gameObject != enemy)
                {
                    can_hit_list.Add(animal);
                }
            }
        }
        else if (enemy.GetComponent<StageStoneATKAndDamage>())
        {
            StageStoneATKAndDamage[] animals = FindObjectsOfType<StageStoneATKAndDamage>();
            foreach (StageStoneATKAndDamage animal in animals)
            {
                if (animal.Hp > 0 && animal.gameObject != enemy)
                {
                    can_hit_list.Add(animal.gameObject);
                }
            }
        }

        if (can_hit_list.Count > 0)
        {
            int random_target = GameManager.Instance._laoShuStr[GameManager.Instance.Turns % 10];

            // For example, a table value of 137 with three candidates picks index 137 % 3 = 2.
            int random = random_target % can_hit_list.Count;
            other_target = can_hit_list[random];
        }

        return other_target;
    }

    void OnHitOtherAnimal(Transform firstTarget, Transform otherTarget)
    {
        if (firstTarget == null || otherTarget == null)
        {
            return;
        }

        // Weapon data is loaded lazily from the attacker's WeaponID the first time it is needed.
        if (data == null && otherTarget != null)
        {
            data = TableWeapons.Instance.GetData(_attacker.GetComponent<AnimalATKAndDamage>().WeaponID);
        }

        if (data == null)
        {
            return;

        }

        Transform firstTarget_bodyTrans = firstTarget.GetComponent<ATKAndDamage>().GetBodyTrans();
        Transform otherTarget_bodyTrans = otherTarget.GetComponent<ATKAndDamage>().GetBodyTrans();
        if (firstTarget_bodyTrans == null || otherTarget_bodyTrans == null) return;

        // Effect 129 sits midway between the two bodies and is turned by the look-at angle from
        // the second body to the first. Its offset/p_0 child is then stretched along x to the
        // distance between the two targets' root positions.
        Vector3 glowPos = (firstTarget_bodyTrans.position + otherTarget_bodyTrans.position) / 2;
        Vector3 target_direction = firstTarget.position - otherTarget.position;

        float angle = Util.GetLookAtEuler(otherTarget.GetComponent<ATKAndDamage>().GetBodyTrans(), firstTarget.GetComponent<ATKAndDamage>().GetBodyTrans().position).x;
        Vector3 effectAngle = Vector3.forward * angle;
        GameObject effTemp = SystemBasis<ParticleManager>.Instance.CreateParticleEffect(glowPos, effectAngle, 129);
        float scale = target_direction.magnitude;
        Transform beam_effect = effTemp.transform.Find("offset/p_0");
        beam_effect.transform.localScale = new Vector3(scale, 1, 1);


        int[] effects = data.hit_effects;
        // Hit effects with an ID of zero or less are skipped.
        foreach (var effect in effects)
        {
            if (effect > 0)
            {
                SystemBasis<ParticleManager>.Instance.CreateParticleEffect(otherTarget.GetComponent<ATKAndDamage>().GetBodyTrans(), effect, true);
            }
        }

        // Targets without AnimalATKAndDamage end here, after the hit effects and before any face
        // change.
        if (!otherTarget.GetComponent<AnimalATKAndDamage>()) return;
        AnimalFaces AF = otherTarget.GetComponent<AnimalATKAndDamage>()._face;

        if (AF != null)
        {
            AF.SetUnderLightning();
        }
    }

    // 对目标动物触发的相关效果
    public override void OnHit()
    {
        if (data == null && _attacker != null)
        {
            data = TableWeapons.Instance.GetData(_attacker.GetComponent<AnimalATKAndDamage>().WeaponID);
        }

        if (data == null) return;

        // With stop_trail_when_hit set, every fly effect recorded on the current BattleScene is
        // unsynced and deleted. Outside a BattleScene, OnHit returns before any hit effect.
        if (data.stop_trail_when_hit)
        {
            BattleScene scene = SystemBasis<SceneLoadManager>.Instance.CurrentScene as BattleScene;
            if (scene == null) return;

            for (int i = 0; i < scene.Fly_effects_id.Count; ++i)
            {
                SystemBasis<ParticleManager>.Instance.UnSyncAndDeleteParticle(scene.Fly_effects_id[i]);
            }
        }

        int[] effects = data.hit_effects;
        foreach (var effect in effects)
        {
            if (effect > 0)
            {
                // first_target must already be set by takeDamage, because these effects and the
                // face change use it.
                SystemBasis<ParticleManager>.Instance.CreateParticleEffect(first_target.GetComponent<ATKAndDamage>().GetBodyTrans(), effect, true);
            }
        }

        if (!first_target.GetComponent<AnimalATKAndDamage>()) return;
        AnimalFaces AF = first_target.GetComponent<AnimalATKAndDamage>()._face;

        if (AF != null)
        {
            AF.SetUnderLightning();
        }
    }
}
