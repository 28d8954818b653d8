/*
 * Stores and reads arrays, a Vector3 and lists of simple objects as single strings in
 * ObscuredPrefs, with each element or row separated by a delimiter character. Each setter flattens
 * its values into one string and writes it under the key. Each getter checks HasKey, splits the
 * stored string and converts the parts back. Nothing records the element type or count, so a value
 * must be read back with the getter that matches its setter and, for strings and lists, with the
 * same separators. The overloads that take a default value and size build a filled array only when
 * the key is absent.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

public static class PlayerPrefsX
{
    public static bool SetVector3(string key, Vector3 vector)
    {
        // The vector is stored as a three-element float array, so GetFloatArray on the same key
        // returns {x, y, z}.
        return SetFloatArray(key, new float[] { vector.x, vector.y, vector.z });
    }

    public static Vector3 GetVector3(string key)
    {
        float[] values = GetFloatArray(key);
        // This covers a missing key, because GetFloatArray then returns an empty array. Elements
        // past the third are ignored.
        if (values.Length < 3)
        {
            return Vector3.zero;
        }
        return new Vector3(values[0], values[1], values[2]);
    }

    public static bool SetBoolArray(string key, params bool[] boolArray)
    {
        // An empty array writes nothing and reports failure. A null array throws here instead of
        // returning false.
        if (boolArray.Length == 0)
        {
            return false;
        }
        StringBuilder builder = new StringBuilder();
        // The loop stops one element short so that the last value is appended without a trailing
        // '|'. For example, {true, false} becomes "True|False".
        for (int i = 0; i < boolArray.Length - 1; ++i)
        {
            builder.Append(boolArray[i]).Append("|");
        }
        builder.Append(boolArray[boolArray.Length - 1]);
        try
        {
            ObscuredPrefs.SetString(key, builder.ToString());
        }
        catch (Exception)
        {
            // Any exception from ObscuredPrefs.SetString is swallowed and reported only as false.
            return false;
        }
        return true;
    }

    public static bool[] GetBoolArray(string key)
    {
        if (ObscuredPrefs.HasKey(key))
        {
            string[] parts = ObscuredPrefs.GetString(key).Split('|');
            bool[] values = new bool[parts.Length];
            for (int i = 0; i < parts.Length; ++i)
            {
                // Convert.ToBoolean accepts the "True"/"False" text that bool.ToString produces.
                // Any other part throws FormatException.
                values[i] = Convert.ToBoolean(parts[i]);
            }
            return values;
        }
        return new bool[0];
    }

    public static bool[] GetBoolArray(string key, bool defaultValue, int defaultSize)
    {
        if (ObscuredPrefs.HasKey(key))
        {
            // When the key exists, the stored array is returned as is, even if its length differs
            // from defaultSize.
            return GetBoolArray(key);
        }
        // A negative defaultSize throws OverflowException when the array is allocated.
        bool[] values = new bool[defaultSize];
        for (int i = 0; i < defaultSize; ++i)
        {
            values[i] = defaultValue;
        }
        return values;
    }

    public static bool SetIntArray(string key, params int[] intArray)
    {
        if (intArray.Length == 0)
        {
            return false;
        }
        StringBuilder builder = new StringBuilder();
        for (int i = 0; i < intArray.Length - 1; ++i)
        {
            // Integers are written in decimal. For example, {5, -2, 10} is stored as "5|-2|10".
            builder.Append(intArray[i]).Append("|");
        }
        builder.Append(intArray[intArray.Length - 1]);
        try
        {
            ObscuredPrefs.SetString(key, builder.ToString());
        }
        catch (Exception)
        {
            return false;
        }
        return true;
    }

    public static int[] GetIntArray(string key)
    {
        if (ObscuredPrefs.HasKey(key))
        {
            string[] parts = ObscuredPrefs.GetString(key).Split('|');
            int[] values = new int[parts.Length];
            for (int i = 0; i < parts.Length; ++i)
            {
                // Convert.ToInt32 throws on text that is not a valid Int32, such as an empty part
                // produced by a stray '|'.
                values[i] = Convert.ToInt32(parts[i]);
            }
            return values;
        }
        return new int[0];
    }

    public static int[] GetIntArray(string key, int defaultValue, int defaultSize)
    {
        if (ObscuredPrefs.HasKey(key))
        {
            return GetIntArray(key);
        }
        int[] values = new int[defaultSize];
        for (int i = 0; i < defaultSize; ++i)
        {
            values[i] = defaultValue;
        }
        return values;
    }

    public static bool SetFloatArray(string key, params float[] floatArray)
    {
        if (floatArray.Length == 0)
        {
            return false;
        }
        StringBuilder builder = new StringBuilder();
        for (int i = 0; i < floatArray.Length - 1; ++i)
        {
            // StringBuilder.Append(float) formats with the current culture, and Convert.ToSingle
            // in GetFloatArray parses with the current culture. Values round-trip only while that
            // culture stays the same.
            builder.Append(floatArray[i]).Append("|");
        }
        builder.Append(floatArray[floatArray.Length - 1]);
        try
        {
            ObscuredPrefs.SetString(key, builder.ToString());
        }
        catch (Exception)
        {
            return false;
        }
        return true;
    }

    public static float[] GetFloatArray(string key)
    {
        if (ObscuredPrefs.HasKey(key))
        {
            string[] parts = ObscuredPrefs.GetString(key).Split('|');
            float[] values = new float[parts.Length];
            for (int i = 0; i < parts.Length; ++i)
            {
                values[i] = Convert.ToSingle(parts[i]);
            }
            return values;
        }
        return new float[0];
    }

    public static float[] GetFloatArray(string key, float defaultValue, int defaultSize)
    {
        if (ObscuredPrefs.HasKey(key))
        {
            return GetFloatArray(key);
        }
        float[] values = new float[defaultSize];
        for (int i = 0; i < defaultSize; ++i)
        {
            values[i] = defaultValue;
        }
        return values;
    }

    public static bool SetStringArray(string key, char separator, params string[] stringArray)
    {
        if (stringArray.Length == 0)
        {
            return false;
        }
        try
        {
            // No escaping is done. An element that contains the separator comes back as extra
            // elements when it is split on read.
            ObscuredPrefs.SetString(key, string.Join(separator.ToString(), stringArray));
        }
        catch (Exception)
        {
            return false;
        }
        return true;
    }

    public static bool SetStringArray(string key, params string[] stringArray)
    {
        // Uses '\n' as the separator, which matches the GetStringArray overloads that take no
        // separator.
        return SetStringArray(key, '\n', stringArray);
    }

    public static bool SetList<T>(string key, char separator0, char separator1, List<T> datalist)
    {
        // Each element becomes one row made of the values of its type's public fields, and rows
        // are later joined with separator0.
        string[] rows = new string[datalist.Count];
        string row = string.Empty;
        for (int i = 0; i < datalist.Count; ++i)
        {
            FieldInfo[] fields = datalist[i].GetType().GetFields();
            row = string.Empty;
            for (int j = 0; j < fields.Length; ++j)
            {
                // Each field value is turned into text with ToString, so a null field value throws
                // here.
                string value = fields[j].GetValue(datalist[i]).ToString();
                if (j > 0)
                {
                    // Every field after the first is preceded by separator1 when it is passed to
                    // Util.ConcatString together with the row built so far.
                    row = Util.ConcatString(new object[] { row, separator1, value });
                }
                else
                {
                    row = Util.ConcatString(new object[] { row, value });
                }
            }
            rows[i] = row;
        }
        // The result of SetStringArray is ignored. An empty list writes nothing, yet this method
        // still returns true.
        SetStringArray(key, separator0, rows);
        return true;
    }

    public static List<T> GetList<T>(string key, char separator0, char separator1) where T : class, new()
    {
        // A missing key yields no rows, so the result is an empty list.
        string[] rows = GetStringArray(key, separator0);
        string[] cells;
        List<T> result = new List<T>();
        Type type = typeof(T);
        for (int i = 0; i < rows.Length; ++i)
        {
            // Cells are matched to fields by position, so the field order from GetFields must be
            // the same as when SetList wrote the row. A row with fewer cells than fields throws
            // IndexOutOfRangeException.
            FieldInfo[] fields = type.GetFields();
            cells = rows[i].Split(separator1);
            T item = new T();
            for (int j = 0; j < fields.Length; ++j)
            {
                object value = null;
                Type fieldType = fields[j].FieldType;
                // Only int, string, long, bool and float fields are parsed. A field of any other
                // type is given null.
                if (fieldType == typeof(int))
                {
                    value = int.Parse(cells[j]);
                }
                else if (fieldType == typeof(string))
                {
                    value = cells[j];
                }
                else if (fieldType == typeof(long))
                {
                    value = long.Parse(cells[j]);
                }
                else if (fieldType == typeof(bool))
                {
                    value = bool.Parse(cells[j]);
                }
                else if (fieldType == typeof(float))
                {
                    value = float.Parse(cells[j]);
                }
                fields[j].SetValue(item, value);
            }
            result.Add(item);
        }
        return result;
    }

    public static string[] GetStringArray(string key, char separator)
    {
        if (ObscuredPrefs.HasKey(key))
        {
            // The caller's separator must be the one used when the value was written. This
            // overload has no default-filled array for a missing key.
            return ObscuredPrefs.GetString(key).Split(separator);
        }
        return new string[0];
    }

    public static string[] GetStringArray(string key)
    {
        if (ObscuredPrefs.HasKey(key))
        {
            return ObscuredPrefs.GetString(key).Split('\n');
        }
        return new string[0];
    }

    public static string[] GetStringArray(string key, char separator, string defaultValue, int defaultSize)
    {
        if (ObscuredPrefs.HasKey(key))
        {
            return ObscuredPrefs.GetString(key).Split(separator);
        }
        // Reached only for a missing key. The result has defaultSize copies of defaultValue.
        string[] values = new string[defaultSize];
        for (int i = 0; i < defaultSize; ++i)
        {
            values[i] = defaultValue;
        }
        return values;
    }

    public static string[] GetStringArray(string key, string defaultValue, int defaultSize)
    {
        return GetStringArray(key, '\n', defaultValue, defaultSize);
    }
}
