/*
 * Keeps ParticleData rows, each pairing a uint id with a particle file name, exposed through a
 * static Instance property.
 */
using System.Collections.Generic;
public class ParticleData
{
    public uint id;
    public string file_name;
}

public class TableParticle : DataTableBase<ParticleData>
{
    public TableParticle()
        : base()
    {
        _data_dummy = new Dictionary<uint, ParticleData>();
    }

    // thread safe singleton
    public static TableParticle Instance
    {
        get { return Singleton<TableParticle>.Instance; }
    }
}
