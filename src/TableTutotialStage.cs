/*
 * A singleton table of DataTutotialStageTabel rows keyed by uint, offering only the lookups
 * DataTableBase provides.
 */
using System.Collections.Generic;

public class TableTutotialStage : DataTableBase<DataTutotialStageTabel>
{
    public TableTutotialStage()
    {
        _data_dummy = new Dictionary<uint, DataTutotialStageTabel>();
    }

    public static TableTutotialStage Instance
    {
        get { return Singleton<TableTutotialStage>.Instance; }
    }
}
