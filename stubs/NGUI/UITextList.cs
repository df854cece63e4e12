// Stand-in for NGUI's UITextList: a scrolling list of text lines; here the class alone.
using UnityEngine;

public class UITextList : MonoBehaviour
{
}
