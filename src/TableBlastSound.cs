/*
 * Keeps sound rows keyed by uint, each giving a main file name, an extra file name and a volume,
 * exposed through a static Instance property.
 */
using System.Collections.Generic;
public class SoundRecord
{
    public uint id;
    public string file_name;
    public string file_name_addition;
    public float volume;
}

public class SoundTable : DataTableBase<SoundRecord>
{
    public SoundTable()
        : base()
    {
        _data_dummy = new Dictionary<uint, SoundRecord>();
    }

    // thread safe singleton
    public static SoundTable Instance
    {
        get { return Singleton<SoundTable>.Instance; }
    }
}
