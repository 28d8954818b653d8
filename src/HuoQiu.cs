/*
 * Drives a projectile that keeps its local rotation at zero every frame and damages the first
 * ATKAndDamage holder it touches, on the collider or its parent, unless that holder is already in
 * _damageList. Its damage ignores the attack value passed in and uses a fixed base of 73 scaled by
 * ATNCOE. That base is halved for board, knot and string targets reporting ID 10012.
 */
using System;
using UnityEngine;

public class HuoQiu : Weapon
{
    // Update is called once per frame
    public override void Update()
    {
        base.Update();

        // Any rotation picked up since the last frame is cleared, and the check avoids rewriting a
        // transform that is already at zero.
        if (transform.localEulerAngles != Vector3.zero)
        {
            transform.localEulerAngles = Vector3.zero;
        }
    }
    public override void OnTriggerEnter2D(Collider2D collision)
    {
        base.OnTriggerEnter2D(collision);

        // The parent is tried only when the collider itself has no ATKAndDamage or is already in
        // _damageList.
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

    public override void InitWeaponData(int treeLayer, int objLayer, Transform shotAnimal, Transform animalReboundFrom
		, int spiritID, bool initParticle = true, bool playInitWeaponAudio = false)
    {
        base.InitWeaponData(treeLayer, objLayer, shotAnimal, animalReboundFrom, spiritID, initParticle, playInitWeaponAudio);
    }

    public override void takeDamage(float _thisAttackATN, GameObject enemy)
    {
        // 东方火球配置77%攻击力，此武器配置为95%，所以此武器的值需要修正为73（当前为95%攻击力）
        _thisAttackATN = 73 * ATNCOE;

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
}
