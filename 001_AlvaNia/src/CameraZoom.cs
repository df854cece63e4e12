/*
 * Turns touch gestures into camera settings: a two-finger pinch changes camera distance and angle
 * together, and a one-finger horizontal drag changes lens rotation. Update reads the touches each
 * frame and keeps the gesture state in private fields. It hands each change to UpdateZoom or
 * UpdateRotation, which write the new values into the shared GameConfig, call the Lua function
 * "UpdateCameraConfig" and store the values in PlayerPrefs. Defaults are copied from GameConfig in
 * Start, and the static CameraResetDefault restores them. A second instance throws in Awake.
 */
using UnityEngine;

public class CameraZoom : MonoBehaviour
{
    /// <summary>
    /// PlayerPrefs keys, used as given without the GamePrefs prefix.
    /// </summary>
    public const string CAMERQ_ZOOM_ANGLE = "CAMERQ_ZOOM_ANGLE";
    public const string CAMERQ_ZOOM_DISTANCE = "CAMERQ_ZOOM_DISTANCE";
    public const string CAMERQ_ZOOM_ANGLE_Y = "CAMERQ_ZOOM_ANGLE_Y";

    /// <summary>
    /// Set by Awake. Enable does nothing while it is null, but CameraResetDefault dereferences it
    /// directly.
    /// </summary>
    private static CameraZoom _instance;

    public GameConfig gameConfig;
    /// <summary>
    /// Camera distance units per pixel of change in finger spread; the angle rate in UpdateZoom is
    /// scaled from it.
    /// </summary>
    public float distanceRate = 0.13f;
    public float rotationRate = 0.2f;
    public int maxDistance = 17;
    public int minDistance = 11;
    public int maxAngle = 38;
    public int minAngle = 32;
    /// <summary>
    /// Copies of GameConfig's camera values taken in InitZoom; ResetDefault writes them back.
    /// </summary>
    public float ameraLensRotationDefault;
    public float cameraAngleDefault;
    public float cameraDistanceDefault;
    /// <summary>
    /// True after Clear has run with no touch since, so Clear runs once per lift rather than every
    /// empty frame.
    /// </summary>
    private bool cleared = false;


    public static void Enable(bool val)
    {
        if (_instance)
            _instance.enabled = val;
    }
    private void Awake()
    {
        if(_instance!=null)
        {
            throw new UnityException();
        }
        _instance = this;
        Input.multiTouchEnabled = true;
        
    }

    private void Start()
    {
        InitZoom();
    }

    private void InitZoom()
    {         
        if (!gameConfig)
        {
            gameConfig = GameConfig.instance;
        }

        // These are read in Start, so any camera values set on GameConfig before then become the
        // defaults.
        ameraLensRotationDefault = gameConfig.cameraLensRotation;
        cameraAngleDefault = gameConfig.cameraAngle;
        cameraDistanceDefault = gameConfig.cameraDistance;

        Clear();
    }

    private void Clear()
    {
        _lastMag = 0;
        _zoomPos.Set(0, 0, 0);
        // float.MinValue means no drag start x has been recorded yet.
        _rotationPosX = float.MinValue;
        _rotateTouch1 = false;
        _rotateTouch2 = false;
        _overUI = false;
        cleared = true;
    }

    private Vector3 point1;
    private Vector3 point2;
    private Vector3 _zoomPos;
    private float _lastMag = 0;
    private float _rotationPosX = 0;
    private bool _rotateTouch1;
    private bool _rotateTouch2;
    private bool _overUI = false;

