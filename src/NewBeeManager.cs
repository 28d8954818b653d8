using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The tutorial's hand markers on screens after the guide: a marker shows until the server has
/// its step in the account's finished list (PlayerData.newbeeFinishList, filled by 2094 and 2073).
/// </summary>
public class NewBeeManager : SystemBasis<NewBeeManager>
{
    public int MISSION_NEWBEE = 90000;

    private Dictionary<int, Transform> _prefabs = new Dictionary<int, Transform>();

    /// <summary>
    /// Hides the marker at once, then asks the server for the finished steps (id 0 marks none) and
    /// shows it only while the step is still open.
    /// </summary>
    public void ServerCheckNewBeePrefabActive(Transform prefab, int id)
    {
        if (prefab == null)
        {
            return;
        }
        prefab.gameObject.SetActive(false);
        if (PlayerData.Instance.isNewbeeFinished(id))
        {
            return;
        }
        _prefabs[id] = prefab;
        NetManager.Instance.RequestCancelNewBee(0, delegate
        {
            RefreshPrefab(id);
        });
    }

    /// <summary>
    /// The step is done: the server stores it and answers with the finished list, which hides the
    /// marker. A step already finished sends nothing.
    /// </summary>
    public void ServerCancelNewBee(int id)
    {
        if (PlayerData.Instance.isNewbeeFinished(id))
        {
            RefreshPrefab(id);
            return;
        }
        PlayerData.Instance.SetNewbeeFinish(id);
        RefreshPrefab(id);
        NetManager.Instance.RequestCancelNewBee(id, null);
    }

    /// <summary>
    /// A daily tutorial task done on the client (e.g. 80000, the first shop purchase) is reported
    /// once; the reply marks it finished.
    /// </summary>
    public void CheckNeeBee(int id)
    {
        if (PlayerData.Instance.isNewbeeFinished(id))
        {
            return;
        }
        NetManager.Instance.RequestCheckShowNewBee(id);
    }

    private void RefreshPrefab(int id)
    {
        Transform prefab;
        if (!_prefabs.TryGetValue(id, out prefab))
        {
            return;
        }
        // The screen may have closed while the request was out.
        if (prefab == null)
        {
            _prefabs.Remove(id);
            return;
        }
        prefab.gameObject.SetActive(!PlayerData.Instance.isNewbeeFinished(id));
    }
}
