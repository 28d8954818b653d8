/*
 * Handles a shot that puts its target to sleep. OnTriggerEnter2D damages only the first animal or
 * balloon, found via the collider's parent, or stage stone it meets, and returns early when
 * _firstIn is false while _attackOnce is set. takeDamage applies the base damage first. For
 * animals not already asleep, it then adds a sleep continuing-damage entry, sets the face asleep
 * and spawns the sleep effect once, and it finally hides all of the shot's transforms.
 */
using System;
using UnityEngine;

public class KaoLaWeapon : Weapon
{
	// Update is called once per frame
	public override void Update () {
        base.Update();
    }

    public override void OnTriggerEnter2D(Collider2D collision)
    {
        base.OnTriggerEnter2D(collision);
		if (!_firstIn && _attackOnce)
		{
			return;
        }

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
        // The sleep state is read before the base damage runs, so the decision reflects the target
        // as it was before this hit.
        bool alreadySleep = GameManager.Instance.IsObjGetBuff(enemy, BuffType.睡眠);

        base.takeDamage(_thisAttackATN, enemy);

        if (!alreadySleep)
        {
            AnimalATKAndDamage enemyATKDamage = enemy.GetComponent<AnimalATKAndDamage>();
            if (enemyATKDamage != null)
            {
                // The tick count is the living count of the enemy's own side plus one. With three
                // living animals on the left and the enemy in the left list, the entry runs four
                // ticks; otherwise the right count is used.
                int damageCounts = GameManager.Instance.RightAliveAnimalCount;
                if (GameManager.Instance._leftAnimalList.Contains(enemy))
                {
                    damageCounts = GameManager.Instance.LeftAliveAnimalCount;
                }
                damageCounts += 1;

                enemyATKDamage.AddContinueDamage(new ContinueDamageInfo() {
                    _damage = _thisAttackATN,
                    _damageCounts = damageCounts,
                    _buffType = (int)BuffType.睡眠,
                    _firstIn = false,
                });

                if (enemyATKDamage._face != null)
                {
                    enemyATKDamage._face.SetSleep(true);
                }

                // A SleepParticleID of 0 means no sleep effect exists yet, and storing the new ID
                // stops a later hit from spawning another.
                if (enemyATKDamage.Hp > 0 && enemyATKDamage.SleepParticleID == 0)
                {
                    int fxID = SystemBasis<ParticleManager>.Instance.CreateParticleEffect(enemy.GetComponent<ATKAndDamage>().GetBodyTrans(), 174, true, true);
                    enemyATKDamage.SleepParticleID = fxID;
                }
            }
        }

        //这里处理停留动物不要跟着动物移动----------
        Transform[] trails = gameObject.GetComponentsInChildren<Transform>();
        for (int i = 0; i < trails.Length; ++i)
        {
            trails[i].gameObject.layer = LayerMask.NameToLayer(Layers._cannotSee);
        }
    }
}
