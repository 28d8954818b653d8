/*
 * Positional parameter writer: each Write call takes the next counter value and stores its
 * argument under a generated key through the matching ActionSetter setter. Callers pass only
 * values, and the key names follow the call order.
 */
using System;
using UnityEngine;

namespace Monkey
{
class FunctionalSetter : ActionSetter
{
    private int _index;
    private const string DEFAULTNAME = "v_{0}";

    public FunctionalSetter()
    {
        _index = 0;
    }

    public void WriteInt16(Int16 value)
    {
        // The counter rises before formatting, so the first value written is stored as v_1, the
        // second as v_2, and so on; a new instance starts again at v_1.
        _index++;
        SetInt16(string.Format(DEFAULTNAME, _index), value);
    }

    public void WriteInt32(Int32 value)
    {
        _index++;
        SetInt32(string.Format(DEFAULTNAME, _index), value);
    }

    public void WriteInt64(Int64 value)
    {
        _index++;
        SetInt64(string.Format(DEFAULTNAME, _index), value);
    }

    public void WriteBool(bool value)
    {
        _index++;
        SetBool(string.Format(DEFAULTNAME, _index), value);
    }

    public void WriteDateTime(DateTime value)
    {
        _index++;
        SetDateTime(string.Format(DEFAULTNAME, _index), value);
    }

    public void WriteTimeSpan(TimeSpan value)
    {
        _index++;
        SetTimeSpan(string.Format(DEFAULTNAME, _index), value);
    }

    public void WriteFloat(float value)
    {
        _index++;
        SetFloat(string.Format(DEFAULTNAME, _index), value);
    }

    public void WriteDouble(double value)
    {
        _index++;
        SetDouble(string.Format(DEFAULTNAME, _index), value);
    }

    public void WriteString(string value)
    {
        _index++;
        SetString(string.Format(DEFAULTNAME, _index), value);
    }
}
}
