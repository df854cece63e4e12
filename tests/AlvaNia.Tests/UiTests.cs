/*
 * Boots the game over a copy of the data Resources, with an added test UI prefab and an empty Thai
 * texture. It then checks UIUtil's lookups, component creation, parenting and coordinate mapping,
 * the loading and log panels, LuaAsynPhalanx's template, and HReference's keyed lookups. The
 * constructor builds the folder, boots, runs three frames and remembers the language. Dispose puts
 * that language back before the whole temp tree is deleted.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Core.Utilities;
using I2.Loc;
using UnityEngine;
using Xunit;

// Job 14: UIUtil, LoadingPanel, LogPanel, LuaAsynPhalanx and HReference, on a booted game whose Resources hold
// a test screen and a Thai texture.
public class UiTests : IDisposable
{
    /// <summary>
    /// One temp tree per test holds both the data copy and the persistent folder.
    /// </summary>
    readonly string _root = Path.Combine(Path.GetTempPath(), "alvania-ui-" + Guid.NewGuid().ToString("N"));
    readonly string _language;

    public UiTests()
    {
        PlayerLoop.Reset();
        string data = Path.Combine(_root, "data");
        // The copied Resources keep the real assets; the GUI and TextureTH additions exist only in
        // this copy.
        CopyTree(Path.Combine(Player.FindDataFolder(), "Resources"), Path.Combine(data, "Resources"));
        Directory.CreateDirectory(Path.Combine(data, "Resources", "GUI"));
        File.WriteAllText(Path.Combine(data, "Resources", "GUI", "UI_Test.prefab"), "{ \"name\": \"UI_Test\", \"components\": [ { \"type\": \"UIPanel\" } ] }");
        Directory.CreateDirectory(Path.Combine(data, "Resources", "TextureTH"));
        File.WriteAllBytes(Path.Combine(data, "Resources", "TextureTH", "bg.png"), new byte[0]);
        Player.Setup(data, Path.Combine(_root, "persistent"), RuntimePlatform.LinuxPlayer);
        Player.Boot(true, PlatformDataEnum.thAndRelease, false);
        for (int i = 0; i < 3; i++) PlayerLoop.Step();
        _language = LocalizationManager.CurrentLanguage;
    }

    public void Dispose()
    {
        LocalizationManager.CurrentLanguage = _language;
        PlayerLoop.Reset();
        if (Directory.Exists(_root)) Directory.Delete(_root, true);
    }

    /// <summary>
    /// Copies the files of a folder, then recurses into each subfolder.
    /// </summary>
    static void CopyTree(string from, string to)
    {
        Directory.CreateDirectory(to);
        foreach (string f in Directory.GetFiles(from)) File.Copy(f, Path.Combine(to, Path.GetFileName(f)));
        foreach (string d in Directory.GetDirectories(from)) CopyTree(d, Path.Combine(to, Path.GetFileName(d)));
    }

    [Fact]
    public void UIUtilFindsByNameAndTypeNameAddsMappedTypesAndParents()
    {
        GameObject root = new GameObject("root");
        GameObject a = new GameObject("A", typeof(UILabel));
        a.transform.parent = root.transform;
        GameObject b = new GameObject("B", typeof(UISprite));
        b.transform.parent = a.transform;
        b.SetActive(false);
        new GameObject("Item1", typeof(UILabel)).transform.parent = root.transform;
        new GameObject("Item3", typeof(UILabel)).transform.parent = root.transform;

        // A path reaches the inactive B under A. The bare name B is not found unless the last flag
        // is true.
        Assert.Same(b.GetComponent<UISprite>(), UIUtil.GetChildByName(root, "UISprite", "A/B"));
        Assert.Null(UIUtil.GetChildByName(root, "UISprite", "B"));
        Assert.Same(b.GetComponent<UISprite>(), UIUtil.GetChildByName(root, "UISprite", "B", true));
        // Item1..Item3 give a slot for each number, with null for the missing Item2; with the flag
        // set, only the two found are returned.
        Component[] items = UIUtil.GetChildrenByName(root, "UILabel", "Item", 1, 3);
        Assert.Equal(3, items.Length);
        Assert.Null(items[1]);
        Assert.Equal(2, UIUtil.GetChildrenByName(root, "UILabel", "Item", 1, 3, true).Length);
        Assert.Equal(3, UIUtil.GetComponentsInChildren(root, "UILabel").Length);

        // GetComponent adds the named type, and the name AsynPhalanx is mapped to LuaAsynPhalanx;
        // UIGrid gives null.
        Assert.IsType<UIToggle>(UIUtil.GetComponent(root, "UIToggle"));
        Assert.IsType<LuaAsynPhalanx>(UIUtil.GetComponent(root, "AsynPhalanx"));
        Assert.Null(UIUtil.GetComponent(root, "UIGrid"));

        GameObject child = new GameObject("C");
        child.transform.position = new Vector3(5, 5, 5);
        child.transform.localScale = Vector3.one * 3;
        // AddChild places the child at the given local position and resets its scale from 3 to
        // one.
        UIUtil.AddChild(root.transform, child.transform, 1, 2, 3);
        Assert.Equal(new Vector3(1, 2, 3), child.transform.localPosition);
        Assert.Equal(Vector3.one, child.transform.localScale);

        UILabel label = a.GetComponent<UILabel>();
        label.depth = 2;
        // Depth is raised by 5 on widgets, from 2 to 7; the Transform in the array is passed over.
        UIUtil.ModifyUIWidgetsDepth(new Component[] { label, root.transform }, 5);
        Assert.Equal(7, label.depth);
        UIUtil.SetUISpriteName(b, "icon_1");
        Assert.Equal("icon_1", b.GetComponent<UISprite>().spriteName);

        // The children are gone only after a frame has run.
        UIUtil.RemoveAllChildren(root.transform);
        PlayerLoop.Step();
        Assert.Equal(0, root.transform.childCount);

        UIGrid grid = new GameObject("grid", typeof(UIGrid)).GetComponent<UIGrid>();
        grid.transform.parent = new GameObject("view", typeof(UIPanel), typeof(UIScrollView)).transform;
        new GameObject("g0", typeof(UISprite)).transform.parent = grid.transform;
        new GameObject("g1", typeof(UISprite)).transform.parent = grid.transform;
        // RestGrid lays out the children, putting the second one a cell width along x.
        UIUtil.RestGrid(grid.gameObject);
        Assert.Equal(grid.cellWidth, grid.transform.GetChild(1).localPosition.x);

        Assert.Same(Scene.instance.uiCamera2D.GetComponent<UICamera>(), UIUtil.GetMainUICamera());
    }

    [Fact]
    public void GetUIAddsALuaPanelRecycleUIPoolsItAndTexturesFollowTheThaiFolder()
    {
        // GetUI instantiates the GUI prefab under uiLayer2D with a LuaPanel; a missing prefab
        // gives null.
        LuaPanel panel = UIUtil.GetUI("UI_Test");
        Assert.Same(Scene.instance.uiLayer2D, panel.transform.parent);
        Assert.Null(UIUtil.GetUI("UI_None"));

        // A poolable panel handed to RecycleUI comes back as the same instance after half a second
        // of frames.
        panel.canPool = true;
        UIUtil.RecycleUI(panel.gameObject);
        for (int i = 0; i < 10; i++) PlayerLoop.Step(0.05f);
        Assert.Same(panel, UIUtil.GetUI("UI_Test"));

        // Textures come from TextureTH only while the language is Thai; under English, bg is not
        // found.
        Assert.Equal("Thai", LocalizationManager.CurrentLanguage);
        Assert.NotNull(UIUtil.GetTexture("bg"));
        LocalizationManager.CurrentLanguage = "English";
        Assert.Null(UIUtil.GetTexture("bg"));
    }

    [Fact]
    public void WorldToUIAndWorldToViewMapThroughTheMainCamera()
    {
        // The point lies on the top-right edge of the view at depth 10, for a 60° vertical field
        // and a 1280×720 aspect. It maps to viewport (1,1) and to UI (5·1280/720, 5), and the
        // centre at depth 10 maps to zero.
        float h = 10 * Mathf.Tan(30 * Mathf.Deg2Rad);
        Vector3 corner = new Vector3(h * 1280f / 720f, h, 10);
        Vector3 ui = UIUtil.WorldToUI(corner);
        Assert.True(Vector3.Distance(new Vector3(5 * 1280f / 720f, 5, 0), ui) < 1e-3f);
        Assert.True(Vector3.Distance(new Vector3(1, 1, 0), UIUtil.WorldToView(corner)) < 1e-4f);
        Assert.Equal(Vector3.zero, UIUtil.WorldToUI(new Vector3(0, 0, 10)));
    }

    [Fact]
    public void LoadingPanelShowsProgressVersionsAndState()
    {
        LoadingPanel loading = Resourcer.Get("MAIN", "UI_LoadPanel", Scene.instance.uiLayer2D).GetComponent<LoadingPanel>();
        // Half progress gives a fill of 0.5 and moves the head to x 600.
        loading.SetSliderValue(0.5f);
        loading.SetVersion("1.0", "1.1");
        loading.SetLoading("loading");
        loading.isNormalLoader = true;
        loading.setAuditState(true);

        Assert.Equal(0.5f, loading._bar.fillAmount);
        Assert.Equal(new Vector3(600, 0, 0), loading._head.transform.localPosition);
        // The version texts are set, but their label stays hidden. As a normal loader the main
        // slider and state text show, and _slider1 is hidden.
        Assert.Equal("1.0/1.1", loading.version.text + "/" + loading.newVersion.text);
        Assert.False(loading.version.gameObject.activeSelf);
        Assert.Equal("loading", loading.stateDes.text);
        Assert.True(loading._slider.activeSelf && loading.stateDes.gameObject.activeSelf);
        Assert.False(loading._slider1.gameObject.activeSelf);
    }

    [Fact]
    public void LogPanelShowsTheCollectedLogClearsItAndClosesOnItsButton()
    {
        // An error logged before the panel opens is shown, and one logged while it is open is
        // added to it.
        Debug.LogError("boom one");
        Engine.instance.ShowLogPanel();
        GameObject go = Engine.instance._logPanel;
        LogPanel log = go.GetComponent<LogPanel>();
        Assert.Contains("Error: boom one", log.errorText.text);
        Assert.Same(Scene.instance.uiLayer2DTop, go.transform.parent);
        Debug.LogError("boom two");
        Assert.Contains("Error: boom two", log.errorText.text);

        // ClearLog empties both the text and Engine's collected builder.
        log.ClearLog(null);
        Assert.Equal("", log.errorText.text);
        Assert.Equal(0, Engine.instance.strBuilder.Length);

        // The button destroys the panel, which shows a frame later, and clears Engine._logPanel.
        log.btn.gameObject.SendMessage("OnClick");
        PlayerLoop.Step();
        Assert.False(go);
        Assert.Null(Engine.instance._logPanel);
    }

    [Fact]
    public void LuaAsynPhalanxHidesItsTemplateAndHReferenceLooksUpByKey()
    {
        GameObject go = new GameObject("phalanx");
        // The template is set before the object turns active, so the component hides it when it
        // starts and makes no items.
        go.SetActive(false);
        GameObject template = new GameObject("template");
        template.transform.parent = go.transform;
        go.AddComponent<LuaAsynPhalanx>().template = template;
        go.SetActive(true);
        Assert.False(template.activeSelf);
        Assert.Empty(go.GetComponent<LuaAsynPhalanx>().items);

        HReference reference = new GameObject("ref").AddComponent<HReference>();
        UILabel label = new GameObject("label").AddComponent<UILabel>();
        label.transform.parent = reference.transform;
        reference.components = new List<HReference.ComponentPair> { new HReference.ComponentPair { key = "label", value = label } };
        reference.colors = new List<HReference.ColorPair>();
        reference.strings = new List<HReference.StringPair> { new HReference.StringPair { key = "s", value = "v" } };
        reference.floats = new List<HReference.FloatPair> { new HReference.FloatPair { key = "f", value = 1.5f } };
        reference.ints = new List<HReference.IntPair>();
        Assert.Same(label, reference.GetComponentByKey<UILabel>("label"));
        // Missing keys give defaults: white for a colour, null for a string and 0 for an int.
        Assert.Equal(Color.white, reference.GetColorByKey("missing"));
        Assert.Equal("v", reference.GetStringByKey("s"));
        Assert.Null(reference.GetStringByKey("missing"));
        Assert.Equal(1.5f, reference.GetFloatByKey("f"));
        Assert.Equal(0, reference.GetIntByKey("missing"));

        // A copy's pairs are its own, and point into the copy.
        HReference copy = UnityEngine.Object.Instantiate(reference);
        copy.strings[0].value = "w";
        Assert.Equal("v", reference.GetStringByKey("s"));
        Assert.Same(copy.GetComponentInChildren<UILabel>(), copy.GetComponentByKey("label"));
    }
}
