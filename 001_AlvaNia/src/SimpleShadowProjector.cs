/*
 * Renders a shadow texture for a Projector on the same object. Awake adds a disabled Camera, and
 * Start gives it a temporary RenderTexture and copies the projector's clip, projection and size
 * settings. Each Update moves the object to the target plus an offset, binds the texture as the
 * material's _ShadowTex and renders the camera by hand. OnDestroy returns the texture.
 */
using UnityEngine;

public class SimpleShadowProjector : MonoBehaviour {
    private Transform _trf;

    private Camera _pjCamera;
    private RenderTexture _shadowRT;

    private Projector _projector;
    private Material _pjMaterial;

    public Transform trfTarget;

    public int projectorWidth = Screen.width;
    public int projectorHeight = Screen.height;

    public Vector3 projectorAngle = new Vector3(145, 45, 0);
    public Vector3 offsetPos = Vector3.back * 10;

    /// <summary>
    /// Clear colour with zero alpha, so parts of the texture where nothing is drawn stay
    /// transparent.
    /// </summary>
    private Color _color = new Color(1, 1, 1, 0.0f);

    void Awake() {
        _trf = transform;
        _projector = gameObject.GetComponent<Projector>();
        _pjMaterial = _projector.material;
        _pjCamera = gameObject.AddComponent<Camera>();
        // Disabled, so the camera draws only when Update calls Render.
        _pjCamera.enabled = false;
    }

    void Start() {
        _shadowRT = RenderTexture.GetTemporary(projectorWidth, projectorHeight, 0, RenderTextureFormat.ARGB32);
        _shadowRT.hideFlags = HideFlags.DontSave;

        _pjCamera.targetTexture = _shadowRT;
        _pjCamera.clearFlags = CameraClearFlags.Color;
        _pjCamera.backgroundColor = _color;
        _pjCamera.farClipPlane = _projector.farClipPlane; ;
        _pjCamera.nearClipPlane = _projector.nearClipPlane;
        _pjCamera.orthographic = _projector.orthographic;
        _pjCamera.fieldOfView = _projector.fieldOfView;
        _pjCamera.aspect = _projector.aspectRatio;
        _pjCamera.orthographicSize = _projector.orthographicSize;
        _pjCamera.depthTextureMode = DepthTextureMode.None;
        _pjCamera.renderingPath = RenderingPath.VertexLit;
        UpdateAngle();
        UpdatePos();
    }

    void OnDestroy() {
        if (_shadowRT != null) {
            RenderTexture.ReleaseTemporary(_shadowRT);
            _shadowRT = null;
        }
    }

    void Update() {
        UpdatePos();
        _pjMaterial.SetTexture("_ShadowTex", _shadowRT);
        _pjCamera.Render();
    }

    /// <summary>
    /// Sets which layers the camera draws into the shadow texture.
    /// </summary>
    public void SetCullingMask(int mask) {
        _pjCamera.cullingMask = mask;
    }

    public void UpdatePos() {
        if (trfTarget == null) {
            return;
        }
        _trf.position = trfTarget.position;
        // Translate works in local space by default, so the offset turns with the projector's
        // rotation.
        _trf.Translate(offsetPos);
    }

    /// <summary>
    /// Only Start calls this here, so a later change to projectorAngle takes effect only after
    /// another call.
    /// </summary>
    public void UpdateAngle() {
        _trf.rotation = Quaternion.Euler(projectorAngle);
    }

    /// <summary>
    /// Sets the projector and camera to the same size, so the texture lines up with the projected
    /// area.
    /// </summary>
    public void SetOrthographicSize(float size) {
        _projector.orthographicSize = size;
        _pjCamera.orthographicSize = size;
    }

    public RenderTexture GetRenderTexture() {
        return _shadowRT;
    }
}
