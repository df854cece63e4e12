// Stand-in for NGUI's UICamera: the UI event camera; here only its delegate types, touch record and isOverUI.
using UnityEngine;

public class UICamera : MonoBehaviour
{
    /// <summary>
    /// One mouse button or touch.
    /// </summary>
    public class MouseOrTouch
    {
    }

    /// <summary>
    /// Whether the mouse or a touch is over a UI object: nothing is hit-tested here, so it answers what the host
    /// or a test sets.
    /// </summary>
    public static bool isOverUI { get; set; }

    public delegate void VoidDelegate(GameObject go);
    public delegate void BoolDelegate(GameObject go, bool state);
    public delegate void FloatDelegate(GameObject go, float delta);
    public delegate void VectorDelegate(GameObject go, Vector2 delta);
    public delegate void ObjectDelegate(GameObject go, GameObject obj);
    public delegate void KeyCodeDelegate(GameObject go, KeyCode key);
    public delegate void MoveDelegate(Vector2 delta);
    public delegate bool GetKeyStateFunc(KeyCode key);
    public delegate float GetAxisFunc(string name);
    public delegate bool GetAnyKeyFunc();
    public delegate void OnScreenResize();
    public delegate void OnCustomInput();
    public delegate void OnSchemeChange();
    public delegate int GetTouchCountCallback();
    public delegate MouseOrTouch GetTouchCallback(int index);
}
