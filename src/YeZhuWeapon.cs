/*
 * Weapon that, once launched, stops colliding with the knot colliders of board objects on both
 * sides. While its destroy timer runs, it fades a light sprite along a shared curve. When
 * destroyed by the timer, it damages everything with ATKAndDamage within damageRange, then plays a
 * particle effect and a sound. The renderer, curve and collider are each looked up on first use
 * and then cached.
 */
using UnityEngine;

public class YeZhuWeapon : Weapon
{
    SpriteRenderer _light;

    AnimationCurve curve;

    Collider2D _curCollider2D;

    public float damageRange = 1.0f;

    public YeZhuWeapon()
    {

    }

    public SpriteRenderer LightRenderer
    {
        get
        {
            if (_light == null)
            {
                _light = transform.Find("light").GetComponent<SpriteRenderer>();
            }
            return _light;
        }
        set 
        {
            _light = value;
        }
    
    }
    public AnimationCurve Curve
    {
        get
        {
            if (curve == null)
            {
                curve = GameRoot.Root.GetComponent<CurveDefines>().YeZhuWeaponLightCurve;
            }

            return curve;
        }
        set { curve = value; }
    }

    public Collider2D CurCollider2D
    {
        get {
            if (_curCollider2D == null)
            {
                _curCollider2D = GetComponent<Collider2D>();
            }
            return _curCollider2D;
        }
    }
    public override void Update()
    {
        base.Update();
        if (desTimer >= 0)
        {
            // The curve input is desTimer / _destoryTime. For example, 0.5 over 2 samples the
            // curve at 0.25, and the result becomes the light's alpha.
            LightRenderer.color = new Color(1, 1, 1, Curve.Evaluate(desTimer / _destoryTime));
        }
    }
    public override void OnFly()
    {
        base.OnFly();
        // Only list entries that have BoardMassManage are handled, and GetComponentInChildren
        // takes the first knotATKAndDamage under each of them.
        foreach (GameObject entry in GameManager.Instance._rightList)
        {
            if (entry.GetComponent<BoardMassManage>())
            {
                var _knotATKAndDamage3 = entry.gameObject.GetComponentInChildren<knotATKAndDamage>();

                Physics2D.IgnoreCollision(_knotATKAndDamage3.GetComponent<Collider2D>(), this.CurCollider2D);
            }
        }
        foreach (GameObject entry in GameManager.Instance._leftList)
        {
            if (entry.GetComponent<BoardMassManage>())
            {
                var _knotATKAndDamage3 = entry.gameObject.GetComponentInChildren<knotATKAndDamage>();

                Physics2D.IgnoreCollision(_knotATKAndDamage3.GetComponent<Collider2D>(), this.CurCollider2D);
            }
        }
    }

    public override void OnCollisionEnter2D(Collision2D collision)
    { 
        base.OnCollisionEnter2D(collision);
        if (collision.transform.parent != null && collision.transform.parent.GetComponent<StringATKAndDamage>())
        {

            // After the first touch, collision is turned off for this collider pair, so the weapon
            // passes through string pieces from then on.
            Physics2D.IgnoreCollision(collision.collider, this.GetComponent<Collider2D>());
        }
        else if (collision.transform.GetComponent<BoardATKAndDamage>())
        {
            SystemBasis<AudioManager>.Instance.play(152, Vector3.zero, 1, false);
        }
    }

    public override void OnTimerDestroy()
    {
        base.OnTimerDestroy();
        DelayDamageCheck();
    }

    void DelayDamageCheck()
    {
        // A hit is applied to the collider's parent when the parent has ATKAndDamage, otherwise to
        // the collider's own object. In both cases, objects already in _damageList are skipped.
        Collider2D[] colliders = Physics2D.OverlapCircleAll(this.transform.position, damageRange);
        foreach (Collider2D coli in colliders)
        {
            if (coli.transform.parent != null
                && coli.transform.parent.GetComponent<ATKAndDamage>()
                //排除提前对障碍的初始化伤害
                && !_damageList.Contains(coli.transform.parent.gameObject))
            {
                TakeDamage(coli.transform.parent.gameObject);
            }
            else if (coli.GetComponent<ATKAndDamage>()
                //排除动物碰撞时对障碍的初始化伤害
                && !_damageList.Contains(coli.transform.gameObject))
            {
                TakeDamage(coli.gameObject);
            }
        }
        // The effect and sound play after the damage loop, even when nothing was in range.
        SystemBasis<ParticleManager>.Instance.CreateParticleEffect(this.transform, 176, false, false, true);
        SystemBasis<AudioManager>.Instance.play(143, Vector3.zero, 1, false);
    }

}
