using System;
using System.Net.Sockets;
using UnityEngine;
// ReSharper disable CheckNamespace
public static class NetReaderExtension // ReSharper restore CheckNamespace
{
    /// <summary>
    /// 读取一个Int16
    /// </summary>
    /// <param name="reader">NetReader</param>
    /// <returns></returns>
    public static short ReadInt16(this NetReader reader)
    {
        // Each call consumes the next value from the reader, so calls must follow the field order
        // of the message.
        return reader.getShort();
    }

    /// <summary>
    /// 读取一个Int32
    /// </summary>
    /// <param name="reader">NetReader</param>
    /// <returns></returns>
    public static int ReadInt32(this NetReader reader)
    {
        return reader.getInt();
    }

    /// <summary>
    /// 读取一个Int64
    /// </summary>
    /// <param name="reader">NetReader</param>
    /// <returns></returns>
    public static long ReadInt64(this NetReader reader)
    {
        return reader.getLong();
    }

    /// <summary>
    /// 读取一个Bool
    /// </summary>
    /// <param name="reader">NetReader</param>
    /// <returns></returns>
    public static bool ReadBool(this NetReader reader)
    {
        // Reads one byte. Any value above zero is true.
        return reader.getByte() > 0;
    }

    /// <summary>
    /// 读取一个Float
    /// </summary>
    /// <param name="reader">NetReader</param>
    /// <returns></returns>
    public static float ReadFloat(this NetReader reader)
    {
        return reader.getFloat();
    }

    /// <summary>
    /// 读取一个Double
    /// </summary>
    /// <param name="reader">NetReader</param>
    /// <returns></returns>
    public static double ReadDouble(this NetReader reader)
    {
        return reader.getDouble();
    }

    /// <summary>
    /// 读取一个字符串
    /// </summary>
    /// <param name="reader">NetReader</param>
    /// <returns></returns>
    public static string ReadString(this NetReader reader)
    {
        return reader.readString();
    }

    public static DateTime ReadDateTime(this NetReader reader)
    {
        // The long is taken as DateTime ticks with unspecified Kind. Values outside the DateTime
        // range throw ArgumentOutOfRangeException.
        return new DateTime(reader.getLong());
    }

    public static TimeSpan ReadTimeSpan(this NetReader reader)
    {
        // The long is TimeSpan ticks, so 10,000,000 is one second.
        return new TimeSpan(reader.getLong());
    }

}
