/*
 * Stores formation rows keyed by uint, each holding float arrays of rope lengths and board
 * lengths, with no helpers beyond the base table.
 */
using System.Collections.Generic;
public class DataFormation
{
    public uint id;
    public float[] rope_length;
    public float[] board_length;
}

public class TableFormation : DataTableBase<DataFormation>
{
    public TableFormation()
        : base()
    {
        _data_dummy = new Dictionary<uint, DataFormation>();
    }

    // thread safe singleton
    public static TableFormation Instance
    {
        get { return Singleton<TableFormation>.Instance; }
    }
}
