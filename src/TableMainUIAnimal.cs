using System.Collections.Generic;

public class TableMainUIAnimal : DataTableBase<DataMainUIAnimal>
{
    public TableMainUIAnimal()
    {
        _data_dummy = new Dictionary<uint, DataMainUIAnimal>();
    }

    public static TableMainUIAnimal Instance
    {
        get { return Singleton<TableMainUIAnimal>.Instance; }
    }

    /// <summary>
    /// One of the animal's lines, picked at random; empty when the animal has none.
    /// </summary>
    public string GetTextByID(int animalID)
    {
        DataMainUIAnimal data = GetData(animalID);
        if (data == null || data.text_ids == null || data.text_ids.Length == 0)
        {
            return string.Empty;
        }
        return Util.GetLanguageStr(data.text_ids[UnityEngine.Random.Range(0, data.text_ids.Length)]);
    }
}
