/*
 * Handles a projectile that damages whatever it touches that carries an ATKAndDamage component,
 * either on the collider itself or on its parent, skipping objects already in _damageList. Before
 * handing damage to the base Weapon, it halves the attack when the target has a board, knot or
 * string damage component and reports object type ID 10012.
 */
using System;
using UnityEngine;

public class HuoDan : Weapon
{
	// Update is called once per frame
	public override void Update () {
		base.Update();
    }
    public override void OnTriggerEnter2D(Collider2D collision)
    {
        base.OnTriggerEnter2D(collision);

        // The collider's own object is tried first, and the parent is checked only when that
        // fails, so one contact damages at most one object.
        if (collision.gameObject.GetComponent<ATKAndDamage>() && !_damageList.Contains(collision.gameObject))
        {
            GameObject enemy = collision.gameObject;
            TakeDamage(enemy);
        }
        else if (collision.transform.parent != null)
        {
            if (collision.transform.parent.GetComponent<ATKAndDamage>() && !_damageList.Contains(collision.transform.parent.gameObject))
            {
                GameObject enemy = collision.transform.parent.gameObject;
                TakeDamage(enemy);
            }
        }

    }

    public override void takeDamage(float _thisAttackATN, GameObject enemy)
    {
        int enemyID = enemy.GetComponent<ATKAndDamage>().GetObjTypeID();
        if (enemy.GetComponent<BoardATKAndDamage>() && enemyID == 10012)
        {
            // Every branch also needs ID 10012: an attack of 40 becomes 20, and any other target
            // keeps the full value.
            _thisAttackATN = _thisAttackATN * 0.5f;
        }
        else if (enemy.GetComponent<knotATKAndDamage>() && enemyID == 10012)
        {
            _thisAttackATN = _thisAttackATN * 0.5f;
        }
        else if (enemy.GetComponent<StringATKAndDamage>() && enemyID == 10012)
        {
            _thisAttackATN = _thisAttackATN * 0.5f;
        }

        base.takeDamage(_thisAttackATN, enemy);
    }
}
