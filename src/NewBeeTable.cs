/*
 * Table of newbee guide step records, keyed by step index; NewbeeGuide reads it through the shared
 * Instance.
 */
using System.Collections.Generic;

public class NewBeeTable : DataTableBase<NewBeeRecord>
{
    public NewBeeTable()
    {
        _data_dummy = new Dictionary<uint, NewBeeRecord>();
    }

    public static NewBeeTable Instance
    {
        get { return Singleton<NewBeeTable>.Instance; }
    }
}
