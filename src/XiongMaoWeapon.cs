/*
 * Stone-based projectile that splits into a chain of copies when launched. Copies are spawned 0.05
 * seconds apart, all at the launch position and with the launch velocity. Each copy is made by the
 * previous one: DelaySpawnNext waits, then calls SpawnNextWeapon on the object it was given. That
 * call clones the object, copies the weapon data, makes the clone GameManager's CurrentWeapon and
 * schedules the next clone until the remaining count reaches zero.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class XiongMaoWeapon : Stone
{

    Vector3 _onFlyVelocity;
    public XiongMaoWeapon()
    {

    }

    public override void Update()
    {
        base.Update();

        if (weaponState == WeaponState.WaitForShot)
        {
            Vector3 offset = this.transform.position - _attacker.GetComponent<ATKAndDamage>().GetBodyTrans().position;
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
            this.transform.Find("sprite").Rotate(Vector3.forward, 450 * Time.deltaTime);
        }
    }

    public override void OnFly()
    {
        base.OnFly();

        // The velocity is stored at launch so that every later clone starts with the same speed
        // and direction, even after the original has moved on.
        _onFlyVelocity = _Rigidbody2D.velocity;

        int tmp = Util.RandomRange(1, 100);
        if (GameConfige._isPVP)
        {
            // In PVP the seed comes from the _laoShuStr table and the turn number instead of a
            // random roll, so the count depends only on those.
            tmp = GameManager.Instance._laoShuStr[GameManager.Instance.Turns % GameManager.Instance._laoShuStr.Length] * (GameManager.Instance.Turns + 1);
        }
        System.Random r = new System.Random(tmp);

        // Starts at 2, and each draw below 5 (half of 0–9) adds one. The loop stops at the first
        // draw of 5 or more, or at 10. For example, draws of 3, 1 and 7 give 4.
        int spawnCount = 2;
        while (spawnCount < 10)
        {
            int rate = r.Next(0, 10);
            //0,1,2,3,4
            if (rate < 5)
            {
                spawnCount += 1;
            }
            else
            {
                break;
            }
        }
        if (spawnCount > 0)
        {
            StartCoroutine(DelaySpawnNext(this.gameObject, this.transform.position, spawnCount, _onFlyVelocity));
        }
    }

    public void SpawnNextWeapon(Vector3 position, int restToSpawnCount, Vector3 onFlyVelocity)
    {
        GameObject newWeapon = (GameObject)Instantiate(this.gameObject, position, this.transform.rotation);
        CopyWeapon(this, newWeapon.GetComponent<Weapon>(), _animal_reboundFrom);

        newWeapon.GetComponent<Rigidbody2D>().velocity = onFlyVelocity;
        newWeapon.GetComponent<Weapon>().SetATNCOE(ATNCOE);
        newWeapon.GetComponent<Weapon>().OnFlyParticle();
        if (_onFlyAudioID != 0)
        {
            SystemBasis<AudioManager>.Instance.play((AudioFile)_onFlyAudioID, Vector3.zero, 1, false);
        }
        newWeapon.transform.localScale = this.transform.localScale;
        newWeapon.transform.Find("sprite").transform.localRotation = Quaternion.Euler(new Vector3(0, 0, Util.RandomRange(0, 360))); //each xiong mao weapon sprite rotation is random
        GameManager.Instance.CurrentWeapon = newWeapon;

        // With a count of 4, the first call clones and passes on 3, and so on down to 0: four
        // clones plus the original.
        restToSpawnCount -= 1;
        if (restToSpawnCount > 0)
        {
            StartCoroutine(DelaySpawnNext(newWeapon, position, restToSpawnCount, onFlyVelocity));
        }
    }

    IEnumerator DelaySpawnNext(GameObject weapon, Vector3 position, int restToSpawnCount, Vector3 onFlyVelocity)
    {
        yield return new WaitForSeconds(0.05f);
        weapon.GetComponent<XiongMaoWeapon>().SpawnNextWeapon(position, restToSpawnCount, onFlyVelocity);
    }
}
