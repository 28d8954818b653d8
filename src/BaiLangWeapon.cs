/*
 * A weapon that damages the parent object of any collider it touches if that parent has an
 * AnimalATKAndDamage component and is not already in the damage list. When a hit kills the target,
 * it heals its attacker.
 */
using UnityEngine;

public class BaiLangWeapon : Weapon {
	public override void Update () {
        base.Update();
    }


    /// <summary>
    /// 碰撞检测
    /// </summary>
    /// <param name="collision"></param>
	public override void OnTriggerEnter2D(Collider2D collision) {
        base.OnTriggerEnter2D(collision);

        // After the first contact, a weapon flagged to attack once ignores any further contacts.
        if (!_firstIn && _attackOnce)
        { return; }
        if (collision.transform.parent != null && collision.transform.parent.GetComponent<AnimalATKAndDamage>() && !_damageList.Contains(collision.transform.parent.gameObject))
        {
            GameObject enemy = collision.transform.parent.gameObject;
            TakeDamage(enemy);
        }
    }

    /// <summary>
    /// 击杀敌人时回复一半初始生命
    /// </summary>
    /// <param name="_thisAttackATN"></param>
    /// <param name="enemy"></param>
    public override void takeDamage(float _thisAttackATN, GameObject enemy)
    {
        // The heal is added only if, after the base damage, the target's Hp is zero or below and
        // the attacker is still alive. For example, an InitialHp of 200 adds 100 to
        // currentTurnRecover.
        base.takeDamage(_thisAttackATN, enemy);
        //吸血判断
        if ((enemy.GetComponent<ATKAndDamage>().Hp <= 0) && (_attacker.GetComponent<ATKAndDamage>().Hp > 0))
            _attacker.GetComponent<ATKAndDamage>().currentTurnRecover += (_attacker.GetComponent<ATKAndDamage>().InitialHp * 0.5f);
    }
}
