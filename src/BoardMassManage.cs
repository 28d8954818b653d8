/*
 * Keeps a two-sided board balanced and detaches its broken parts. CheckState disables joints whose
 * connected part has Hp at or below zero and is marked _directDeath, then adjusts layers. SetMass
 * calls CheckState first, then sums the gravity-weighted mass on each side and puts the difference
 * on one of two counterweight bodies. The two mass getters also set the per-side animal flags as a
 * side effect, so SetMass clears those flags just before calling them. FixedUpdate separately
 * damps the right-side units' motion briefly at the start of one stage.
 */
using UnityEngine;

public class BoardMassManage : MonoBehaviour
{

    /// <summary>
    /// The side and middle parts need an ATKAndDamage component; _mid also needs a HingeJoint2D and
    /// at least two FixedJoint2D.
    /// </summary>
    public Transform _left;
    public Transform _right;
    public Transform _mid;

    /// <summary>
    /// Counterweight bodies whose masses SetMass assigns; each branch leaves at least one of them
    /// at zero.
    /// </summary>
    public Transform _leftmassObj;
    public Transform _rightmassObj;

    /// <summary>
    /// Only GetLeftMass and GetRightMass set these to true, and only when a live child has
    /// AnimalATKAndDamage.
    /// </summary>
    bool _hasMonsLeft, _hasMonsRight;

    /// <summary>
    /// Physics steps counted while the stage 104 opening condition holds.
    /// </summary>
    int count = 0;

