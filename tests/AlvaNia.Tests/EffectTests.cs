/*
 * Tests the effect components and UIUtil's effect helpers by stepping the player loop with fixed
 * frame times and reading back material properties, render queues, transforms and active flags.
 * Each test resets the loop and sets up the player in its own temporary folder. Renderers built by
 * WithRenderer each get their own material, created from a "Custom/" shader named after the
 * object. Because of that, whatever a component writes through sharedMaterial can be checked on
 * that renderer alone. One test boots the full game so that its cameras render each frame.
 */
using System;
using System.IO;
using Core.Utilities;
using UnityEngine;
using Xunit;

// Job 13: the effect components and UIUtil's effect, particle, tint, alpha and shader helpers.
public class EffectTests : IDisposable
{
    readonly string _persistent = Path.Combine(Path.GetTempPath(), "alvania-effect-" + Guid.NewGuid().ToString("N"));

    public EffectTests()
    {
        PlayerLoop.Reset();
        Player.Setup(Player.FindDataFolder(), _persistent, RuntimePlatform.LinuxPlayer);
    }

    public void Dispose()
    {
        // The EffectSetting test presses keys, so input is cleared before the next test.
        Input.ResetInput();
        PlayerLoop.Reset();
        if (Directory.Exists(_persistent)) Directory.Delete(_persistent, true);
    }

    static Material Mat(string name)
    {
        Material m = new Material(Shader.Find("Custom/" + name));
        m.name = name;
        return m;
    }

    static Renderer WithRenderer(string name, Transform parent = null)
    {
        GameObject go = new GameObject(name);
        go.transform.parent = parent;
        MeshRenderer r = go.AddComponent<MeshRenderer>();
        r.sharedMaterial = Mat(name);
        return r;
    }

    static Camera MainCamera()
    {
        GameObject go = new GameObject("Main Camera", typeof(Camera));
        go.tag = "MainCamera";
        return go.GetComponent<Camera>();
    }

    [Fact]
    public void UvAnimationScrollsTheFirstMaterialAndRestartsOnEnable()
    {
        Renderer r = WithRenderer("uv");
        UvAnimation uv = r.gameObject.AddComponent<UvAnimation>();
        uv.xspeed = 1;
        uv.yspeed = 2;
        for (int i = 0; i < 3; i++) PlayerLoop.Step(0.1f);
        // Three 0.1 s steps at speeds 1 and 2 give an offset of (0.3, 0.6).
        Assert.True(Vector2.Distance(new Vector2(0.3f, 0.6f), r.sharedMaterial.mainTextureOffset) < 1e-4f);

        r.gameObject.SetActive(false);
        // Toggling the object restarts the scroll: one more step gives (0.1, 0.2), not (0.4, 0.8).
        r.gameObject.SetActive(true);
        PlayerLoop.Step(0.1f);
        Assert.True(Vector2.Distance(new Vector2(0.1f, 0.2f), r.sharedMaterial.mainTextureOffset) < 1e-4f);
    }

    [Fact]
    public void EffectRotateSelfTurnsBySpeedTimesTime()
    {
        EffectRotateSelf rotate = new GameObject("rotate").AddComponent<EffectRotateSelf>();
        rotate.rotationSpeedX = 0;
        rotate.rotationSpeedY = 90;
        for (int i = 0; i < 5; i++) PlayerLoop.Step(0.1f);
        // 90°/s × five 0.1 s steps = 45°.
        Assert.Equal(45f, rotate.transform.eulerAngles.y, 3);
    }

