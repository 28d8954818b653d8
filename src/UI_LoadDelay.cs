using UnityEngine;

/// <summary>
/// The waiting indicator shown while the login scene loads its tables or the update checks run.
/// </summary>
public class UI_LoadDelay : MonoBehaviour
{
    public void SetActivity(bool active)
    {
        gameObject.SetActive(active);
    }
}
