using UnityEngine;

/// <summary>
/// Identifiers read by other components. EnemyAI matches shooters and network states by posID.
/// </summary>
public class ObjIndex : MonoBehaviour 
{
    // Type id
    public int typeID;

    // Position id
    public int posID;
}
