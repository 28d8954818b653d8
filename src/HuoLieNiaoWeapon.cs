/*
 * Drives a shot that damages the first animal or balloon it reaches, found through the collider's
 * parent, and then rebounds toward the weakest living animal on one side. OnTriggerEnter2D calls
 * TakeDamage only while _damageList is empty. Later contacts start an HP recovery coroutine on the
 * target and hide the shot. OnTakeDamageOver plays a kill or hit sound, spawns effect 998 on the
 * target, picks the rebound target, swaps the shot between the left and right stone layers and
 * relaunches it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class HuoLieNiaoWeapon : Weapon
{
	// Update is called once per frame
	public override void Update () {
        base.Update();
    }

    public override void OnTriggerEnter2D(Collider2D collision)
    {
        base.OnTriggerEnter2D(collision);

        if (collision.transform.parent != null)
        {
            if (collision.transform.parent.GetComponent<AnimalATKAndDamage>() || collision.transform.parent.GetComponent<BalloonATKAndDamage>())
            {
                // Only the first registered target is damaged here. Once _damageList holds
                // anything, contacts take the else branch instead.
                if (_damageList.Count == 0)
                {
                    GameObject enemy = collision.transform.parent.gameObject;
                    TakeDamage(enemy);
                }
                else
                {
                    GameObject enemy = collision.transform.parent.gameObject;
                    StartCoroutine(enemy.GetComponent<ATKAndDamage>().DelayRecoverHP_LieHuoNiao());
                    // 被击中的是玩家：重复击中同一玩家不产生伤害，不反弹
                    Transform[] trails = GetComponentsInChildren<Transform>();
                    for (int i = 0; i < trails.Length; ++i)
                    {
                        trails[i].gameObject.layer = LayerMask.NameToLayer(Layers._cannotSee);
                    }
                }
            }
        }
    }

    public override void OnTakeDamageOver(GameObject enemy)
    {
        base.OnTakeDamageOver(enemy);

        if (enemy.GetComponent<ATKAndDamage>().Hp <= 0)
        {
            // 击杀烈火鸟的音效
            SystemBasis<AudioManager>.Instance.play(AudioFile.Bangzi_Daji, Vector3.zero, 1);
        }
        else
        {
            // 命中烈火鸟的音效
            SystemBasis<AudioManager>.Instance.play(AudioFile.Veg_BGM, Vector3.zero, 1);
        }

        SystemBasis<ParticleManager>.Instance.CreateParticleEffect(enemy.GetComponent<ATKAndDamage>().GetBodyTrans(), 998, true);


        List<GameObject> animal_list = GameManager.Instance._leftAnimalList;
        // Rebound candidates come from the left list while the shot is on the left stone layer,
        // and from the right list otherwise.
        if (gameObject.layer != LayerMask.NameToLayer(Layers._leftStone))
        {
            animal_list = GameManager.Instance._rightAnimalList;
        }
        // The search starts from _animal_reboundFrom as a fallback and keeps the living animal
        // with the lowest Hp, where a minHp of -1 means none has been found yet. For example, Hp
        // values 0, 30 and 12 pick the one at 12, and with none alive the fallback stays.
        var animal = _animal_reboundFrom;
        float minHp = -1;
        foreach (var _animal in animal_list)
        {
            float hp = _animal.GetComponent<ATKAndDamage>().Hp;
            if (hp > 0)
            {
                if (hp < minHp || minHp < 0)
                {
                    minHp = hp;
                    animal = _animal.transform;
                }
            }
        }

        // With no living candidate and no fallback, the shot is not relaunched and is hidden
        // instead.
        if (animal != null)
        {
			// Right stone becomes left stone and vice versa, while a shot on any other layer keeps
			// its layer.
			if (gameObject.layer == LayerMask.NameToLayer(Layers._rightStone))
			{
				gameObject.layer = LayerMask.NameToLayer(Layers._leftStone);
			}
			else if (gameObject.layer == LayerMask.NameToLayer(Layers._leftStone))
			{
				gameObject.layer = LayerMask.NameToLayer(Layers._rightStone);
			}

			// Each axis is rounded to two decimals before scaling by velocityCOE, so (0.7071,
			// 0.7071, 0) becomes (0.71, 0.71, 0).
			Vector3 dir = Util.GetReboundDir(this, enemy.transform, animal.GetComponent<AnimalATKAndDamage>().GetBodyTrans(), true);
			//保留小数点后两位
			dir = new Vector3(
						 (float)Math.Round(dir.x, 2),
						 (float)Math.Round(dir.y, 2),
						 (float)Math.Round(dir.z, 2));
			// Moves the shot to the body of the animal or balloon just hit before applying the rebound
			// velocity.
			transform.position = enemy.transform.GetComponent<ATKAndDamage>().GetBodyTrans().position;
			GameRoot.AddVelocity(_Rigidbody2D, dir * velocityCOE);
			// Releasing the camera lock and resetting rebound state come after the new velocity is
			// applied.
			CameraManager.Instance._lockWeaponFlyCam = false;
            // 这是野猪武器的特殊逻辑。
            desTimer = GetComponent<YeZhuWeapon>() != null ? 0.5f : 0;

            // 命中烈火鸟后再次反弹的音效
            SystemBasis<AudioManager>.Instance.play(AudioFile.Potato_Cry, Vector3.zero, 1);

            ResetStateWhenRebound();
		}
		else
		{
            Transform[] trails = GetComponentsInChildren<Transform>();
            for (int i = 0; i < trails.Length; ++i)
            {
                trails[i].gameObject.layer = LayerMask.NameToLayer(Layers._cannotSee);
            }
        }
    }
}
