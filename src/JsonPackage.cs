/*
 * Plain data holders with public fields and lists that start empty, nested so that the two attack
 * records carry RigidbodyStateInfo snapshots and HpInfo entries, with positions, directions and
 * velocities stored as RYVector3 values.
 */
using System.Collections.Generic;
using UnityEngine;

public struct RYVector3
{
    private float _x, _y, _z;
    public float x
    {
        // Each setter stores the value rounded to two decimals, so 1.236 is kept as 1.24. Each
        // getter reports magnitudes below 0.001 as exactly 0, so a value such as -0.004, which
        // rounds to negative zero, reads back as plain 0.
        get { return Mathf.Abs(_x) < 0.001f ? 0 : _x; }
        set {
            //如果要修改精度，只需要这里修改，读写不用改
            float tmp = (float)System.Math.Round(value, 2);
            _x = tmp;
        }
    }
    public float y
    {
        get { return Mathf.Abs(_y) < 0.001f ? 0 : _y; }
        set
        {
            float tmp = (float)System.Math.Round(value, 2);
            _y = tmp;
        }
    }
    public float z
    {
        get { return Mathf.Abs(_z) < 0.001f ? 0 : _z; }
        set
        {
            float tmp = (float)System.Math.Round(value, 2);
            _z = tmp;
        }
    }
}

public class RigidbodyStateInfo
{
    public int _psoID;
    /// <summary>
    /// The per-object lists run side by side. No code here checks that their lengths match.
    /// </summary>
    public List<RYVector3> _velocity = new List<RYVector3>();
    public List<RYVector3> _worldPos = new List<RYVector3>();
    public List<RYVector3> _worldRot = new List<RYVector3>();
    public List<float> _angularVelocity = new List<float>();
}

public class HpInfo
{
    public int atkID;

    public float hp;
    public int dirDeath;
    public List<ContinueDamageInfo> continueDamageList = new List<ContinueDamageInfo>();
}

public class AttackNetInfo
{
    public RYVector3 _stonePos;
    public RYVector3 _dir;
    public float _magnitude;
    public int _monkeyID;
    public List<RYVector3> _propPosList = new List<RYVector3>();
    public List<RYVector3> _propVelocityList = new List<RYVector3>();
    public List<RigidbodyStateInfo> _objList = new List<RigidbodyStateInfo>();
}

public class AttackOverNetInfo
{
    public int _getOneMoreAttackThisAround;
    public int _forceInsProp;
    public int _JuJiTimes;
    public int _hasTuziDeathThisAround;
    public List<RigidbodyStateInfo> _objList = new List<RigidbodyStateInfo>();
    public List<HpInfo> _hpInfoList = new List<HpInfo>();
}
