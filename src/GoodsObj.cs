/*
 * Unity component storing a type id, a key id and a BeReplacedType, Animal by default.
 */
using UnityEngine;

public class GoodsObj :MonoBehaviour
{
    public int typeID;
    public string keyID;
    public BeReplacedType beReplacedType = BeReplacedType.Animal;
}
