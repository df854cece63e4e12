using System;
using System.Collections.Generic;
using System.IO;
using Core;
using UnityEngine;
using Xunit;

// Job 12: CameraZoom, CameraActiveMgr, CaptrueCamera, LookAtMainCamera, and the zoom bounds and frustum rules.
public class CameraTests : IDisposable
{
    /// <summary>
    /// A new GUID per test instance gives every test its own persistent folder for saved prefs, and
    /// Dispose deletes it recursively.
    /// </summary>
    readonly string _persistent = Path.Combine(Path.GetTempPath(), "alvania-camera-" + Guid.NewGuid().ToString("N"));
    /// <summary>
    /// OnLog stores each entry as "Type message", so assertions can match prefixes such as
    /// "Exception UnityException" or "Error AddActive max".
    /// </summary>
    readonly List<string> _log = new List<string>();

    public CameraTests()
    {
        PlayerLoop.Reset();
        Player.Setup(Player.FindDataFolder(), _persistent, RuntimePlatform.LinuxPlayer);
        // Subscribing here, before any boot, means boot-time messages are captured too; Dispose
        // unsubscribes so a finished test stops collecting.
        Application.logMessageReceived += OnLog;
    }

    public void Dispose()
    {
        Application.logMessageReceived -= OnLog;
        Input.ResetInput();
        UICamera.isOverUI = false;
        CameraActiveMgr.Clear();
        // One test lowers the limit to 2, and this puts back 512 for the tests that follow.
        CameraActiveMgr.maxActive = 512;
        PlayerLoop.Reset();
        if (Directory.Exists(_persistent)) Directory.Delete(_persistent, true);
    }

    void OnLog(string condition, string stackTrace, LogType type) { _log.Add(type + " " + condition); }

    static Camera MainCamera()
    {
        // Camera.main finds a camera by the "MainCamera" tag, not by the object's name, so the tag
        // is what makes this the main camera.
        GameObject go = new GameObject("Main Camera", typeof(Camera));
        go.tag = "MainCamera";
        return go.GetComponent<Camera>();
    }

    GameConfig BootWithZoom(out GameObject zoom)
    {
        Player.Boot(true, PlatformDataEnum.thAndRelease, false);
        // Steps at most five frames, stopping early once the log holds exactly "Log Main\tfalse";
        // if that line never appears the loop simply ends after five frames.
        for (int i = 0; i < 5 && !_log.Contains("Log Main\tfalse"); i++) PlayerLoop.Step();
        zoom = new GameObject("zoom");
        zoom.AddComponent<CameraZoom>();
        // One more frame lets the freshly added CameraZoom run before the test starts driving it.
        PlayerLoop.Step();
        return GameConfig.instance;
    }

    [Fact]
    public void CameraZoomWritesGameConfigAndPrefsCallsLuaAndResets()
    {
        GameObject zoom;
        GameConfig config = BootWithZoom(out zoom);

        // A magnitude of 10 from the defaults (distance 14, angle 34) lowers each by 1.3, that is
        // 0.13 per unit: 14 → 12.7 and 34 → 32.7, with both values also stored in PlayerPrefs.
        zoom.SendMessage("UpdateZoom", 10f);
        Assert.Equal(12.7f, config.cameraDistance, 3);
        Assert.Equal(32.7f, config.cameraAngle, 3);
        Assert.Equal(12.7f, PlayerPrefs.GetFloat(CameraZoom.CAMERQ_ZOOM_DISTANCE), 3);
        Assert.Equal(32.7f, PlayerPrefs.GetFloat(CameraZoom.CAMERQ_ZOOM_ANGLE), 3);
        Assert.Contains(_log, l => l.StartsWith("Log UpdateCameraConfig"));

        zoom.SendMessage("UpdateRotation", 50f);
        Assert.Equal(config.cameraLensRotation, PlayerPrefs.GetFloat(CameraZoom.CAMERQ_ZOOM_ANGLE_Y));

        // The reset puts back distance 14, angle 34 and lens rotation -45, and also rewrites the
        // stored rotation to -45.
        CameraZoom.CameraResetDefault();
        Assert.Equal(new[] { 14f, 34f, -45f }, new[] { config.cameraDistance, config.cameraAngle, config.cameraLensRotation });
        Assert.Equal(-45f, PlayerPrefs.GetFloat(CameraZoom.CAMERQ_ZOOM_ANGLE_Y));

        CameraZoom.Enable(false);
        Assert.False(zoom.GetComponent<CameraZoom>().enabled);
        // A second CameraZoom while one already exists logs a UnityException, so only one instance
        // can exist at a time.
        new GameObject("second").AddComponent<CameraZoom>();
        Assert.Contains(_log, l => l.StartsWith("Exception UnityException"));
    }

