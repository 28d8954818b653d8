/*
 * Singleton elf-level table whose query finds the smallest qualifying level id at or above a given
 * level.
 */
using System.Collections.Generic;

// 小动物经验表.xlsx 
public class TableElfLevel : DataTableBase<DataElfLevel>
{
    public TableElfLevel()
    {
        _data_dummy = new Dictionary<uint, DataElfLevel>();
    }

    public static TableElfLevel Instance
    {
        get { return Singleton<TableElfLevel>.Instance; }
    }


    public int GetNextUpStageLevel(int level)
    {
        int nextLevel = 0;
        // Rows qualify when elfNeed is nonzero and nextLevel is positive; qualifying ids 5, 10 and
        // 15 with level 7 give 10, and no match returns 0.
        foreach (var pair in _data_dummy)
        {
            if ((long)pair.Value.id >= level && pair.Value.elfNeed != 0 && pair.Value.nextLevel > 0)
            {
                if (nextLevel == 0 || (long)pair.Value.id < nextLevel)
                {
                    nextLevel = (int)pair.Value.id;
                }
            }
        }
        return nextLevel;
    }
}
