/*
 * Typed setters that all store into the inherited ActionParam indexer. Each value keeps its own
 * type except where it is converted: bool becomes 1 or 0, and DateTime and TimeSpan become their
 * tick counts as long.
 */
using System;

public class ActionSetter : ActionParam
{
    public const string SPLITEKEY = "";

    public void SetInt16(string key, short value)
    {
        this[key] = value;
    }

    public void SetInt32(string key, int value)
    {
        this[key] = value;
    }

    public void SetInt64(string key, long value)
    {
        this[key] = value;
    }

    public void SetBool(string key, bool value)
    {
        // DefaultAction.SendParameter later sends values with ToString, so true goes out as "1".
        this[key] = value ? 1 : 0;
    }

    public void SetDateTime(string key, DateTime value)
    {
        this[key] = value.Ticks;
    }

    public void SetTimeSpan(string key, TimeSpan value)
    {
        this[key] = value.Ticks;
    }

    public void SetFloat(string key, float value)
    {
        this[key] = value;
    }

    public void SetDouble(string key, double value)
    {
        this[key] = value;
    }

    public void SetByte(string key, byte value)
    {
        this[key] = value;
    }

    public void SetUInt16(string key, UInt16 value)
    {
        this[key] = value;
    }

    public void SetUInt32(string key, UInt32 value)
    {
        this[key] = value;
    }

    public void SetUInt64(string key, UInt64 value)
    {
        this[key] = value;
    }

    public void SetString(string key, string value)
    {
        this[key] = value;
    }
}
