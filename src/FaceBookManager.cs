using UnityEngine;
#if UNITY_ANDROID || UNITY_IOS
using Facebook.Unity;
#endif


public class FaceBookManager : SystemBasis<FaceBookManager>
{
    public FaceBookManager()
    {
    }
}
