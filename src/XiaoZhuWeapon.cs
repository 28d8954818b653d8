/*
 * Weapon that, while waiting to be shot, stays tilted away from the attacker's body, and in flight
 * spins its icon child at 450 degrees per second. Trigger contacts with animals, balloons (found
 * through the collider's parent) or stage stones deal damage only while _damageList is still
 * empty. A hit moves the whole hierarchy to the _cannotSee layer.
 */
using UnityEngine;

public class XiaoZhuWeapon : Weapon
{
    public XiaoZhuWeapon()
    {

    }

    public override void Update()
    {
        base.Update();

        if (weaponState == WeaponState.WaitForShot)
        {
            Vector3 offset = this.transform.position - _attacker.GetComponent<ATKAndDamage>().GetBodyTrans().position;
            // Vector3.Angle returns an unsigned 0–180 value, so the side of _centerLineX chooses
            // the sign. For example, an offset pointing straight sideways gives 90, applied as +90
            // on the left half and -90 on the right.
            float rotate_angle = Vector3.Angle(offset, Vector3.up);
            if (transform.position.x < GameDefines._centerLineX)
            {
                this.transform.rotation = Quaternion.Euler(new Vector3(0, 0, rotate_angle));
            }
            else
            {
                this.transform.rotation = Quaternion.Euler(new Vector3(0, 0, -rotate_angle));
            }
        }
        if (weaponState == WeaponState.Flying)
        {
            this.transform.Find("icon").Rotate(Vector3.forward, 450 * Time.deltaTime);
        }

    }

    public override void OnTriggerEnter2D(Collider2D collision)
    {
        base.OnTriggerEnter2D(collision);

        // After the first contact, a weapon that attacks once ignores every later trigger.
        if (!_firstIn && _attackOnce)
            return;
        if (collision.transform.parent != null
            && (collision.transform.parent.GetComponent<AnimalATKAndDamage>()
            || collision.transform.parent.GetComponent<BalloonATKAndDamage>()
            ))
        {
            if(_damageList.Count == 0)
            {
                GameObject enemy = collision.transform.parent.gameObject;
                TakeDamage(enemy);
            }

        }
        else //stone
        {
            // Colliders without a qualifying parent count only when they carry
            // StageStoneATKAndDamage themselves.
            if (collision.GetComponent<StageStoneATKAndDamage>() != null)
            {
                if(_damageList.Count == 0)
                {
                    GameObject enemy = collision.gameObject;
                    TakeDamage(enemy);
                }
            }
        }
    }
    public override void takeDamage(float _thisAttackATN, GameObject enemy)
    {
        base.takeDamage(_thisAttackATN, enemy);
        foreach (Transform trans in this.gameObject.GetComponentsInChildren<Transform>())
        {
            trans.gameObject.layer = LayerMask.NameToLayer(Layers._cannotSee);
        }
    }

    public override void InitWeaponData(int treeLayer, int objLayer, Transform shotAnimal, Transform animalReboundFrom, int spiritID, bool initParticle = true, bool playInitWeaponAudio = false)
    {
        base.InitWeaponData(treeLayer, objLayer, shotAnimal, animalReboundFrom, spiritID, initParticle, playInitWeaponAudio);
        if (playInitWeaponAudio)
        {
            // The launch sound plays only when the caller asks for it, after the base setup has
            // run.
            SystemBasis<AudioManager>.Instance.play(150, this.transform.position, 1, false);
        }
    }
}
