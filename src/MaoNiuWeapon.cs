/*
 * Stone variant that swaps between fly_sprite and normal_sprite. While waiting to be shot it aims
 * its rotation away from the shooter's body, and while flying it spins every physics step. On its
 * first damaging hit it tilts and bounces back. Its damage coefficient doubles when the shooter
 * has lost any HP at initialization.
 */
using UnityEngine;

public class MaoNiuWeapon : Stone
{
    public Sprite fly_sprite;
    public Sprite normal_sprite;

    public override void OnFirstTakeDamage()
    {
        this.transform.Find("icon").GetComponent<SpriteRenderer>().sprite = normal_sprite;
        if (this.transform.position.x < GameDefines._centerLineX)
        {
            // Tilt side depends on which half of the field the weapon is in: left of the center
            // line leans positive, right leans negative.
            this.transform.rotation = Quaternion.Euler(new Vector3(0, 0, Util.RandomRange(35, 50)));
        }
        else
        {
            this.transform.rotation = Quaternion.Euler(new Vector3(0, 0, Util.RandomRange(-35, -50)));
        }
        Vector2 old = _Rigidbody2D.velocity;
        // Bounce: horizontal speed is reversed and halved while vertical speed stays, e.g. (6, 2)
        // becomes (-3, 2).
        _Rigidbody2D.velocity = new Vector2(-old.x / 2, old.y);
    }

    public override void takeDamage(float _thisAttackATN, GameObject enemy)
    {
        base.takeDamage(_thisAttackATN, enemy);
        if (enemy.GetComponent<BoardATKAndDamage>())
        {
            SystemBasis<ParticleManager>.Instance.CreateParticleEffect(this.transform, 143);
        }
    }
    public override void InitWeaponData(int treeLayer, int objLayer, Transform shotAnimal, Transform AnimalReboundFrom, int spiritID,
                                        bool initParticle = true, bool playInitWeaponAudio = false)
    {
        base.InitWeaponData(treeLayer, objLayer, shotAnimal, AnimalReboundFrom, spiritID, initParticle, playInitWeaponAudio);
        float curNum = shotAnimal.GetComponent<ATKAndDamage>().Hp;
        float initNum = shotAnimal.GetComponent<ATKAndDamage>().InitialHp;
        // Any HP below InitialHp counts, e.g. 99 of 100 already doubles damageCOE.
        if (curNum < initNum)
        {
            this.damageCOE *= 2;  //伤害翻倍
        }

    }

    public override void OnFly()
    {
        base.OnFly();
        this.transform.Find("icon").GetComponent<SpriteRenderer>().sprite = fly_sprite;
    }

    public override void FixedUpdate()
    {
        // The pause check comes before base.FixedUpdate, so the base physics step is skipped too
        // while paused.
        if (GameManager.Instance.GameState == GameState.Pause)
            return;    //暂停游戏状态
        base.FixedUpdate();
        if (this.weaponState == WeaponState.Flying)
        {
            int num = 1;
            // Spin direction follows the layer: _leftStone turns by -15 degrees per fixed step,
            // any other layer by +15.
            if (this.gameObject.layer == LayerMask.NameToLayer(Layers._leftStone))
            {
                num = -1;
            }
            else
            {
                num = 1;
            }
            this._Rigidbody2D.rotation += num * 15;
        }

    }

    public override void Update()
    {
        base.Update();
        if (this.weaponState == WeaponState.WaitForShot) //射手端
        {
            Vector3 dir = this.transform.position - _attacker.GetComponent<ATKAndDamage>().GetBodyTrans().position;
            // Vector3.Angle gives an unsigned 0 to 180 degrees from up, so the sign is chosen by
            // side; e.g. a weapon straight to the right of the body gives 90.
            float angle = Vector3.Angle(dir, Vector3.up);
            if (this.transform.position.x < GameDefines._centerLineX)
            {
                this.transform.rotation = Quaternion.Euler(new Vector3(0, 0, angle));
            }
            else
            {
                this.transform.rotation = Quaternion.Euler(new Vector3(0, 0, -angle));
            }
        }
    }
}
