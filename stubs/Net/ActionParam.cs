// Stand-in for the client network library: ActionParam (request parameters) and ActionResult (decoded reply), ordered key/value maps.
using System;
using System.Collections.Generic;
using System.Globalization;

/// <summary>Parameters of a request: values under string keys, kept in the order first set.</summary>
public class ActionParam
{
    readonly List<KeyValuePair<string, object>> items = new List<KeyValuePair<string, object>>();

    public object this[string key]
    {
        get
        {
            int i = indexOf(key);
            return i < 0 ? null : items[i].Value;
        }
        set
        {
            int i = indexOf(key);
            if (i < 0)
                items.Add(new KeyValuePair<string, object>(key, value));
            else
                items[i] = new KeyValuePair<string, object>(key, value);
        }
    }

    /// <summary>The value under key converted to T (numbers and strings convert either way); default(T) when absent.</summary>
    public T Get<T>(string key)
    {
        return Convert<T>(this[key]);
    }

    public KeyValuePair<string, object>[] ToArray()
    {
        return items.ToArray();
    }

    int indexOf(string key)
    {
        for (int i = 0; i < items.Count; i++)
            if (items[i].Key == key) return i;
        return -1;
    }

    internal static T Convert<T>(object value)
    {
        if (value == null) return default(T);
        if (value is T) return (T)value;
        Type t = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
        if (t == typeof(string)) return (T)(object)System.Convert.ToString(value, CultureInfo.InvariantCulture);
        if (t.IsEnum)
        {
            if (value is string) return (T)Enum.Parse(t, (string)value);
            return (T)Enum.ToObject(t, System.Convert.ToInt64(value, CultureInfo.InvariantCulture));
        }
        if (value is Enum) value = System.Convert.ToInt64(value, CultureInfo.InvariantCulture);
        return (T)System.Convert.ChangeType(value, t, CultureInfo.InvariantCulture);
    }
}

/// <summary>What an action decoded from a reply: fields under string keys (records as ActionResult[]), or one whole value.</summary>
public class ActionResult : ActionParam
{
    /// <summary>Result kinds; FIRST is the first (1).</summary>
    public enum RetType
    {
        FIRST = 1
    }

    public ActionResult()
    {
    }

    public ActionResult(object value)
    {
        Value = value;
    }

    /// <summary>The whole value given to the constructor (null for a key/value result).</summary>
    public object Value { get; private set; }
}