    [Fact]
    public void AnimationRandomHoldsTheAnimatorThenStartsItWithinTheRange()
    {
        Animator animator = new GameObject("anim").AddComponent<Animator>();
        AnimationRandom random = animator.gameObject.AddComponent<AnimationRandom>();
        random.RandomMin = 0.2f;
        random.RandomMax = 0.3f;
        PlayerLoop.Step(0.1f);
        // Elapsed times are 0.1 s and then 0.15 s, both below RandomMin 0.2, so the speed is held
        // at 0. By 0.45 s, past RandomMax 0.3, the speed has become 1.
        Assert.Equal(0f, animator.speed);
        PlayerLoop.Step(0.05f);
        Assert.Equal(0f, animator.speed);
        for (int i = 0; i < 6; i++) PlayerLoop.Step(0.05f);
        Assert.Equal(1f, animator.speed);
    }

    [Fact]
    public void DelayHidesTheTreeUntilItsTime()
    {
        GameObject go = new GameObject("delay");
        GameObject child = new GameObject("child");
        child.transform.parent = go.transform;
        go.AddComponent<Delay>().delayTime = 0.5f;
        PlayerLoop.Step(0.1f);
        // After 0.1 s of a 0.5 s delay, both the root and its child are inactive in themselves,
        // not only through the parent.
        Assert.False(go.activeSelf || child.activeSelf);
        for (int i = 0; i < 5; i++) PlayerLoop.Step(0.1f);
        Assert.True(go.activeSelf && child.activeSelf);
    }

    [Fact]
    public void EffectUIDepthPutsEveryRendererAboveOverlay()
    {
        Renderer top = WithRenderer("top");
        Renderer hidden = WithRenderer("hidden", top.transform);
        hidden.gameObject.SetActive(false);
        top.gameObject.AddComponent<EffectUIDepth>();
        PlayerLoop.Step();
        Assert.Equal(4001, top.sharedMaterial.renderQueue);
        // The inactive child's material is raised to 4001 as well, so inactive renderers are
        // included.
        Assert.Equal(4001, hidden.sharedMaterial.renderQueue);
    }

    [Fact]
    public void EffectUIDepthAnchorFollowsTheWidgetDrawCallEveryThirtyFrames()
    {
        UISprite widget = new GameObject("widget").AddComponent<UISprite>();
        Renderer effect = WithRenderer("effect", widget.transform);
        UIUtil.AddEffectAnchor(effect.gameObject, 2);
        PlayerLoop.Step();
        // With no draw call the base is 3000, so an offset of 2 gives 3002.
        Assert.Equal(3002, effect.sharedMaterial.renderQueue);

        widget.drawCall = new GameObject("dc").AddComponent<UIDrawCall>();
        widget.drawCall.renderQueue = 3100;
        PlayerLoop.Step();
        Assert.Equal(3002, effect.sharedMaterial.renderQueue);
        for (int i = 0; i < 29; i++) PlayerLoop.Step();
        // The new draw call's queue of 3100 is picked up only on the 30th frame after it is set
        // (one step plus 29), giving 3102.
        Assert.Equal(3102, effect.sharedMaterial.renderQueue);
    }

    [Fact]
    public void ParticleScalerWritesViewPositionAndSignedScaleWhenTheCamerasRender()
    {
        // The booted game's cameras render each frame; the UI camera (depth 1) skips the default layer.
        Player.Boot(true, PlatformDataEnum.thAndRelease, false);
        Camera.main.transform.position = new Vector3(0, 0, -10);
        Renderer r = WithRenderer("particles");
        r.transform.position = new Vector3(1, 2, 3);
        r.transform.localScale = new Vector3(2, -1, 1);
        r.gameObject.AddComponent<ParticleScaler>();

        PlayerLoop.Step();

        // Relative to the camera at z -10, the world point (1,2,3) lies 13 units ahead; Unity's
        // view space points forward along -z, which gives z -13.
        Assert.True(Vector4.Distance(new Vector4(1, 2, -13, 0), r.sharedMaterial.GetVector("_Position")) < 1e-4f);
        // A local scale of (2,-1,1) is written as (2,1,1,0).
        Assert.Equal(new Vector4(2, 1, 1, 0), r.sharedMaterial.GetVector("_Scale"));
    }

