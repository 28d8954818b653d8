/*
 * Holds inspector references to four bones, a back parent and a bone array.
 */
using UnityEngine;

public class DisplayRopeObj : MonoBehaviour {

    public Transform bone1;
    public Transform bone2;
    public Transform bone3;
    public Transform bone4;
    public Transform tBackParent;

    public Transform[] bones;
}
