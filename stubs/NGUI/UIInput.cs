// Stand-in for NGUI's UIInput: an input field; here the class and its validation delegate.
using UnityEngine;

public class UIInput : MonoBehaviour
{
    public delegate char OnValidate(string text, int charIndex, char addedChar);
}