    [Fact]
    public void ParticleScalerNewScalesTrailWidthsByTheRatio()
    {
        GameObject go = new GameObject("fx");
        TrailRenderer trail = new GameObject("trail").AddComponent<TrailRenderer>();
        trail.transform.parent = go.transform;
        trail.endWidth = 0.5f;
        ParticleScalerNew.SetParticleScale(go.transform, 3, 1.5f);
        // 3 / 1.5 = 2 doubles both widths: the default start width 1 becomes 2 and the end width
        // 0.5 becomes 1.
        Assert.Equal(new[] { 2f, 1f }, new[] { trail.startWidth, trail.endWidth });
    }

    [Fact]
    public void ParticleSystemClipperTwoWritesTheSoftClipAreaAndRefusesOtherClipping()
    {
        GameObject root = new GameObject("root", typeof(UIRoot));
        GameObject go = new GameObject("panel");
        go.transform.parent = root.transform;
        go.transform.localPosition = new Vector3(10, 20, 0);
        go.transform.localScale = Vector3.one * 2;
        UIPanel panel = go.AddComponent<UIPanel>();
        panel.clipping = UIDrawCall.Clipping.SoftClip;
        panel.baseClipRegion = new Vector4(0, 0, 200, 100);
        Renderer mesh = WithRenderer("mesh", go.transform);
        GameObject ps = new GameObject("ps", typeof(ParticleSystem));
        ps.transform.parent = go.transform;
        ps.GetComponent<Renderer>().sharedMaterial = Mat("ps");
        go.AddComponent<ParticleSystemClipperTwo>();
        PlayerLoop.Step();

        // The panel at (10,20) with scale 2 turns the 200×100 region into half-sizes of 200 and
        // 100: x from 10-200 to 10+200 and y from 20-100 to 20+100.
        Vector4 area = new Vector4(-190, -80, 210, 120);
        Assert.Equal(area, mesh.sharedMaterial.GetVector("_Area"));
        Assert.Equal(area, ps.GetComponent<Renderer>().sharedMaterial.GetVector("_Area"));

        panel.clipOffset = new Vector2(50, 0);
        PlayerLoop.Step(0.5f);
        // A clip offset of 50 at scale 2 moves x by 100. The new area appears after a 0.5 s step.
        Assert.Equal(new Vector4(-90, -80, 310, 120), mesh.sharedMaterial.GetVector("_Area"));

        ParticleSystemClipperTwo plain = new GameObject("plain", typeof(UIPanel)).AddComponent<ParticleSystemClipperTwo>();
        PlayerLoop.Step();
        // A panel without soft clipping never starts the repeating "Clip" invoke.
        Assert.False(plain.IsInvoking("Clip"));
    }

    [Fact]
    public void PostEffectBaseMakesAnUnsavedMaterialOnceAShaderIsSet()
    {
        PostEffectBase post = new GameObject("post").AddComponent<PostEffectBase>();
        Assert.NotNull(post.GetComponent<Camera>());
        // The material stays null until a shader is set. Adding the component also brings a
        // Camera.
        Assert.Null(post._Material);
        post.shader = Shader.Find("Hidden/Blur");
        Assert.Same(post.shader, post._Material.shader);
        Assert.Equal(HideFlags.DontSave, post._Material.hideFlags);
    }

