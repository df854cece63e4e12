// Stand-in for NGUI's UIToggle: a checkbox; here the class and its validation delegate.
using UnityEngine;

public class UIToggle : MonoBehaviour
{
    public delegate bool Validate(bool choice);
}
