/*
 * Stone-based projectile with two modes, taken from weaponState. While flying, it faces along its
 * velocity. While waiting to be shot, it spins faster and faster for 1.5 seconds. On a hit, it
 * moves its whole hierarchy to the _cannotSee layer and, unless the target has
 * BalloonATKAndDamage, attaches a copy of Flag under the target's body transform.
 */
using UnityEngine;

public class WuGuiWeapon : Stone
{

    private float timer;
    public Transform Flag;
    public float maxRotateSpeed = 25f;
    public WuGuiWeapon()
    {

    }

    public override void Update()
    {
        base.Update();
        if(weaponState == WeaponState.Flying)
        {
            if (_Rigidbody2D != null)
            {
                Vector2 tmpVelocity = _Rigidbody2D.velocity.normalized;
                this.transform.right = tmpVelocity;
            }
        }
        else if(weaponState == WeaponState.WaitForShot)
        {
            if(timer < 1.5f)
            {
                timer += Time.deltaTime;
            }
            // timer stops growing once it reaches 1.5, so the per-frame turn climbs from 0 to
            // about maxRotateSpeed degrees. For example, at timer 0.75 with the default 25, each
            // frame turns -12.5 degrees.
            this.transform.Rotate(Vector3.forward,-maxRotateSpeed * timer/1.5f);
        }
    }
    public override void takeDamage(float _thisAttackATN, GameObject enemy)
    {
        base.takeDamage(_thisAttackATN, enemy);
        foreach (Transform trans in this.gameObject.GetComponentsInChildren<Transform>())
        {
            trans.gameObject.layer = LayerMask.NameToLayer(Layers._cannotSee);
        }
        if (!enemy.GetComponent<BalloonATKAndDamage>())
        {
            GameObject flag = Instantiate(Flag.gameObject, this.transform.position, this.transform.rotation);
            flag.transform.localScale = this.transform.localScale;
            // The flag hangs under an extra parent with identity local rotation, so it follows the
            // target's body.
            GameObject parent = new GameObject("wuGuiWeaponFlagParent");
            parent.transform.SetParent(enemy.GetComponent<ATKAndDamage>().GetBodyTrans());
            parent.transform.localRotation = Quaternion.identity;
            flag.transform.SetParent(parent.transform);
        }
    }
}