    [Fact]
    public void SimpleShadowProjectorFollowsItsTargetAndRendersIntoTheProjector()
    {
        GameObject go = new GameObject("projector");
        Projector projector = go.AddComponent<Projector>();
        projector.material = Mat("shadow");
        projector.orthographic = true;
        projector.orthographicSize = 3;
        SimpleShadowProjector shadow = go.AddComponent<SimpleShadowProjector>();
        shadow.trfTarget = new GameObject("target").transform;
        shadow.trfTarget.position = new Vector3(5, 0, 5);
        PlayerLoop.Step();

        Camera camera = go.GetComponent<Camera>();
        // The camera found on the projector's object is disabled and copies the orthographic size
        // 3. Its render texture is bound to the material as _ShadowTex.
        Assert.False(camera.enabled);
        Assert.True(camera.orthographic && camera.orthographicSize == 3);
        Assert.Same(shadow.GetRenderTexture(), projector.material.GetTexture("_ShadowTex"));
        // The projector sits 10 units back along the rotation Euler(145,45,0) from its target, and
        // after the target moves, the offset alone remains.
        Vector3 expected = new Vector3(5, 0, 5) + Quaternion.Euler(145, 45, 0) * (Vector3.back * 10);
        Assert.True(Vector3.Distance(expected, go.transform.position) < 1e-3f);

        shadow.trfTarget.position = Vector3.zero;
        PlayerLoop.Step();
        Assert.True(Vector3.Distance(expected - new Vector3(5, 0, 5), go.transform.position) < 1e-3f);
    }

    [Fact]
    public void SortChildLaysChildrenInRows()
    {
        GameObject go = new GameObject("sort");
        for (int i = 0; i < 12; i++) new GameObject("c" + i).transform.parent = go.transform;
        go.AddComponent<sortChild>();
        PlayerLoop.Step();
        Assert.Equal(new Vector3(2, 0, 2), go.transform.GetChild(0).localPosition);
        Assert.Equal(new Vector3(20, 0, 2), go.transform.GetChild(9).localPosition);
        // Ten children go in each row at spacing 2, starting at 2. Child 9 is the last in row one
        // at x 20, z 2, and child 11 is second in row two at x 4, z 4.
        Assert.Equal(new Vector3(4, 0, 4), go.transform.GetChild(11).localPosition);
    }

    [Fact]
    public void EffectSettingStepsWrapsPlaysAndTurnsTheCamera()
    {
        Camera camera = MainCamera();
        GameObject[] effects = { new GameObject("fx0"), new GameObject("fx1"), new GameObject("fx2") };
        EffectSetting setting = new GameObject("preview").AddComponent<EffectSetting>();
        setting.effectObj = effects;
        setting.anims = new[] { "idle", "run", "hit" };
        PlayerLoop.Step();
        Animator animator = setting.GetComponent<Animator>();

        Input.PressKey(KeyCode.RightArrow);
        PlayerLoop.Step();
        Assert.True(animator.GetCurrentAnimatorStateInfo(0).IsName("run"));
        Assert.NotNull(GameObject.Find("fx1(Clone)"));

        GUI.Click("→");
        PlayerLoop.Step();
        GUI.Click("→");
        PlayerLoop.Step();
        PlayerLoop.Step();
        // Index 1 → 2 → wraps to 0 after the two clicks, so idle plays, fx0 is cloned again and
        // the fx2 clone is gone.
        Assert.True(animator.GetCurrentAnimatorStateInfo(0).IsName("idle"));
        Assert.NotNull(GameObject.Find("fx0(Clone)"));
        Assert.Null(GameObject.Find("fx2(Clone)"));

        GUI.Click("←");
        PlayerLoop.Step();
        // Stepping back from index 0 wraps to the last index, 2.
        Assert.True(animator.GetCurrentAnimatorStateInfo(0).IsName("hit"));

        GUI.Click("Camera move");
        PlayerLoop.Step();
        PlayerLoop.Step(0.5f);
        // After the extra 0.5 s step the camera has turned to a y angle of 10°.
        Assert.Equal(10f, camera.transform.eulerAngles.y, 3);

        // With fewer animations than effects the screen still steps.
        setting.anims = new[] { "idle" };
        GUI.Click("→");
        PlayerLoop.Step();
        // With one animation and three effects, stepping from index 2 wraps to fx0 and still
        // spawns it.
        Assert.NotNull(GameObject.Find("fx0(Clone)"));
    }

