using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Battle particle effects by TableParticle id. Each effect is a copy of the prefab named by the
/// table row (loaded through ResourceManager under ResPath.Particle) and is known by an int handle;
/// handle 0 means "no effect". Effects made without loop end by themselves after EFFECT_LIFETIME.
/// </summary>
public class ParticleManager : SystemBasis<ParticleManager>
{
    /// <summary>
    /// Named ids of TableParticle rows that the code refers to by name.
    /// </summary>
    public enum ParticleName
    {
        武器消失 = 145,
        龙宝宝燃烧 = 196,
        石子锁定技能 = 197,
    }

    public const float EFFECT_LIFETIME = 2f;

    private int _nextHandle = 1;
    private Dictionary<int, GameObject> _effects = new Dictionary<int, GameObject>();

    /// <summary>
    /// Creates effect id on trans. follow: the effect becomes a child of trans and moves with it.
    /// loop: it lasts until EndParticleEffect (otherwise EFFECT_LIFETIME). alignRotation: it takes
    /// trans's rotation (otherwise none). Returns the handle, or 0 when trans is gone.
    /// </summary>
    public int CreateParticleEffect(Transform trans, int id, bool follow = false, bool loop = false, bool alignRotation = false)
    {
        if (trans == null)
        {
            return 0;
        }
        Quaternion rot = alignRotation ? trans.rotation : Quaternion.identity;
        GameObject go = Spawn(id, trans.position, rot);
        if (go == null)
        {
            return 0;
        }
        if (follow)
        {
            go.transform.SetParent(trans, true);
        }
        if (!loop)
        {
            Object.Destroy(go, EFFECT_LIFETIME);
        }
        CleanEnded();
        int handle = _nextHandle++;
        _effects[handle] = go;
        return handle;
    }

    /// <summary>
    /// A one-shot effect at a world position and rotation (Euler angles); it ends by itself.
    /// </summary>
    public GameObject CreateParticleEffect(Vector3 position, Vector3 eulerAngles, int id, bool loop = false)
    {
        GameObject go = Spawn(id, position, Quaternion.Euler(eulerAngles));
        if (go != null && !loop)
        {
            Object.Destroy(go, EFFECT_LIFETIME);
        }
        return go;
    }

    public GameObject CreateParticleEffect(Vector3 position, Vector3 eulerAngles, int id, bool follow, bool loop, bool alignRotation)
    {
        return CreateParticleEffect(position, eulerAngles, id, loop);
    }

    public GameObject GetParticleByID(int handle)
    {
        GameObject go;
        if (_effects.TryGetValue(handle, out go) && go)
        {
            return go;
        }
        return null;
    }

    public void EndParticleEffect(int handle)
    {
        GameObject go;
        if (_effects.TryGetValue(handle, out go))
        {
            _effects.Remove(handle);
            if (go)
            {
                Object.Destroy(go);
            }
        }
    }

    /// <summary>
    /// Leaves the effect where it is (no longer following its target) and lets it fade out.
    /// </summary>
    public void UnSyncAndDeleteParticle(int handle)
    {
        GameObject go;
        if (_effects.TryGetValue(handle, out go))
        {
            _effects.Remove(handle);
            if (go)
            {
                go.transform.SetParent(null, true);
                Object.Destroy(go, EFFECT_LIFETIME);
            }
        }
    }

    public void Clear()
    {
        foreach (GameObject go in _effects.Values)
        {
            if (go)
            {
                Object.Destroy(go);
            }
        }
        _effects.Clear();
    }

    private GameObject Spawn(int id, Vector3 position, Quaternion rotation)
    {
        ParticleData data = TableParticle.Instance.GetMap().ContainsKey((uint)id) ? TableParticle.Instance.GetData(id) : null;
        string name = (data != null && !string.IsNullOrEmpty(data.file_name)) ? data.file_name : "Particle_" + id;
        GameObject go = SystemBasis<ResourceManager>.Instance.GetResource<GameObject>(name, true, ResPath.Particle);
        if (go == null)
        {
            return null;
        }
        go.transform.position = position;
        go.transform.rotation = rotation;
        return go;
    }

    private void CleanEnded()
    {
        List<int> ended = new List<int>();
        foreach (KeyValuePair<int, GameObject> kv in _effects)
        {
            if (!kv.Value)
            {
                ended.Add(kv.Key);
            }
        }
        foreach (int handle in ended)
        {
            _effects.Remove(handle);
        }
    }
}
