/*
 * Effect preview tool. Arrow keys or on-screen buttons move a shared index through effectObj. Each
 * selection destroys the previous spawned effect, spawns the chosen prefab and plays the Animator
 * state with the same index in anims. A further button toggles a steady camera yaw. Update
 * resolves the camera and Animator lazily every frame, and OnGUI handles all input.
 */
using UnityEngine;

public class EffectSetting : MonoBehaviour
{
    public Transform cameraTrs;
    public Animator atr;
    public int CamRotSpeed = 20;
    public string[] anims;
    public GameObject[] effectObj;
    /// <summary>
    /// Shared index into both effectObj and anims. It wraps at both ends.
    /// </summary>
    int arrayNo;

    GameObject nowEffectObj;

    string[] cameraState = new string[] { "Camera move", "Camera stop" };
    /// <summary>
    /// Either 0 or 1. It selects the label from cameraState, and 1 means the camera is turning.
    /// </summary>
    int cameraRotCon;
    KeyCode rightKey = KeyCode.RightArrow;
    KeyCode leftKey = KeyCode.LeftArrow;
    /// <summary>
    /// Each flag is cleared when its key steps the index and set again on key up. OnGUI can run
    /// several times in one frame while GetKeyDown stays true, so without the flag one press could
    /// step more than once.
    /// </summary>
    bool rightFlg = true;
    bool leftFlg = true;

    // Use this for initialization
    void Start () {

    }
	
	// Update is called once per frame
	void Update ()
    {
        if (!cameraTrs)
        {
            // Falls back to Camera.current when no camera is tagged MainCamera.
            cameraTrs = Camera.main ? Camera.main.transform : Camera.current.transform;
        }
        if (cameraRotCon == 1)
        {
            cameraTrs.Rotate(0, CamRotSpeed * Time.deltaTime, 0);
        }
        if (!atr)
        {
            atr = GetComponent<Animator>();
        }
        if (!atr)
        {
            // Adds an Animator when none exists, so atr is set from the first frame on.
            atr = gameObject.AddComponent<Animator>();
        }
    }

    void OnGUI()
    {
        // With no prefabs there is nothing to label or index, so no buttons are drawn.
        if (effectObj == null || effectObj.Length < 1)
            return;
        if (Input.GetKeyUp(rightKey))
            rightFlg = true;
        if (Input.GetKeyUp(leftKey))
            leftFlg = true;
        // Example: at index 0, pressing left wraps to the last prefab, effectObj.Length - 1.
        if (GUI.Button(new Rect(20, 0, 30, 30), "←") || (Input.GetKeyDown(leftKey) && leftFlg))
        {
            leftFlg = false;
            arrayNo--;
            if (arrayNo < 0)
                arrayNo = effectObj.Length - 1;
            effectOn();
            manAniOn();
        }

        // Clicking the name respawns the current effect and replays its animation.
        if (GUI.Button(new Rect(50, 0, 200, 30), "特效===>" + effectObj[arrayNo].name))
        {
            effectOn();
            manAniOn();
        }

        // The label shows an empty name when anims has no entry at this index.
        if (GUI.Button(new Rect(50, 32, 200, 30), "动作===>" + (anims != null && anims.Length > arrayNo ? anims[arrayNo] : null)))
        {
            effectOn();
            manAniOn();
        }


        if (GUI.Button(new Rect(250, 0, 30, 30), "→") || (Input.GetKeyDown(rightKey) && rightFlg))
        {
            rightFlg = false;
            arrayNo++;
            if (arrayNo >= effectObj.Length)
                arrayNo = 0;
            effectOn();
            manAniOn();
        }

        if (GUI.Button(new Rect(300, 0, 200, 30), cameraState[cameraRotCon]))
        {
            cameraRotCon = (cameraRotCon == 1) ? 0 : 1;
        }
    }

    void effectOn()
    {
        if (nowEffectObj != null)
        {
            Destroy(nowEffectObj);
        }
        // The prefab is instantiated with its own stored position and rotation.
        nowEffectObj = Instantiate(effectObj[arrayNo]) as GameObject;
    }

    void manAniOn()
    {
        // A missing or short anims array simply skips the animation step.
        string animName = anims != null && anims.Length > arrayNo ? anims[arrayNo] : null;
        if (animName == null)
            return;
        if (!atr)
            return;
        atr.Play(animName);
    }
}