    [Fact]
    public void UIUtilEffectHelpersTintFadeOrderAndTimeTheTree()
    {
        GameObject root = new GameObject("fx");
        Renderer child = WithRenderer("child", root.transform);
        child.sharedMaterial.SetColor("_TintColor", new Color(0.2f, 0.3f, 0.4f, 0.7f));
        child.sharedMaterial.SetColor("_Color", new Color(0.2f, 0.3f, 0.4f, 1f));
        UIUtil.SetGameObjectTintColor(root, Color.red);
        UIUtil.SetRoleAlpha(root.transform, 0.3f);
        Assert.Equal(new Color(1, 0, 0, 0.7f), child.sharedMaterial.GetColor("_TintColor"));
        Assert.Equal(new Color(0.2f, 0.3f, 0.4f, 0.3f), child.sharedMaterial.GetColor("_Color"));
        // The tint replaces only the RGB of _TintColor and keeps its 0.7 alpha; the role alpha
        // replaces only the alpha of _Color. After these two calls the renderer neither casts nor
        // receives shadows.
        Assert.False(child.castShadows || child.receiveShadows);

        child.sharedMaterial.SetFloat("_Alpha", 1);
        UIUtil.SetShaderFloat(child.gameObject, 0.25f);
        Assert.Equal(0.25f, child.sharedMaterial.GetFloat("_Alpha"));

        UIPanel panel = new GameObject("panel").AddComponent<UIPanel>();
        panel.startingRenderQueue = 3200;
        root.transform.parent = panel.transform;
        UISprite widget = new GameObject("widget").AddComponent<UISprite>();
        widget.transform.parent = panel.transform;
        UIUtil.SetEffectOrder(root, widget, 2);
        // With no draw call on the widget, the base is the panel's starting queue: 3200 + 2.
        Assert.Equal(3202, child.sharedMaterial.renderQueue);
        widget.drawCall = new GameObject("dc").AddComponent<UIDrawCall>();
        widget.drawCall.renderQueue = 3300;
        UIUtil.SetEffectOrder(root, widget);
        // With a draw call at 3300 and no offset given, the queue is 3301, so the default offset
        // is 1.
        Assert.Equal(3301, child.sharedMaterial.renderQueue);
        panel.sortingOrder = 5;
        UIUtil.SetEffectByGo(root);
        Assert.Equal(6, child.sortingOrder);
        // The panel's sorting order 5 becomes 6 on the renderer, and the render queue is left at
        // 3301.
        Assert.Equal(3301, child.sharedMaterial.renderQueue);

        ParticleSystem a = new GameObject("a", typeof(ParticleSystem)).GetComponent<ParticleSystem>();
        ParticleSystem b = new GameObject("b", typeof(ParticleSystem)).GetComponent<ParticleSystem>();
        a.transform.parent = b.transform.parent = root.transform;
        a.loop = b.loop = false;
        a.startDelay = 0.5f; a.duration = 2; a.startLifetime = 1.5f;
        b.emissionRate = 0; b.startDelay = 1; b.startLifetime = 1;
        // The length comes out as 2.5 s, which is a's start delay 0.5 plus its duration 2.
        Assert.Equal(2.5f, UIUtil.GetParticleSystemLength(root.transform));
        b.loop = true;
        // A single looping system makes the length -1.
        Assert.Equal(-1f, UIUtil.GetParticleSystemLength(root.transform));

        root.transform.localScale = Vector3.one * 2;
        UIUtil.ScaleParticleSystem(root, 4);
        Assert.Equal(2f, a.startSize);
        // The default start size 1 is scaled by 4 / 2 to become 2, and the root's local scale is
        // set to 4.
        Assert.Equal(Vector3.one * 4, root.transform.localScale);

        UIUtil.PlayParticleSystem(root);
        UIUtil.PauseParticleSystem(root);
        Assert.True(a.isPaused && b.isPaused);
        UIUtil.ResumeParticleSystem(root);
        Assert.True(a.isPlaying);
        UIUtil.StopParticleSystem(root);
        Assert.False(a.isPlaying);
    }
}
