/*
 * Keeps its object visible only while the spring event has time left, checking in Awake and again
 * each time the tables finish loading.
 */
using UnityEngine;

public class RYSprintEvent : MonoBehaviour
{
    void Awake()
    {
        gameObject.SetActive(Util.GetSpringEventRestTime() > 0);
    }

    /// <summary>
    /// The listener exists only while the object is enabled.
    /// </summary>
    void OnEnable()
    {
        SystemBasis<EventManager>.Instance.RegisterEvent(EventID.EID_LoadTableComplete, LoadTableSuccess);
    }

    void OnDisable()
    {
        SystemBasis<EventManager>.Instance.UnregisterEvent(EventID.EID_LoadTableComplete, LoadTableSuccess);
    }

    void LoadTableSuccess(EventParam p)
    {
        gameObject.SetActive(Util.GetSpringEventRestTime() > 0);
    }
}
