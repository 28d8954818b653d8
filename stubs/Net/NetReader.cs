// Stand-in for the client network library: NetReader, the sequential reader of a reply (layout in Net.cs).
using System;
using System.Buffers.Binary;
using System.IO;
using System.Text;

/// <summary>Reads a reply body: the head in the constructor, then each getter the next field in order.</summary>
public class NetReader
{
    readonly byte[] data;
    int pos;
    int depth;

    public NetReader(byte[] body)
    {
        data = body;
        PackageHead head = new PackageHead();
        head.StatusCode = getInt();
        head.Description = readString();
        head.ActionId = getInt();
        head.MsgId = getInt();
        Head = head;
    }

    public PackageHead Head { get; private set; }

    /// <summary>Bytes not read yet.</summary>
    public int Remaining { get { return data.Length - pos; } }

    public int getInt() { return BinaryPrimitives.ReadInt32LittleEndian(take(4)); }
    public long getLong() { return BinaryPrimitives.ReadInt64LittleEndian(take(8)); }
    public short getShort() { return BinaryPrimitives.ReadInt16LittleEndian(take(2)); }
    public byte getByte() { return take(1)[0]; }
    public float getFloat() { return BinaryPrimitives.ReadSingleLittleEndian(take(4)); }
    public double getDouble() { return BinaryPrimitives.ReadDoubleLittleEndian(take(8)); }

    public string readString()
    {
        int n = getInt();
        if (n < 0) throw new InvalidDataException("negative string length " + n);
        return Encoding.UTF8.GetString(take(n));
    }

    /// <summary>Marks the start of a record; reads nothing (the count before the loop is a plain getInt).</summary>
    public void recordBegin()
    {
        depth++;
    }

    /// <summary>Marks the end of a record; reads nothing.</summary>
    public void recordEnd()
    {
        if (depth == 0) throw new InvalidOperationException("recordEnd without recordBegin");
        depth--;
    }

    ReadOnlySpan<byte> take(int n)
    {
        if (n > data.Length - pos)
            throw new EndOfStreamException(string.Format("reply of action {0} ends at byte {1}, {2} more wanted", Head == null ? 0 : Head.ActionId, pos, n));
        ReadOnlySpan<byte> s = new ReadOnlySpan<byte>(data, pos, n);
        pos += n;
        return s;
    }
}
