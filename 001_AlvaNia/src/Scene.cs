using UnityEngine;

/// <summary>
/// 场景根: holds the UI layers and the 2D UI camera; ClearCamera blanks the main camera while the game is rebuilt.
/// </summary>
public class Scene : MonoBehaviour
{
    public static Scene instance;

    public Transform uiLayer2D;
    public Transform uiLayer2DTop;
    public Camera uiCamera2D;

    private int _cullingMask = -1;

    void Awake()
    {
        instance = this;
        GameObject.DontDestroyOnLoad(gameObject);
    }

    public void ClearCamera()
    {
        if (Camera.main)
        {
            _cullingMask = Camera.main.cullingMask;
            Camera.main.cullingMask = 0;
        }
    }

    public void RevertCamera()
    {
        if (Camera.main)
        {
            Camera.main.cullingMask = _cullingMask;
        }
    }
}