    //when one side doesn't have animal, allocate lighter mass.
    float _oneSideDoNotHaveAnimalDeltaMassCOE = 0.6f;
    /// <summary>
    /// On turn 1 of stage 104 outside PVP, right-side velocities are scaled by 0.99 for 30 steps,
    /// leaving about 0.99^30 ≈ 0.74 of the speed.
    /// </summary>
    private void FixedUpdate()
    {
        if (!GameConfige._isPVP && GameConfige.stageID == 104 && GameManager.Instance.Turns == 1)
        {
            if (count < 30)
            {
                foreach (GameObject item in GameManager.Instance._rightList)
                {
                    Rigidbody2D[] _rigidS = item.GetComponentsInChildren<Rigidbody2D>();
                    foreach (Rigidbody2D _Ri in _rigidS)
                    {
                        _Ri.velocity = _Ri.velocity * 0.99f;
                    }
                }
            }
            // The counter keeps growing past 30, so damping does not start again later in the
            // turn.
            count++;
        }

    }
    public void CheckState()
    {

        // Covers every Joint2D under this board, including the ones on the side parts.
        foreach (Joint2D _joint in this.transform.GetComponentsInChildren<Joint2D>())//check which side is destroyed
        {
            if (_joint.connectedBody != null)
            {
                if (_joint.connectedBody.gameObject.name == "up" || _joint.connectedBody.gameObject.name == "arm_hang")
                {
                    // For "up" and "arm_hang" bodies the health data sits on the parent; an
                    // AnimalATKAndDamage parent supplies _directDeath, otherwise the plain
                    // ATKAndDamage does.
                    if (_joint.connectedBody.transform.parent.GetComponent<ATKAndDamage>().Hp <= 0)
                    {
                        if (_joint.connectedBody.transform.parent.GetComponent<AnimalATKAndDamage>())
                        {
                            if (_joint.connectedBody.transform.parent.GetComponent<AnimalATKAndDamage>()._directDeath)
                            {
                                _joint.enabled = false;
                            }
                        }
                        else
                        {
                            if (_joint.connectedBody.transform.parent.GetComponent<ATKAndDamage>()._directDeath)
                            {
                                _joint.enabled = false;
                            }
                        }
                    }
                }
            }
             if (_joint.connectedBody != null)
            {
                // Wood planks carry ATKAndDamage on the connected body itself, not on its parent.
                if (_joint.connectedBody.gameObject.name == "woodL" || _joint.connectedBody.gameObject.name == "woodR")
                {
                    if (_joint.connectedBody.GetComponent<ATKAndDamage>().Hp <= 0 && _joint.connectedBody.GetComponent<ATKAndDamage>()._directDeath)
                    {
                        _joint.enabled = false;
                    }
                }
            }
        }
        // This is set on every call, so the hinge is enabled again whenever the middle is not
        // destroyed by direct death.
        _mid.GetComponents<HingeJoint2D>()[0].enabled = !(_mid.GetComponent<ATKAndDamage>().Hp <= 0 && _mid.GetComponent<ATKAndDamage>()._directDeath);

        // If either side dies directly, both of the middle's fixed joints come off and neither
        // side gives force.
        if ((_right.GetComponent<ATKAndDamage>().Hp <= 0 && _right.GetComponent<ATKAndDamage>()._directDeath) || (_left.GetComponent<ATKAndDamage>().Hp <= 0 && _left.GetComponent<ATKAndDamage>()._directDeath))
        {
            _mid.GetComponents<FixedJoint2D>()[0].enabled = false;
            _mid.GetComponents<FixedJoint2D>()[1].enabled = false;

            _right.GetComponent<BoardATKAndDamage>().GiveForceDir = 0;
            _left.GetComponent<BoardATKAndDamage>().GiveForceDir = 0;
        }

        // Both sides at zero Hp is enough here; _directDeath is not checked.
        if (_left.GetComponent<ATKAndDamage>().Hp <= 0 && _right.GetComponent<ATKAndDamage>().Hp <= 0)
        {
            _mid.gameObject.layer = LayerMask.NameToLayer(Layers._armHang);
        }
        // The counterweights are moved to the arm-hang layer on every call.
        _rightmassObj.gameObject.layer = _leftmassObj.gameObject.layer = LayerMask.NameToLayer(Layers._armHang);
    }
    public void SetMass()
    {
        CheckState();
        // Any missing or dead side zeroes both counterweights.
        if (_left == null || _right == null || _right.GetComponent<ATKAndDamage>().Hp <= 0 || _left.GetComponent<ATKAndDamage>().Hp <= 0)
        {
            _leftmassObj.GetComponent<Rigidbody2D>().mass = 0;
            _rightmassObj.GetComponent<Rigidbody2D>().mass = 0;
            return;
        }

        // Cleared here because the getters never reset them to false.
        _hasMonsLeft = false;
        _hasMonsRight = false;

        float _leftMass = GetLeftMass(), _rightMass = GetRightMass(), _deltaMass = _leftMass - _rightMass;

        // With animals on both sides the weight difference goes on one counterweight, e.g. left 5
        // and right 3 put 2 on the right body.
        if (_hasMonsLeft == true && _hasMonsRight == true)
        {
            if (_deltaMass > 0)
            {
                _leftmassObj.GetComponent<Rigidbody2D>().mass = 0;
                _rightmassObj.GetComponent<Rigidbody2D>().mass = _deltaMass;
            }
            else
            {
                _leftmassObj.GetComponent<Rigidbody2D>().mass = -_deltaMass;
                _rightmassObj.GetComponent<Rigidbody2D>().mass = 0;
            }
        }
        else if (_hasMonsLeft == false && _hasMonsRight == false)//no anlimal on board
        {
            _leftmassObj.GetComponent<Rigidbody2D>().mass = 0;
            _rightmassObj.GetComponent<Rigidbody2D>().mass = 0;
        }
        else if (_hasMonsRight == false)
        {
            // Only the left has animals, so its total counts at 0.6: left 10, right 4 gives 6 − 4
            // = 2 on the right body; left 5, right 4 gives 4 / 0.6 − 5 ≈ 1.67 on the left body.
            if (_leftMass * _oneSideDoNotHaveAnimalDeltaMassCOE - _rightMass > 0)
            {
                float _tempmass = (_leftMass * _oneSideDoNotHaveAnimalDeltaMassCOE - _rightMass);
                _leftmassObj.GetComponent<Rigidbody2D>().mass = 0;
                _rightmassObj.GetComponent<Rigidbody2D>().mass = _tempmass;
            }
            else
            {
                float _tempmass = (_rightMass / _oneSideDoNotHaveAnimalDeltaMassCOE - _leftMass);
                _leftmassObj.GetComponent<Rigidbody2D>().mass = _tempmass;
                _rightmassObj.GetComponent<Rigidbody2D>().mass = 0;
            }
        }
        else if (_hasMonsLeft == false)
        {
            // Mirror of the left-only case with the sides swapped.
            if (_rightMass * _oneSideDoNotHaveAnimalDeltaMassCOE - _leftMass > 0)
            {
                float _tempmass = (_rightMass * _oneSideDoNotHaveAnimalDeltaMassCOE - _leftMass);
                _leftmassObj.GetComponent<Rigidbody2D>().mass = _tempmass;
                _rightmassObj.GetComponent<Rigidbody2D>().mass = 0;
            }
            else
            {
                float _tempmass = (_leftMass / _oneSideDoNotHaveAnimalDeltaMassCOE - _rightMass);
                _leftmassObj.GetComponent<Rigidbody2D>().mass = 0;
                _rightmassObj.GetComponent<Rigidbody2D>().mass = _tempmass;
            }
        }

    }
    /// <summary>
    /// Sums mass × gravityScale over all rigidbodies under each live child listed by the left
    /// side's ATKAndDamage and skips null or dead entries.
    /// </summary>
    float GetLeftMass()
    {
        float _tempMass = 0;
        foreach (Transform _t in _left.GetComponent<ATKAndDamage>()._ChildrenList)
        {
            if (_t == null || _t.GetComponent<ATKAndDamage>().Hp <= 0)
                continue;

            // Children without AnimalATKAndDamage still add mass; they just don't set the flag.
            if (_t.GetComponent<AnimalATKAndDamage>())
            {
                _hasMonsLeft = true;
            }
            Rigidbody2D[] _massList = _t.GetComponentsInChildren<Rigidbody2D>();
            foreach (Rigidbody2D _m in _massList)
            {
                _tempMass += _m.mass * _m.gravityScale;
            }
            // A plank child also adds the massR or massL body found under its parent, weighted the
            // same way.
            if (_t.name.Contains("woodR"))
            {
                _tempMass += _t.parent.Find("massR").GetComponent<Rigidbody2D>().mass * _t.parent.Find("massR").GetComponent<Rigidbody2D>().gravityScale;
            }
            else if (_t.name.Contains("woodL"))
            {
                _tempMass += _t.parent.Find("massL").GetComponent<Rigidbody2D>().mass * _t.parent.Find("massL").GetComponent<Rigidbody2D>().gravityScale;
            }
        }
        return _tempMass;
    }
    /// <summary>
    /// Same summing as GetLeftMass, over the right side's children, setting _hasMonsRight.
    /// </summary>
    float GetRightMass()
    {
        float _tempMass = 0;

        foreach (Transform _t in _right.GetComponent<ATKAndDamage>()._ChildrenList)
        {
            if (_t == null || _t.GetComponent<ATKAndDamage>().Hp <= 0)
                continue;

            if (_t.GetComponent<AnimalATKAndDamage>())
            {
                _hasMonsRight = true;
            }
            Rigidbody2D[] _massList = _t.GetComponentsInChildren<Rigidbody2D>();           
            foreach (Rigidbody2D _m in _massList)
            {
                _tempMass += _m.mass * _m.gravityScale;
            }
            if (_t.name.Contains("woodR"))
            {
                _tempMass += _t.parent.Find("massR").GetComponent<Rigidbody2D>().mass * _t.parent.Find("massR").GetComponent<Rigidbody2D>().gravityScale;
            }
            else if (_t.name.Contains("woodL"))
            {
                _tempMass += _t.parent.Find("massL").GetComponent<Rigidbody2D>().mass * _t.parent.Find("massL").GetComponent<Rigidbody2D>().gravityScale;
            }
        }
        return _tempMass;
    }
}
