/*
 * Maps a friend-invite count onto chest tiers. Each row holds a min and a max bound, and a max of
 * -1 marks an open-ended last tier. Every method copies the table values into a list and walks
 * them in that order, so a chest's number is its list position plus one.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DataFriendsInvateChest
{
    public uint id;
    public int min;
    public int max;
    public string pack_details;
}

public class TableFriendsInvateChest : DataTableBase<DataFriendsInvateChest>
{

    public TableFriendsInvateChest()
    {
        _data_dummy = new Dictionary<uint, DataFriendsInvateChest>();
    }

    public static TableFriendsInvateChest Instance
    {
        get
        {
            return Singleton<TableFriendsInvateChest>.Instance;
        }
    }
    /// <param name="total">results counts</param>
    /// <param name="cur">current progress value</param>
    /// <param name="thresold">progress max value</param>
    /// <param name="openchestCount">current chest number</param>
    public void RefCurrentValueAndThreshold(int total, ref int cur, ref int thresold, ref int openchestCount)
    {
        // Example with rows [0,5) and [5,10): a total of 7 skips the first row and sets cur to 2,
        // thresold to 5 and openchestCount to 2. If no row matches, the ref arguments keep their
        // incoming values.
        List<DataFriendsInvateChest> list = new List<DataFriendsInvateChest>(this._data_dummy.Values);

        for (int i = 0; i < list.Count; i++)
        {
            if (list[i].min <= total && total < list[i].max)
            {
                cur = total - list[i].min;
                thresold = list[i].max - list[i].min;
                openchestCount = i + 1;
                return;
            }

            if (list[i].min <= total && list[i].max == -1)
            {
                // An open-ended tier reports -1 for both values instead of a progress range.
                cur = -1;
                thresold = -1;
                openchestCount = i + 1;
                return;
            }
        }
    }   
    public int RefToGetNextChest(int total)
    {
        List<DataFriendsInvateChest> list = new List<DataFriendsInvateChest>(this._data_dummy.Values);

        for (int i = 0; i < list.Count; i++)
        {
            if (list[i].min <= total && total < list[i].max)
            {
                // Returns the size of the tier that contains total. An open-ended tier or no match
                // gives 0, because total < -1 never holds.
                return list[i].max - list[i].min;
            }
        }
        return 0;
    }
    /// <summary>
    /// Progress towards a chest, counting a reached max as full
    /// </summary>
    /// <param name="total">results counts</param>
    /// <param name="cur">current progress value</param>
    /// <param name="thresold">progress max value</param>
    /// <param name="curOpenChestIdx">current chest number</param>
    public void RefCurrentValueAndThresholdGain(int total, ref int cur, ref int thresold, ref int curOpenChestIdx)
    {
        List<DataFriendsInvateChest> list = new List<DataFriendsInvateChest>(this._data_dummy.Values);

        for (int i = 0; i < list.Count; i++)
        {
            if (list[i].min <= total && total < list[i].max)
            {
                cur = total - list[i].min;
                thresold = list[i].max - list[i].min;
                curOpenChestIdx = i + 1;
                return;
            }

            // A total equal to this row's max shows this chest as full. With rows [5,10) and
            // [10,15), a total of 10 fails the first check on row one, then sets cur 5, thresold 5
            // and index 1 before row two is reached.
            if (total == list[i].max)
            {
                cur = list[i].max - list[i].min;
                thresold = list[i].max - list[i].min;
                curOpenChestIdx = i + 1;
                return;
            }

            if (list[i].min <= total && list[i].max == -1)
            {
                cur = -1;
                thresold = -1;
                curOpenChestIdx = i + 1;
                return;
            }
        }
    }
}
