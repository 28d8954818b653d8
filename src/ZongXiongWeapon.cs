/*
 * Weapon that reacts to its first non-rebound contact with an object that has ATKAndDamage on
 * itself or on its parent. It disables its own collider, holds a set velocity in FixedUpdate for
 * delayTakeDamageTime seconds, and runs DelayTakeDamage. That coroutine makes five area sweeps,
 * 0.2 seconds apart, over its circle collider's scaled radius, damaging each ATKAndDamage found.
 * Between sweeps it changes the icon sprite and sets the held velocity to 60% of the current one.
 * takeDamage records every target in _damageDic, and ResetStateWhenRebound clears it along with
 * gotoCloseTimer.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ZongXiongWeapon : Weapon
{
    public Sprite fly_sprite1;
    public Sprite fly_sprite2;
    public Sprite fly_sprite3;
    [HideInInspector]
    public Collider2D _collider;

    Vector3 touchObjVelocity;//接触到障碍的速度
    Vector3 targetV;//纵熊靠近干扰对象目标速度

    /// <summary>
    /// Keys are the targets damaged since the last clear. The value is always 1, and only the keys
    /// are read.
    /// </summary>
    Dictionary<GameObject, int> _damageDic = new Dictionary<GameObject, int>();
    [HideInInspector]
    public float gotoCloseTimer = -1;
    float delayTakeDamageTime = 1;
    public ZongXiongWeapon()
    {

    }

    public override void Awake()
    {
        base.Awake();
        _collider = this.GetComponent<Collider2D>();
    }


    public override void OnTriggerEnter2D(Collider2D collision)
    {
        base.OnTriggerEnter2D(collision);
        
        if (collision.gameObject.GetComponent<ATKAndDamage>() &&
                        !_damageDic.ContainsKey(collision.gameObject) 
                        )
        {
            GameObject enemy = collision.gameObject;
            // Only the first contact that is not a rebound starts the phase; later contacts still
            // reach TakeDamage below for targets not yet recorded.
            if (gotoCloseTimer == -1 && !IsRebound(enemy.transform))
            {
                gotoCloseTimer = 0;
                touchObjVelocity = _Rigidbody2D.velocity;
                // With the collider off, no further trigger entries arrive while the sweeps do the
                // damage. FixedUpdate turns it back on once the timer passes delayTakeDamageTime.
                _collider.enabled = false;
                Collider2D[] colliders = Physics2D.OverlapCircleAll(this.transform.position, this.GetComponent<CircleCollider2D>().radius * this.transform.localScale.x);
                this.StartCoroutine(DelayTakeDamage(colliders));
            }
            TakeDamage(enemy);

        }
        else if (collision.transform.parent != null && collision.transform.parent.GetComponent<ATKAndDamage>() &&
        !_damageDic.ContainsKey(collision.transform.parent.gameObject) 
        
        )
        {
            GameObject enemy = collision.transform.parent.gameObject;
            if (gotoCloseTimer == -1 && !IsRebound(enemy.transform))
            {
                gotoCloseTimer = 0;
                touchObjVelocity = _Rigidbody2D.velocity;
                targetV = touchObjVelocity;
                _collider.enabled = false;
                Collider2D[] colliders = Physics2D.OverlapCircleAll(this.transform.position, this.GetComponent<CircleCollider2D>().radius * this.transform.localScale.x);
                this.StartCoroutine(DelayTakeDamage(colliders));
            }
            TakeDamage(enemy);
        }
    }

    public override void FixedUpdate()
    {
        base.FixedUpdate();
        // With delayTakeDamageTime 1 and a 0.02 fixed step, this branch runs for about 50 steps,
        // each overwriting the body's velocity with targetV.
        if (gotoCloseTimer >= 0 && gotoCloseTimer < delayTakeDamageTime)
        {
            gotoCloseTimer += Time.fixedDeltaTime;
            _Rigidbody2D.velocity = targetV;
        }
        else if (!_collider.enabled)
        {

            _collider.enabled = true;
        }
    }

    IEnumerator DelayTakeDamage(Collider2D[] colliders)
    {
        // Clearing before each sweep means the ContainsKey checks skip only entries recorded since
        // this sweep began, so targets hit in earlier sweeps can be hit again.
        _damageDic.Clear();
        colliders = Physics2D.OverlapCircleAll(this.transform.position, this.GetComponent<CircleCollider2D>().radius * this.transform.localScale.x);

        foreach (Collider2D coli in colliders)
        {
            if (coli.gameObject.GetComponent<ATKAndDamage>() &&
                !_damageDic.ContainsKey(coli.gameObject)
                )
            {
                GameObject enemy = coli.gameObject;

                TakeDamage(enemy);

            }
            else if (coli.transform.parent != null && coli.transform.parent.GetComponent<ATKAndDamage>() &&
            !_damageDic.ContainsKey(coli.transform.parent.gameObject)
            )
            {
                GameObject enemy = coli.transform.parent.gameObject;

                TakeDamage(enemy);
            }
        }
        this.transform.Find("icon").GetComponent<SpriteRenderer>().sprite = fly_sprite1;//图片1

        // FixedUpdate keeps applying targetV, so the speed falls step by step. For example, 10
        // units per second becomes 6, then roughly 3.6, 2.16 and 1.3 at the later sweeps.
        targetV = (Vector3)(_Rigidbody2D.velocity * 0.6f);

        yield return new WaitForSeconds(0.2f);
        _damageDic.Clear();
        colliders = Physics2D.OverlapCircleAll(this.transform.position, this.GetComponent<CircleCollider2D>().radius * this.transform.localScale.x);

        foreach (Collider2D coli in colliders)
        {
            if (coli.gameObject.GetComponent<ATKAndDamage>() &&
                !_damageDic.ContainsKey(coli.gameObject))
            {
                GameObject enemy = coli.gameObject;

                TakeDamage(enemy);
            }
            else if (coli.transform.parent != null && coli.transform.parent.GetComponent<ATKAndDamage>() &&
            !_damageDic.ContainsKey(coli.transform.parent.gameObject)
            )
            {
                GameObject enemy = coli.transform.parent.gameObject;

                TakeDamage(enemy);
            }
        }
        this.transform.Find("icon").GetComponent<SpriteRenderer>().sprite = fly_sprite2;//图片2
        targetV = (Vector3)(_Rigidbody2D.velocity * 0.6f);
        yield return new WaitForSeconds(0.2f);
        _damageDic.Clear();
        colliders = Physics2D.OverlapCircleAll(this.transform.position, this.GetComponent<CircleCollider2D>().radius * this.transform.localScale.x);

        foreach (Collider2D coli in colliders)
        {
            if (coli.gameObject.GetComponent<ATKAndDamage>() && !_damageDic.ContainsKey(coli.gameObject))
            {
                GameObject enemy = coli.gameObject;
                TakeDamage(enemy);

            }
            else if (coli.transform.parent != null && coli.transform.parent.GetComponent<ATKAndDamage>() &&
            !_damageDic.ContainsKey(coli.transform.parent.gameObject)
            )
            {
                GameObject enemy = coli.transform.parent.gameObject;
                TakeDamage(enemy);
            }
        }
        targetV = (Vector3)(_Rigidbody2D.velocity * 0.6f);

        yield return new WaitForSeconds(0.2f);
        _damageDic.Clear();
        colliders = Physics2D.OverlapCircleAll(this.transform.position, this.GetComponent<CircleCollider2D>().radius * this.transform.localScale.x);

        foreach (Collider2D coli in colliders)
        {
            if (coli.gameObject.GetComponent<ATKAndDamage>() &&
                !_damageDic.ContainsKey(coli.gameObject))
            {
                GameObject enemy = coli.gameObject;
                TakeDamage(enemy);
            }
            else if (coli.transform.parent != null && coli.transform.parent.GetComponent<ATKAndDamage>() &&
            !_damageDic.ContainsKey(coli.transform.parent.gameObject)
            )
            {
                GameObject enemy = coli.transform.parent.gameObject;
                TakeDamage(enemy);
            }
        }
        this.transform.Find("icon").GetComponent<SpriteRenderer>().sprite = fly_sprite3;//图片3
        targetV = (Vector3)(_Rigidbody2D.velocity * 0.6f);
        yield return new WaitForSeconds(0.2f);
        _damageDic.Clear();
        colliders = Physics2D.OverlapCircleAll(this.transform.position, this.GetComponent<CircleCollider2D>().radius * this.transform.localScale.x);

        foreach (Collider2D coli in colliders)
        {
            if (coli.gameObject.GetComponent<ATKAndDamage>() &&
                !_damageDic.ContainsKey(coli.gameObject))
            {
                GameObject enemy = coli.gameObject;
                TakeDamage(enemy);
            }
            else if (coli.transform.parent != null && coli.transform.parent.GetComponent<ATKAndDamage>() &&
            !_damageDic.ContainsKey(coli.transform.parent.gameObject)
            )
            {
                GameObject enemy = coli.transform.parent.gameObject;
                TakeDamage(enemy);
            }
        }
        // This runs only after the fifth sweep, about 0.8 seconds after the contact that started
        // the phase.
        foreach (Transform trans in this.gameObject.GetComponentsInChildren<Transform>())
        {
            trans.gameObject.layer = LayerMask.NameToLayer(Layers._cannotSee);
        }
    }

    public override void takeDamage(float _thisAttackATN, GameObject enemy)
    {
        base.takeDamage(_thisAttackATN, enemy);
        // The ContainsKey guard avoids the exception that Dictionary.Add throws on a duplicate
        // key.
        if (!_damageDic.ContainsKey(enemy))
        {
            _damageDic.Add(enemy, 1);
        }
    }
    public override void ResetStateWhenRebound()
    {
        base.ResetStateWhenRebound();
        // Clearing the record and setting the timer back to -1 lets the slowed phase start again
        // on the next contact after a rebound.
        _damageDic.Clear();
        gotoCloseTimer = -1;
    }

}
