/*
 * Homing weapon. InitWeaponData takes the shooter's WeaponTarget as lastAttacker, marks it with a
 * lock particle and plays a lock sound after 0.6 s if the weapon has not yet been fired; OnFly and
 * OnDestroy end that particle. While flying it steers toward lastAttacker, or toward the shooter's
 * body while bRebound is set, but only after crossing the center line and while the target's HP is
 * above zero. It damages a single target, an animal or balloon through the collider's parent or a
 * stage stone directly, then moves to the _cannotSee layer.
 */
using UnityEngine;

public class ShiZiWeapon : Weapon
{
    /// <summary>
    /// Locked target taken from the shooter at init; may be null, in which case no steering happens
    /// unless bRebound is set.
    /// </summary>
    [HideInInspector]
    public GameObject lastAttacker;
    [HideInInspector]
    public bool bStart = false;
    [HideInInspector]
    public float initDis;
    /// <summary>
    /// Distance to MoveTarget measured when the center line is crossed; later distances are
    /// compared to it.
    /// </summary>
    [HideInInspector]
    public bool bRebound = false;
    [HideInInspector]
    public GameObject MoveTarget;
    /// <summary>
    /// Lock particle ID; 0 means no active effect, and it is reset to 0 after ending so the effect
    /// is not ended twice.
    /// </summary>
    [HideInInspector]
    public int effID;
    /// <summary>
    /// Gain applied to the steering force.
    /// </summary>
    float forceSize = 20.0f;
    public override void Update()
    {
        base.Update();
        if(this.weaponState == WeaponState.Flying)
        {
            MoveTarget = bRebound ? _attacker.GetComponent<AnimalATKAndDamage>().GetBodyTrans().gameObject :
                                    lastAttacker;
            if(MoveTarget != null)
            {
                //最开始的石子已经过中线了
                if((lastPos.x- GameDefines._centerLineX) * (this.transform.position.x - GameDefines._centerLineX) <= 0)
                {
                    bStart = true;
                    initDis = Vector3.Distance(this.transform.position, MoveTarget.transform.position);
                }
                //target is alive
                if((float)MoveTarget.transform.parent.GetComponent<ATKAndDamage>().Hp > 0.0f)
                {
                    if (bStart)
                    {

                        //limit max speed
                        Vector2 curSpeed = this._Rigidbody2D.velocity;
                        // Speed is capped at 8 with direction kept, e.g. magnitude 10 is scaled to
                        // 8 while 5 is left as is.
                        this._Rigidbody2D.velocity = curSpeed.normalized * Mathf.Min(8.0f, curSpeed.magnitude);

                        float curDis = Vector3.Distance(this.transform.position, MoveTarget.transform.position);
                        // Pull grows with distance: the force is the offset times forceSize times
                        // multiple, where multiple is curDis, or curDis squared when farther than
                        // initDis; e.g. initDis 4 and curDis 5 gives multiple 25.
                        float multiple = curDis;
                        if(initDis / curDis < 1.0f)
                        {
                            multiple = curDis * curDis;
                        }
                        this._Rigidbody2D.AddForce((MoveTarget.transform.position - this.transform.position) * forceSize * multiple);

                        // compensate for gravity
                        this._Rigidbody2D.AddForce(-Physics2D.gravity);
                    }
                }
            }
        }
    }


    public override void ResetStateWhenRebound()
    {
        base.ResetStateWhenRebound();
        this.bStart = false;
        // Toggling means each rebound flips the target between lastAttacker and the shooter's
        // body, and clearing bStart makes steering wait for another center line crossing.
        this.bRebound = !bRebound;
    }

    public override void OnTriggerEnter2D(Collider2D collision)
    {
        base.OnTriggerEnter2D(collision);
        // On an attack-once weapon that has already hit, later triggers are ignored.
        if (!_firstIn && _attackOnce)
        {
            return;
        }
        if (collision.transform.parent != null &&
            (collision.transform.parent.GetComponent<AnimalATKAndDamage>() ||
             collision.transform.parent.GetComponent<BalloonATKAndDamage>()))
        {
            // Only the first target is damaged; any entry in _damageList makes the contact do
            // nothing.
            if (_damageList.Count == 0)
            {
                GameObject curTarget = collision.transform.parent.gameObject;
                TakeDamage(curTarget);
            }
        }
        else
        {
            if (collision.GetComponent<StageStoneATKAndDamage>() != null)
            {
                if (_damageList.Count == 0)
                {
                    GameObject curTarget = collision.gameObject;
                    TakeDamage(curTarget);
                }
                
            }

        }
    }

    public override void InitWeaponData(int treeLayer, int objLayer, Transform shotAnimal,Transform animalReboundFrom, int spiritID,
                                        bool initParticle = true, bool playInitWeaponAudio = false)
    {
        base.InitWeaponData(treeLayer, objLayer, shotAnimal,animalReboundFrom, spiritID, initParticle, playInitWeaponAudio);
        this.lastAttacker = shotAnimal.GetComponent<AnimalATKAndDamage>().WeaponTarget;
        if (this.lastAttacker != null)
        {
            effID = SystemBasis<ParticleManager>.Instance.CreateParticleEffect(lastAttacker.transform, (int)ParticleManager.ParticleName.石子锁定技能, true,true,true);
            // DelayPlayLockAudio plays the lock sound only if the weapon is still waiting to be
            // shot after 0.6 s.
            Invoke("DelayPlayLockAudio", 0.6f);
        }
    }

    void DelayPlayLockAudio()
    {
        if(weaponState == WeaponState.WaitForShot)
            SystemBasis<AudioManager>.Instance.play(AudioFile.武器_狮子_锁定);
    }

    public override void OnFly()
    {
        base.OnFly();
        // The lock marker ends at launch; OnDestroy does the same for a weapon destroyed before
        // flying.
        if (effID != 0)
        {
            SystemBasis<ParticleManager>.Instance.EndParticleEffect(effID);
            effID = 0;
        }
    }

    public override void takeDamage(float _thisAttackATN, GameObject enemy)
    {
        base.takeDamage(_thisAttackATN, enemy);
        // After damaging, the root and all children move to the _cannotSee layer.
        Transform[] all = this.gameObject.GetComponentsInChildren<Transform>();
        foreach (var trans in all)
        {
            trans.gameObject.layer = LayerMask.NameToLayer(Layers._cannotSee);
        }
    }

    private void OnDestroy()
    {
        if (effID != 0)
        {
            SystemBasis<ParticleManager>.Instance.EndParticleEffect(effID);
            effID = 0;
        }
    }

}
