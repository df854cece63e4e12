using UnityEngine;
#if UNITY_5_0 || UNITY_3_5
#endif

public class IxdevikSDKHelper : SDKParent
{
   
}
