/*
 * Thrown weapon that damages on both collision and trigger contact. It picks the hit object if it
 * carries ATKAndDamage, otherwise its parent, skips anything already in _damageList, and ignores
 * later contacts on an attack-once weapon. The first damage spawns a smoke effect, and CheckATN
 * scales the attack by how many targets were already damaged.
 */
using UnityEngine;

public class Stone : Weapon
{
    
    public override void OnCollisionEnter2D(Collision2D collision)
    {
        base.OnCollisionEnter2D(collision);
        if (!_firstIn && _attackOnce)
        {
            return;
        }
        if (collision.transform.parent != null && collision.transform.parent.GetComponent<AnimalATKAndDamage>())
        {
            // After touching an animal the two colliders stop colliding, so the stone passes
            // through it while damage is still applied below.
            Physics2D.IgnoreCollision(collision.collider, this.GetComponent<Collider2D>());
        }
        if (collision.gameObject.GetComponent<ATKAndDamage>() && !_damageList.Contains(collision.gameObject))
        {
            GameObject curTarget = collision.gameObject;
            TakeDamage(curTarget);      
        }
        else if (collision.transform.parent != null && collision.transform.parent.GetComponent<ATKAndDamage>() && !_damageList.Contains(collision.transform.parent.gameObject))
        {
            GameObject curTarget = collision.transform.parent.gameObject;
            TakeDamage(curTarget);
        }
    }

 
    public void OnTriggerEnter2D(Collider2D collision)
    {
        base.OnTriggerEnter2D(collision);
        if (!_firstIn && _attackOnce)
        {
            return;
        }
        if (collision.gameObject.GetComponent<ATKAndDamage>() && !_damageList.Contains(collision.gameObject))
        {
            GameObject curTarget = collision.gameObject;
            TakeDamage(curTarget);

        }
        else if (collision.transform.parent != null && collision.transform.parent.GetComponent<ATKAndDamage>() && !_damageList.Contains(collision.transform.parent.gameObject))
        {
            GameObject curTarget = collision.transform.parent.gameObject;
            TakeDamage(curTarget);
        }
    

    }

 
    public override void OnFirstTakeDamage()
    {
        base.OnFirstTakeDamage();
        GameObject smoke = GameObject.Instantiate(Resources.Load("Effect/smook"), transform.position, Quaternion.identity) as GameObject;
        // The smoke instance removes itself after 2 seconds.
        GameObject.Destroy(smoke, 2.0f);
    }

    public override float CheckATN()
    {
        // Falloff by earlier hits: with ATNCOE 10 the first target gets 10, the second 6, and the
        // third and later 3.6.
        float atn = 0;
        int damage_enemy_count = this._damageList.Count;
        if (damage_enemy_count == 0)
        {
            atn = ATNCOE;
        }
        else if (damage_enemy_count == 1)
        {
            atn = ATNCOE * 0.6f;
        }
        else
        {
            atn = ATNCOE * 0.36f;
        }
        return atn;
    }
}
