/*
 * A lazily located singleton component that builds a fresh material from the Item template for
 * each request. It assigns that material a texture loaded from a resource path, which is looked up
 * by object type, id and state.
 */
using UnityEngine;
using System.Collections.Generic;

public class MaterialManager : MonoBehaviour
{
    public Material Item;

    private Dictionary<int, Material> _boardMaterialDic = new Dictionary<int, Material>();
    private Dictionary<int, Material> _ropeMaterialDic = new Dictionary<int, Material>();

    private static MaterialManager _instance;
    public static MaterialManager Instance
    {
        get 
        {
            // The first access looks for an existing MaterialManager in the scene. Failing that,
            // it attaches one to the main camera's GameObject, so a camera tagged MainCamera must
            // exist at that point.
            if (_instance == null)
            {
                _instance = FindObjectOfType<MaterialManager>();
                if (_instance == null)
                {
                    _instance = Camera.main.gameObject.AddComponent<MaterialManager>();
                }
            }

            return _instance;
        }
    }

    public Material GetMaterial(ObjType type, int id, int state)
    {
        Dictionary<int, Material> tmpDic = _boardMaterialDic;

        if(type == ObjType.Board)
        {
            tmpDic = _boardMaterialDic;
        }
        else if(type == ObjType.Rope)
        {
            tmpDic = _ropeMaterialDic;
        }
        else
        {
            // Types other than Board and Rope are only logged; the method still goes on to look up
            // a texture path for them.
            LogManager.LogError("Worry type : " + type.ToString());
        }

        // A new copy of the template is made on every call, so materials are never shared between
        // callers.
        Material mat = new Material(Item);

        string resPath = TableTexture.Instance.GetTexturePath(type, id, state);

        // An empty path is treated as missing data, and the caller gets null instead of a
        // material.
        if(resPath == string.Empty)
        {
            LogManager.LogError("Data Error!");
            return null;
        }

        // Resources.Load returns null for a missing asset, and the as cast gives null for a
        // non-texture asset, leaving the material untextured.
        Texture2D tex = Resources.Load(resPath) as Texture2D;

        mat.mainTexture = tex;

        return mat;
    }
}