    [Fact]
    public void ZoomStopsAtTheBoundsOfEachDirection()
    {
        GameObject zoom;
        GameConfig config = BootWithZoom(out zoom);

        // With 0.13 per unit, +100 would drop 13 from each value, but they stop at 11 and 32; -100
        // stops at the upper bounds 17 and 38.
        zoom.SendMessage("UpdateZoom", 100f);
        Assert.Equal(new[] { 11f, 32f }, new[] { config.cameraDistance, config.cameraAngle });
        zoom.SendMessage("UpdateZoom", -100f);
        Assert.Equal(new[] { 17f, 38f }, new[] { config.cameraDistance, config.cameraAngle });
        // The change counts from the last magnitude: -90 after -100 spreads by 10, down from the upper bounds.
        zoom.SendMessage("UpdateZoom", -90f);
        // 17 - 10 × 0.13 = 15.7 and 38 - 1.3 = 36.7.
        Assert.Equal(15.7f, config.cameraDistance, 3);
        Assert.Equal(36.7f, config.cameraAngle, 3);
    }

    /// <summary>
    /// The y coordinate is always 0, so the pinch distance is just the gap in x.
    /// </summary>
    static Touch Finger(float x, TouchPhase phase) { return new Touch { position = new Vector2(x, 0), phase = phase }; }

    [Fact]
    public void APinchAndADragThroughInputZoomAndTurnTheCamera()
    {
        GameObject zoom;
        GameConfig config = BootWithZoom(out zoom);

        // Fingers 100 apart, then 110: a spread of 10 (14 -> 12.7, 34 -> 32.7).
        Input.SetTouches(Finger(0, TouchPhase.Began), Finger(100, TouchPhase.Began));
        PlayerLoop.Step();
        Input.SetTouches(Finger(0, TouchPhase.Moved), Finger(110, TouchPhase.Moved));
        PlayerLoop.Step();
        Assert.Equal(12.7f, config.cameraDistance, 3);
        Assert.Equal(32.7f, config.cameraAngle, 3);

        // A drag from x 200 to 250 turns by 50 * 0.2; one that begins over the UI turns nothing.
        foreach (bool overUI in new[] { false, true })
        {
            // An empty touch frame ends the previous gesture, so each pass starts a new drag.
            Input.SetTouches();
            PlayerLoop.Step();
            // The hover flag is set before the drag begins, because the check is made when the
            // touch begins.
            UICamera.isOverUI = overUI;
            Input.SetTouches(Finger(200, TouchPhase.Began));
            PlayerLoop.Step();
            Input.SetTouches(Finger(250, TouchPhase.Moved));
            PlayerLoop.Step();
            // In the first pass the rotation goes from the default -45 to -45 + 50 × 0.2 = -35. In
            // the over-UI pass it stays at -35 because nothing turned.
            Assert.Equal(-35f, config.cameraLensRotation, 3);
        }
    }

    [Fact]
    public void CameraActiveMgrActivatesByTheMainCameraFrustum()
    {
        // The camera sits at the origin and looks along +z, so z 10 is in front of it and z -10 is
        // behind it.
        MainCamera();
        GameObject front = new GameObject("front");
        front.transform.position = new Vector3(0, 0, 10);
        GameObject behind = new GameObject("behind");
        behind.transform.position = new Vector3(0, 0, -10);

        CameraActiveMgr.InitScene();
        CameraActiveMgr.AddActive(front, 1, false);
        CameraActiveMgr.AddActive(behind, 1, false);
        CameraActiveMgr.UpdateAll();
        Assert.True(front.activeSelf);
        Assert.False(behind.activeSelf);

        // Disabling a type switches its members off on the next update, even when they are in
        // view.
        CameraActiveMgr.EnableType(1, false);
        CameraActiveMgr.UpdateAll();
        Assert.False(front.activeSelf);

        CameraActiveMgr.EnableType(1, true);
        // After RemoveActive the manager leaves front alone, so the manual SetActive(false) holds
        // through UpdateAll.
        CameraActiveMgr.RemoveActive(front);
        front.SetActive(false);
        CameraActiveMgr.UpdateAll();
        Assert.False(front.activeSelf);
        Assert.False(behind.activeSelf);
    }

