// Stand-in for NGUI's UITable: lays children out in a table; here the class and its reposition callback type.
using UnityEngine;

public class UITable : MonoBehaviour
{
    public delegate void OnReposition();
}
