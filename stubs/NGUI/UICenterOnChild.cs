// Stand-in for NGUI's UICenterOnChild: centres a scroll view on a child; here the class and its callback type.
using UnityEngine;

public class UICenterOnChild : MonoBehaviour
{
    public delegate void OnCenterCallback(GameObject centeredObject);
}