    [Fact]
    public void FrustumRulesFollowMovingBoundsTypesLimitAndTheSkyboxFallback()
    {
        // No camera is tagged MainCamera here; the assertions show that the manager still tests
        // against this untagged camera.
        Camera sky = new GameObject("sky", typeof(Camera)).GetComponent<Camera>();
        CameraActiveMgr.InitScene();
        GameObject fixedGo = new GameObject("fixed");
        fixedGo.transform.position = new Vector3(0, 0, 10);
        GameObject mover = new GameObject("mover");
        mover.transform.position = new Vector3(0, 0, 10);
        BoxCollider box = new GameObject("wide").AddComponent<BoxCollider>();
        box.size = new Vector3(1, 1, 1);
        box.transform.position = new Vector3(25, 0, 10);
        // The unit box scaled by 40 in x around x 25 spans x 5 to 45 at z 10. Its bounds, not only
        // its centre, decide whether it is visible.
        box.transform.localScale = new Vector3(40, 1, 1);
        CameraActiveMgr.AddActive(fixedGo, 1, false);
        // The trailing true registers mover as a moving object, under type 2.
        CameraActiveMgr.AddActive(mover, 2, true);
        CameraActiveMgr.AddActive(box.gameObject, 1, false);

        fixedGo.transform.position = mover.transform.position = new Vector3(0, 0, -10);
        fixedGo.SetActive(false);
        // Updating only type 2 re-tests mover, which is now behind the camera, and leaves fixedGo
        // untouched.
        CameraActiveMgr.Update(2);
        Assert.False(mover.activeSelf);
        Assert.False(fixedGo.activeSelf);
        // fixedGo turns back on although it has moved behind the camera, so a non-moving object is
        // judged by where it was when registered.
        CameraActiveMgr.Update(1);
        Assert.True(fixedGo.activeSelf);
        Assert.True(box.gameObject.activeSelf);

        Assert.True(CameraActiveMgr.TestPlanesAABB(new Vector3(0, 0, 5)));
        // z 1005 lies beyond the camera's default far clip plane of 1000.
        Assert.False(CameraActiveMgr.TestPlanesAABB(new Vector3(0, 0, 1005)));
        Assert.False(CameraActiveMgr.TestPlanesAABB(new Bounds(new Vector3(100, 0, 10), Vector3.one)));
        // The GameObject overload tests mover where it is now, at z -10 behind the camera.
        Assert.False(CameraActiveMgr.TestPlanesAABB(mover));

        sky.transform.position = new Vector3(0, 0, -20);
        UnityEngine.Object.Destroy(fixedGo);
        // Destroy takes effect only after a frame, so the step removes fixedGo before the next
        // UpdateAll. That update then finds mover in front of the camera, which has moved to z
        // -20.
        PlayerLoop.Step();
        CameraActiveMgr.UpdateAll();
        Assert.True(mover.activeSelf);

        // More objects are already registered than the new limit of 2, so the next AddActive logs
        // "Error AddActive max" and extra stays inactive.
        CameraActiveMgr.maxActive = 2;
        GameObject extra = new GameObject("extra");
        extra.SetActive(false);
        CameraActiveMgr.AddActive(extra, 1, false);
        CameraActiveMgr.UpdateAll();
        Assert.False(extra.activeSelf);
        Assert.Contains(_log, l => l.StartsWith("Error AddActive max"));
    }

    [Fact]
    public void CaptrueCameraRendersIntoANewTextureAndRestoresTheActiveOne()
    {
        Camera camera = MainCamera();
        RenderTexture before = new RenderTexture(4, 4, 0);
        RenderTexture.active = before;

        // The captured texture is 1280×720 with a 16-bit depth buffer in RGB565. Afterwards the
        // camera's target texture is null and the render texture that was active before is active
        // again.
        RenderTexture rt = camera.gameObject.AddComponent<CaptrueCamera>().GetTexture();

        Assert.Equal(new[] { 1280, 720, 16 }, new[] { rt.width, rt.height, rt.depth });
        Assert.Equal(RenderTextureFormat.RGB565, rt.format);
        Assert.Null(camera.targetTexture);
        Assert.Same(before, RenderTexture.active);
    }

    [Fact]
    public void LookAtMainCameraFacesTheCameraOrTurnsAboutWorldUp()
    {
        MainCamera().transform.position = new Vector3(0, 5, 0);
        GameObject facing = new GameObject("facing");
        facing.transform.position = new Vector3(10, 0, 0);
        facing.AddComponent<LookAtMainCamera>();
        GameObject upright = new GameObject("upright");
        upright.transform.position = new Vector3(10, 0, 0);
        // With LookMode on, the object turns only about world up. Facing the camera at (0,5,0)
        // from (10,0,0) gives a forward of (-1,0,0) instead of the normalized (-10,5,0).
        upright.AddComponent<LookAtMainCamera>().LookMode = true;

        PlayerLoop.Step();

        Assert.True(Vector3.Distance(new Vector3(-10, 5, 0).normalized, facing.transform.forward) < 1e-4f);
        Assert.True(Vector3.Distance(new Vector3(-1, 0, 0), upright.transform.forward) < 1e-4f);
        Assert.True(Vector3.Distance(Vector3.up, upright.transform.up) < 1e-4f);
    }
}
