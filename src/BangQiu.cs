/*
 * A projectile weapon. After OnFly, it shrinks its local y scale from 3.5 to 1.75 over 0.4 seconds
 * and spins its "icon" child. Every frame, it also turns itself to face along its Rigidbody2D
 * velocity. On a trigger, it damages an animal, balloon or stage stone only while its damage list
 * is empty. A hit plays a sound and moves every child transform onto the Layers._cannotSee layer.
 */
using UnityEngine;
/// <summary>
/// 棒球怪物有关类
/// </summary>
public class BangQiu : Weapon
{
    public float angle = 100;
    /// <summary>
    /// The timer stays at -1 until OnFly sets it to 0. Only after that do the scale and spin steps
    /// run.
    /// </summary>
    float timer = -1;
    float y变化时间=0.4f;
    float 初始y=3.5f;
    float 最终y=1.75f;
    // Update is called once per frame
    public void Update()
    {
        base.Update();
        if (timer >= 0)
        {
            timer += Time.deltaTime;

            if(timer<y变化时间)
            {
                Vector3 ls = this.transform.localScale;
                // The scale is a linear blend from start to end. At 0 seconds y is 3.5; at 0.2
                // seconds it is 1.75 + 0.5 * 1.75 = 2.625; then it is multiplied by WorldSizeCoe.
                // After 0.4 seconds the scale keeps its last value.
                ls.y = (最终y + (y变化时间 - timer) / y变化时间 * (初始y - 最终y)) * GameDefines.WorldSizeCoe;
                this.transform.localScale = ls;
            }



            this.transform.Find("icon").Rotate(Vector3.forward, angle * Time.deltaTime);
        }

        Vector2 fangxiang = gameObject.GetComponent<Rigidbody2D>().velocity.normalized;

        float Angle = Vector3.Angle(fangxiang, Vector3.up);//求出两向量之间的夹角。
                                                           // 计算方向
        this.transform.rotation = Quaternion.Euler(0, 0, Angle > 90 ? -Vector3.Angle(fangxiang, Vector3.right) : Vector3.Angle(fangxiang, Vector3.right)); 
    }

    public override void OnFly()
    {
        base.OnFly();
        timer = 0;
    }

    public override void OnTriggerEnter2D(Collider2D collision)
    {
        base.OnTriggerEnter2D(collision);
        if (collision.transform.parent != null
            && ((collision.transform.parent.GetComponent<AnimalATKAndDamage>() )
                ||(collision.transform.parent.GetComponent<BalloonATKAndDamage>() ))
            )
        {
            // Damage is dealt only while _damageList is empty, for both kinds of target.
            if(_damageList.Count==0)
            {
                GameObject enemy = collision.transform.parent.gameObject;
                TakeDamage(enemy);
            }
        }
        else if (collision.GetComponent<StageStoneATKAndDamage>())
        {
            // Stage stones are matched on the collider itself, not on its parent as animals and
            // balloons are.
            if (_damageList.Count == 0)
            {
                GameObject enemy = collision.gameObject;
                TakeDamage(enemy);
            }

        }


    }
    /// <summary>
    /// 击中后播放音效并隐藏自身
    /// </summary>
    /// <param name="_thisAttackATN"></param>
    /// <param name="enemy"></param>
    public override void takeDamage(float _thisAttackATN, GameObject enemy)
    {
        base.takeDamage(_thisAttackATN, enemy);
        SystemBasis<AudioManager>.Instance.play(AudioFile.Cabbage_Ready, Vector3.zero);
        Transform[] ts = gameObject.GetComponentsInChildren<Transform>();
        for (int i = 0; i < ts.Length; i++)
        {
            // Every child, including the root, is moved to the layer named by Layers._cannotSee.
            ts[i].gameObject.layer = LayerMask.NameToLayer(Layers._cannotSee);
        }
    }
}
