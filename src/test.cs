/*
 * Keeps this object's children scrolling as an endless strip: each frame, any child more than half
 * a viewport past the left edge jumps to a new slot at the right end, 115 units beyond the last.
 * On physics steps, two flags request work: sy copies rigidbody state from GameManager's right
 * root into every clone in _newTree, and nee adds one new clone of that root. Each flag is cleared
 * as it is handled, so every request runs once.
 */
using System.Collections.Generic;
using UnityEngine;

public class test : MonoBehaviour {
	int max;
	public List<GameObject> _newTree = new List<GameObject>();
	void Start () {
		// Starts max at the x of the rightmost slot, e.g. 460 for five children.
		max = (transform.childCount - 1)*115;
	}
	

	// Update is called once per frame
	void Update () {


		for (int i = 0;i<transform.childCount; i++)
		{
			if (UICamera.currentCamera.WorldToViewportPoint(transform.GetChild(i).transform.position).x < - 0.5f)
			{
				Vector3 pos = transform.GetChild (i).localPosition;
				// Grows max before placing the child, so the child lands one step past the
				// previous rightmost: 460 becomes 575.
				max += 115;
				transform.GetChild(i).localPosition = new Vector3(max,pos.y,pos.z);

			}
		}
	}

	private bool nee;
	private bool sy;
	private void FixedUpdate ()
    {
        if (sy)
        {
            sy = false;
            foreach (var item in _newTree)
            {
                SyncPhy(item);
            }
        }
		if (nee)
        {
            InstNewTree();
			nee = false;
		}
	}

	void SyncPhy(GameObject newTree)
    {
        // For each ObjIndex under the original root, finds the clone's ObjIndex with the same
        // posID and copies state between their Rigidbody2D arrays by index, so both need the same
        // body order and the original's array at least as long as the clone's.
        foreach (var ori in GameManager.Instance._rightRoot.GetComponentsInChildren<ObjIndex>())
        {
            foreach (var item in newTree.GetComponentsInChildren<ObjIndex>())
            {
                if (item.posID.CompareTo(ori.posID) == 0)
                {
                    var childrenNtree = item.GetComponentsInChildren<Rigidbody2D>();
                    var childrenOri = ori.GetComponentsInChildren<Rigidbody2D>();

                    for (int i = 0; i < childrenNtree.Length; ++i)
                    {
                        var ntreeChild = childrenNtree[i] as Rigidbody2D;
                        var oriChild = childrenOri[i] as Rigidbody2D;
                        // Bodies at or below DownBoard are skipped, so the clone's matching body
                        // keeps its own state.
                        if (oriChild.position.y <= GameDefines.DownBoard)
                            continue;
                        Vector2 vec2 = Vector2.zero;
                        Vector3 vec3 = Vector3.zero;
                        vec2.x = oriChild.velocity.x;
                        vec2.y = oriChild.velocity.y;
                        ntreeChild.velocity = vec2;
                        vec3.x = oriChild.position.x;
                        vec3.y = oriChild.position.y;
                        ntreeChild.position = vec3;
                        vec3.x = oriChild.rotation;
                        ntreeChild.rotation = vec3.x;
                        ntreeChild.angularVelocity = oriChild.angularVelocity;
                    }
                    // Stops after the first match for this original.
                    break;
                }
            }
        }
    }

    void InstNewTree()
    {
        // The clone is moved to the root's world position, activated and stored so later sync
        // requests include it.
        var gameObj = GameObject.Instantiate<GameObject>(GameManager.Instance._rightRoot);
        gameObj.transform.position = GameManager.Instance._rightRoot.transform.position;
        gameObj.gameObject.SetActive(true);
        _newTree.Add(gameObj);
	}
}
