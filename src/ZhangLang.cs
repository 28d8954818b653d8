/*
 * Weapon that, in flight, points its forward axis from lastPos to the current position and turns
 * the "parent" child by 180 degrees. When its trigger touches a knot or a board, it damages the
 * wood and launches an AnimationFlag toward that board's woodM. Its takeDamage does not call the
 * base version. It halves damage for three board type IDs, halves it again for BuffType.大嘴花,
 * applies the result as a continuing and an immediate hit, then hides the weapon.
 */
using UnityEngine;

public class ZhangLang : Weapon
{
    public GameObject flag;
    public GameObject AnimationFlag;
    public float angle = 450;
    public ZhangLang()
    {

    }
    public void Update()
    {
        if (weaponState == WeaponState.Flying)
        {
            this.transform.forward = this.transform.position - lastPos;
            this.transform.Find("parent").localEulerAngles = Vector3.up * 180;
        }
        base.Update();
    }

    public override void OnTriggerEnter2D(Collider2D collision)
    {
        base.OnTriggerEnter2D(collision);
        if (!_firstIn && _attackOnce)
            return;
        if (collision.transform.GetComponent<knotATKAndDamage>())
        {
            TakeDamage(collision.gameObject);
            GameObject sj = Instantiate(AnimationFlag, this.transform.position, this.transform.rotation);
            sj.GetComponent<ZhangLangAnimationFlag>().StartMove(collision.transform.parent.Find("woodL"));
        }
        else if (collision.transform.GetComponent<BoardATKAndDamage>())
        {
            // A board hit is applied to the sibling woodM rather than to the board itself.
            TakeDamage(collision.transform.parent.Find("woodM").gameObject);
            GameObject sj = Instantiate(AnimationFlag, this.transform.position, this.transform.rotation);
            sj.GetComponent<ZhangLangAnimationFlag>().StartMove(collision.transform);
        }
    }

    public override void takeDamage(float _thisAttackATN, GameObject enemy)
    {
        BoardATKAndDamage bad = enemy.GetComponent<BoardATKAndDamage>();
        if (bad != null)
        {
            var typeId = bad.GetObjTypeID(true);
            switch (typeId)
            {
                case 10005:
                case 10025:
                case 10035:
                    // The two halvings stack: a base 100 on one of these boards under the buff
                    // becomes 25.
                    _thisAttackATN *= 0.5f;
                    break;
            }
        }
        if (GameManager.Instance.IsObjGetBuff(enemy, BuffType.大嘴花))
        {
            _thisAttackATN = _thisAttackATN * 0.5f;
        }

        // The same reduced value goes into the continuing-damage entry, with a count of 3, and
        // into the immediate TakeDamage call below.
        enemy.GetComponent<ATKAndDamage>().AddContinueDamage(new ContinueDamageInfo()
        {
            _damage = _thisAttackATN,
            _damageCounts = 3,
            _buffType = 3,
            _firstIn = true
        }, false); 
        enemy.GetComponent<ATKAndDamage>().TakeDamage(_thisAttackATN, DamageType.大嘴花, true);
        foreach (Transform trans in this.gameObject.GetComponentsInChildren<Transform>())
        {
            trans.gameObject.layer = LayerMask.NameToLayer(Layers._cannotSee);
        }
        SystemBasis<AudioManager>.Instance.play(AudioFile.Tomato_LandingS, Vector3.zero, 1, false);//番茄命中木头
    }
}