    void Update()
    {
        if (Input.touchCount == 0)
        {
            // Every finger has lifted: the next touch starts a new gesture.
            if (!cleared)
            {
                Clear();
            }
            return;
        }
        cleared = false;

        Touch touch1 = Input.GetTouch(0);
        if (touch1.phase == TouchPhase.Began)
        {
            // A gesture whose first finger lands on the UI belongs to the UI until the fingers lift;
            // only one that begins with one finger can drag.
            if (UICamera.isOverUI)
            {
                _overUI = true;
            }
            _rotateTouch1 = Input.touchCount == 1;
        }
        if (_overUI)
        {
            return;
        }

        if (Input.touchCount >= 2)
        {
            // Pinch: the distance between the two fingers. Its first frame only records the start, and
            // once a second finger has joined, no drag turns the camera until the fingers lift.
            _rotateTouch2 = true;
            point1 = touch1.position;
            point2 = Input.GetTouch(1).position;
            float mag = Vector3.Distance(point1, point2);
            if (_lastMag == 0)
            {
                _lastMag = mag;
            }
            else if (mag != _lastMag)
            {
                UpdateZoom(mag);
            }
        }
        else if (_rotateTouch1 && !_rotateTouch2)
        {
            // One-finger drag: turns by its x, counted from the x where the drag began.
            if (_rotationPosX == float.MinValue)
            {
                _rotationPosX = touch1.position.x;
            }
            else if (touch1.position.x != _rotationPosX)
            {
                UpdateRotation(touch1.position.x);
            }
        }
    }

    private void UpdateZoom(float mag)
    {
        if (!gameConfig)
        {
            gameConfig = GameConfig.instance;
        }

        // Scales the angle change so that distance and angle cover their ranges together. With the
        // defaults it is 0.13 * (6 / 6) = 0.13. Spreading the fingers by 20 px from distance 14
        // and angle 34 gives d = 14 - 20 * 0.13 = 11.4 and a = 34 - 2.6 = 31.4, which is clamped
        // to 32.
        float rateAngle = distanceRate * (((maxAngle - minAngle) * 1f) / (maxDistance - minDistance)); // angle / distance 比例
        float diff = mag - _lastMag;
        float d;
        float a;
        // Spreading the fingers moves the camera in, so only the minimum bounds are checked;
        // pinching in moves it out, so only the maximums are checked.
        if (diff > 0)
        {
            d = gameConfig.cameraDistance - diff * distanceRate;
            if (d < minDistance)
            {
                d = minDistance;
            }

            a = gameConfig.cameraAngle - diff * rateAngle;
            if (a < minAngle)
            {
                a = minAngle;
            }
        }
        else
        {
            d = gameConfig.cameraDistance - diff * distanceRate;
            if (d > maxDistance)
            {
                d = maxDistance;
            }

            a = gameConfig.cameraAngle - diff * rateAngle;
            if (a > maxAngle)
            {
                a = maxAngle;
            }
        }

        gameConfig.cameraDistance = d;
        gameConfig.cameraAngle = a;
        // Later frames measure their change from this spread, not from the start of the pinch.
        _lastMag = mag;

        LuaClientMTJ.CallLuaFunction("UpdateCameraConfig");
        PlayerPrefs.SetFloat(CAMERQ_ZOOM_ANGLE, gameConfig.cameraAngle);
        PlayerPrefs.SetFloat(CAMERQ_ZOOM_DISTANCE, gameConfig.cameraDistance);
    }

    private void UpdateRotation(float newX)
    {
        // Not clamped. A 50 px drag to the right adds 50 * 0.2 = 10 to the rotation.
        gameConfig.cameraLensRotation += (newX - this._rotationPosX) * this.rotationRate;
        this._rotationPosX = newX;
        LuaClientMTJ.CallLuaFunction("UpdateCameraConfig");
        PlayerPrefs.SetFloat(CAMERQ_ZOOM_ANGLE_Y, gameConfig.cameraLensRotation);

    }

    /// <summary>
    /// Writes the defaults back and stores them in PlayerPrefs; it makes no Lua call.
    /// </summary>
    private void ResetDefault()
    {
        gameConfig.cameraLensRotation = ameraLensRotationDefault;
        gameConfig.cameraAngle = cameraAngleDefault;
        gameConfig.cameraDistance = cameraDistanceDefault;

        PlayerPrefs.SetFloat(CAMERQ_ZOOM_ANGLE, gameConfig.cameraAngle);
        PlayerPrefs.SetFloat(CAMERQ_ZOOM_DISTANCE, gameConfig.cameraDistance);
        PlayerPrefs.SetFloat(CAMERQ_ZOOM_ANGLE_Y, gameConfig.cameraLensRotation);
    }

    static public void CameraResetDefault()
    {
        _instance.ResetDefault();
    }
}
