/*
 * Drives one falling fire projectile: while canMove is set, it is pushed each frame along a fixed
 * diagonal whose horizontal sign depends on whether Turns is odd. Its fireEff child is turned to
 * face the velocity every frame. It damages ATKAndDamage holders like the other fire shots,
 * halving the attack against ID 10012 board, knot and string targets. After a rebound it stops
 * steering itself, turns dynamic and takes the stone layer of the side chosen by turn parity.
 */
using System;
using UnityEngine;

public class LiuXingHuoYu : Weapon
{
    [HideInInspector]
    public bool canMove = true;

    float speed = 20;
    public float Speed
    {
        get
        {
            // The stored speed is scaled by the square root of world size times gravity over 30.
            // For example, speed 20 with WorldSizeCoe 1, gravityScale 1 and gravity 9.81 gives 20
            // × √0.327 ≈ 11.4.
            return speed * Mathf.Pow(GameDefines.WorldSizeCoe * _Rigidbody2D.gravityScale * Physics2D.gravity.magnitude / 30f, 0.5f);
        }
        set
        {
            speed = value;
        }
    }
    Transform eff;

    public override void OnTriggerEnter2D(Collider2D collision)
    {
        base.OnTriggerEnter2D(collision);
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

    public void Update()
    {
        base.Update();

        if (canMove)
        {
            // (0.2, -0.5) normalizes to about (0.37, -0.93), and odd turns mirror x to -0.37.
            Vector2 dir = Vector2.down * 0.5f + Vector2.right * 0.2f;
            if (GameManager.Instance.Turns % 2 != 0)
            {
                dir = Vector2.down * 0.5f - Vector2.right * 0.2f;
            }
            _Rigidbody2D.velocity = dir.normalized * Speed;
        }

        if (eff == null)
        {
            // The effect child is looked up once and cached, and this step assumes a child named
            // fireEff exists.
            eff = transform.Find("fireEff");
        }
        Vector2 dir1 = _Rigidbody2D.velocity.normalized;
        eff.transform.right = dir1;
    }

    public override void takeDamage(float _thisAttackATN, GameObject enemy)
    {
        int enemyID = enemy.GetComponent<ATKAndDamage>().GetObjTypeID();
        if (enemy.GetComponent<BoardATKAndDamage>() && enemyID == 10012)
        {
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

    public override void ResetStateWhenRebound()
    {
        base.ResetStateWhenRebound();
        // Clearing canMove stops Update from overwriting the rebound velocity each frame.
        canMove = false;
        _Rigidbody2D.isKinematic = false;
        if (GameManager.Instance.Turns%2 != 0)
        {
            gameObject.layer = LayerMask.NameToLayer(Layers._leftStone);
        }
        else
        {
            gameObject.layer = LayerMask.NameToLayer(Layers._rightStone);
        }
    }
}
