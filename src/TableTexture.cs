/*
 * Maps an object type, an object id and a state to a texture path.
 */
using System.Collections.Generic;
public class TextureData
{
    public uint id;
    public int objID;
    public int objType;
    public int state;
    public string path;
}

public class TableTexture : DataTableBase<TextureData>
{
    public TableTexture()
        : base()
    {
        _data_dummy = new Dictionary<uint, TextureData>();
    }

    // thread safe singleton
    public static TableTexture Instance
    {
        get { return Singleton<TableTexture>.Instance; }
    }

    /// <summary>
    /// Compares ids only by their last four digits, so objID 20005 finds a row stored as 10005,
    /// while type and state must match exactly. Returns the first match found, or string.Empty.
    /// </summary>
    public string GetTexturePath(ObjType type, int objID, int state)
    {
        foreach (var data in _data_dummy)
        {
            if (data.Value.objID % 10000 == objID % 10000 && data.Value.objType == (int)type && data.Value.state == state)
            {
                return data.Value.path;
            }
        }

        return string.Empty;
    }
}
