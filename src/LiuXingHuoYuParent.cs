/*
 * Spawns a volley of six meteor projectiles, one per entry of pos, spaced 0.3 seconds apart, and
 * can cancel that volley. OnShot clears the previous list and starts one delayed coroutine per
 * slot. Each coroutine, if stopShot is still false, loads the projectile, sets fixed attack
 * values, copies the attacker and coefficients onto its Weapon, puts it on the attacker's side
 * layer and destroys it after two seconds. StopShot blocks pending spawns and destroys the meteors
 * already alive.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LiuXingHuoYuParent : MonoBehaviour
{
    bool stopShot = false;
    Transform _attacker;
    List<GameObject> liuXingList = new List<GameObject>();

    /// <summary>
    /// 流星火雨的位置
    /// </summary>
    public Transform[] pos;
    
    /// <summary>
    /// pos needs at least six entries. _attacker is set after the coroutines start, which works
    /// because each coroutine yields on its delay before its body reads the field.
    /// </summary>
    public void OnShot(float atnCoe, Transform attacker)
    {
        stopShot = false;
        liuXingList.Clear();
        for (int i = 0; i < 6; i++)
        {
            StartCoroutine(CreateFire(i * 0.3f, pos[i].position, atnCoe));
        }
        _attacker = attacker;
    }

    public void StopShot()
    {
        stopShot = true;
        // Entries may already be destroyed by their two-second timer, and the null check skips
        // them.
        for (int i = liuXingList.Count-1; i >= 0; --i)
        {
            if(liuXingList[i] != null)
            {
                Destroy(liuXingList[i]);
            }
        }
        liuXingList.Clear();
    }

    IEnumerator CreateFire(float duration, Vector3 pos, float atnCoe)
    {
        yield return new WaitForSeconds(duration);
        if (!stopShot)
        {
            GameObject obj = SystemBasis<ResourceManager>.Instance.GetResource<GameObject>("Prefabs/Weapons/liuXingHuoYu");
            obj.transform.position = pos;
            obj.transform.rotation = Quaternion.identity;

            // 拉取攻击力配置
            ATKAndDamage enemyBase = _attacker.GetComponent<ATKAndDamage>();
            int idRealID = enemyBase.GetObjRealID();
            int quality = TableAnimals.Instance.GetData(idRealID).quality;
            float rate = 1;


            // With rate at 1, every attack type gets 58 except knots, which get 14.
            obj.GetComponent<Weapon>()._weaponATN.attackAnimalATN = 58 * rate;
            obj.GetComponent<Weapon>()._weaponATN.attackBoardATN = 58 * rate;
            obj.GetComponent<Weapon>()._weaponATN.attackKnotATN = 14 * rate;
            obj.GetComponent<Weapon>()._weaponATN.attackStringATN = 58 * rate;
            obj.GetComponent<Weapon>()._weaponATN.attackBalloomATN = 58 * rate;
            obj.GetComponent<Weapon>()._weaponATN.attackStoneATN = 58 * rate;

            obj.GetComponent<Weapon>()._animal_reboundFrom = _attacker;
            obj.GetComponent<Weapon>().SetVelocityCOE(15);
            obj.GetComponent<Weapon>().SetATNCOE(atnCoe);
            obj.GetComponent<Weapon>()._attacker = _attacker;


            // The meteor takes the left stone layer when the attacker is in the left animal list,
            // and the right one otherwise.
            if (GameManager.Instance._leftAnimalList.Contains(_attacker.gameObject))
            {
                obj.gameObject.layer = LayerMask.NameToLayer(Layers._leftStone);
            }
            else
            {
                obj.gameObject.layer = LayerMask.NameToLayer(Layers._rightStone);
            }
            Destroy(obj, 2);
            liuXingList.Add(obj);
        }
    }
}
