/*
 * Drives UIScrollGrid, a pooled virtual list, inside a soft-clipped UIPanel. It checks which
 * pooled items get refilled, and with which data index and local y, as the view scrolls, jumps and
 * resizes and as entries are inserted or removed. Grid builds the panel, scroll view and grid,
 * calls SetData, and keeps the panel, grid and ROOT child in fields that Scroll, Take, Shown and
 * ActiveItems then read. The default fill callback records each refill as "data@y" in _calls. Take
 * hands those over and clears them, so each assertion sees only the calls made since the last one.
 * In the vertical layout the pitch is 60 (50 high plus 10 apart), so data i sits at y = -25 - 60·i
 * under ROOT.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

// Job 14: UIScrollGrid, the virtual list, and the rules of its window moves. A vertical list of 100x50 cells
// 10 apart in a 300x200 clip shows 6 pooled items.
public class ScrollGridTests : IDisposable
{
    /// <summary>
    /// Each test object gets its own temp persistent folder, which Dispose removes.
    /// </summary>
    readonly string _persistent = Path.Combine(Path.GetTempPath(), "alvania-grid-" + Guid.NewGuid().ToString("N"));
    readonly List<string> _calls = new List<string>();
    UIScrollGrid _grid;
    UIPanel _panel;
    Transform _root;

    public ScrollGridTests()
    {
        PlayerLoop.Reset();
        Player.Setup(Player.FindDataFolder(), _persistent, RuntimePlatform.LinuxPlayer);
    }

    public void Dispose()
    {
        PlayerLoop.Reset();
        if (Directory.Exists(_persistent)) Directory.Delete(_persistent, true);
    }

    Transform[] Grid(int count, UIScrollGrid.ScrollViewDataChangeUpdate update = null, bool horizontal = false)
    {
        GameObject prefab = new GameObject("cell", typeof(UISprite));
        prefab.GetComponent<UISprite>().width = 100;
        prefab.GetComponent<UISprite>().height = 50;
        GameObject go = new GameObject("list");
        // The object stays inactive until every field is set, so the components start up against
        // the final clip, movement and cell sizes.
        go.SetActive(false);
        _panel = go.AddComponent<UIPanel>();
        _panel.clipping = UIDrawCall.Clipping.SoftClip;
        _panel.baseClipRegion = new Vector4(0, 0, 300, 200);
        _panel.clipSoftness = Vector2.zero;
        go.AddComponent<UIScrollView>().movement = horizontal ? UIScrollView.Movement.Horizontal : UIScrollView.Movement.Vertical;
        _grid = go.AddComponent<UIScrollGrid>();
        _grid._gridSize = new Vector2(1, 1);
        _grid._itemSize = new Vector2(100, 50);
        _grid._spaceSize = horizontal ? new Vector2(10, 0) : new Vector2(0, 10);
        go.SetActive(true);
        Transform[] created = null;
        // A null update falls back to recording data@y; the last argument captures the pooled
        // items that SetData creates.
        _grid.SetData(prefab, count, 0, update ?? ((item, data, index) => _calls.Add(data + "@" + item.transform.localPosition.y)), ch => created = ch);
        _root = go.transform.Find("ROOT");
        return created;
    }

    /// <summary>
    /// Moves the panel and shifts its clip offset by the opposite amount, as a drag does, so a
    /// positive dy reveals later rows; the grid reacts on the next frame.
    /// </summary>
    void Scroll(float dy)
    {
        _panel.transform.localPosition += new Vector3(0, dy, 0);
        _panel.clipOffset -= new Vector2(0, dy);
        PlayerLoop.Step();
    }

    List<string> Take()
    {
        List<string> calls = new List<string>(_calls);
        _calls.Clear();
        return calls;
    }

    [Fact]
    public void SetDataFillsThePoolAndScrollingRefillsWhatComesIntoView()
    {
        Transform[] created = Grid(20);
        Assert.Equal(6, created.Length);
        // ROOT sits at the clip's top edge, 100 above its centre.
        Assert.Equal(new Vector3(0, 100, 0), _root.localPosition);
        Assert.Equal(new[] { "0@-25", "1@-85", "2@-145", "3@-205", "4@-265", "5@-325" }, Take());

        // After scrolling 300 the window starts at 4: items for 4 and 5 stay, and the four freed
        // items take data 6–9 at -25 - 60·i.
        Scroll(300);
        Assert.Equal(4, _grid.GetCurrentIndex());
        Assert.Equal(new[] { "6@-385", "7@-445", "8@-505", "9@-565" }, Take());

        // ScrollTo takes a one-based position: 20 would mean 19·60 = 1140, but the view is held at
        // 1020 with the window at 14, the last six entries. ScrollTo(1) goes back to 0.
        _grid.ScrollTo(20);
        PlayerLoop.Step();
        Assert.Equal(new Vector3(0, 1020, 0), _panel.transform.localPosition);
        Assert.Equal(14, _grid.GetCurrentIndex());
        _grid.ScrollTo(1);
        PlayerLoop.Step();
        Assert.Equal(Vector3.zero, _panel.transform.localPosition);
        Assert.Equal(0, _grid.GetCurrentIndex());
    }

    [Fact]
    public void WindowMovesRefreshOnlyTheItemsThatChangeDataAndClampAtTheEnd()
    {
        Grid(20);
        Scroll(300);
        Take();
        // Going back 120 leaves an offset of 180 and the window at 2; data 4–7 are already shown,
        // so only 2 and 3 are refilled.
        Scroll(-120);
        Assert.Equal(2, _grid.GetCurrentIndex());
        Assert.Equal(new[] { "2@-145", "3@-205" }, Take());

        // An offset of 780 puts the window at 12..17, which has no overlap with 2..7, so all six
        // items refill.
        Scroll(600);
        Assert.Equal(12, _grid.GetCurrentIndex());
        Assert.Equal(6, Take().Count);

        // Scroll pushes the panel past the end, yet the window stops at 14, which is 20 minus the
        // six pooled items; only 18 and 19 are new.
        Scroll(600);
        Assert.Equal(14, _grid.GetCurrentIndex());
        Assert.Equal(new[] { "18@-1105", "19@-1165" }, Take());

        // The range delegate reports the shown entries one-based, 15–20 for data 14–19, with the
        // asked range 1..100 cut down to them.
        _grid.SetDelegate((childs, data) => _calls.Add(string.Join(",", data)));
        _grid.UpdateIndexRange(1, 100);
        Assert.Equal("15,16,17,18,19,20", Take()[0]);
    }

    [Fact]
    public void InsertRemoveAndUpdateIndexKeepDataInPlace()
    {
        Grid(20);
        Take();
        // UpdateIndex is one-based: 3 refills data 2, and 15 lies outside the window 0..5, so
        // nothing is called for it.
        _grid.UpdateIndex(3);
        _grid.UpdateIndex(15);
        Assert.Equal(new[] { "2@-145" }, Take());

        // Inserting at one-based 2 refills only the item that now shows data 1. Removing it
        // refills only the item at the window's end, data 5.
        _grid.InsertIndex(2);
        Assert.Equal(new[] { "1@-85" }, Take());
        _grid.RemoveIndex(2);
        Assert.Equal(new[] { "5@-325" }, Take());

        // Three entries fill only three of the six pooled items.
        _grid.ResetNumAndPosition(3, 0);
        PlayerLoop.Step();
        Assert.Equal(new[] { "0@-25", "1@-85", "2@-145" }, Take());
        Assert.Equal(3, ActiveItems());

        // While the pool has room, the inserted item is made in place and given its own entry.
        _grid.InsertIndex(1);
        Assert.Equal(new[] { "0@-25" }, Take());
        _grid.InsertIndex(3);
        Assert.Equal(new[] { "2@-145" }, Take());
        // A removal while the pool has room calls no refill; four entries remain, so four items
        // are active.
        _grid.RemoveIndex(1);
        Assert.Empty(Take());
        Assert.Equal(4, ActiveItems());
    }

    [Fact]
    public void ResetNumAndPositionAndChangeSizeMoveTheViewAndRoot()
    {
        Grid(3);
        Take();
        // Here the position is zero-based: the view moves 10·60 = 600 and data 10 sits at -625
        // under ROOT.
        _grid.ResetNumAndPosition(30, 10);
        PlayerLoop.Step();
        Assert.Equal(new Vector3(0, 600, 0), _panel.transform.localPosition);
        Assert.Contains("10@-625", Take());

        // Doubling the clip height to 400 moves ROOT up to the new top edge, 200.
        _grid.ChangeSize(new Vector4(0, 0, 300, 400), Vector2.zero);
        Assert.Equal(new Vector3(0, 200, 0), _root.localPosition);

        // An animated ScrollTo to one-based 5 settles at 4·60 = 240 once enough frames have run.
        _grid.ScrollTo(5, true);
        for (int i = 0; i < 60; i++) PlayerLoop.Step();
        Assert.Equal(240f, _panel.transform.localPosition.y, 2);
    }

    [Fact]
    public void ChangesBeforeTheWindowKeepEachPositionOnItsEntry()
    {
        // Mirrors the grid's data in a real list so each shown item can be checked against what it
        // was filled with.
        List<string> data = new List<string>();
        for (int i = 0; i < 20; i++) data.Add("d" + i);
        Dictionary<GameObject, string> shown = new Dictionary<GameObject, string>();
        Grid(20, (item, d, index) => shown[item] = data[d]);
        Scroll(300);
        // With the window at 4, two removals and one insert before it leave data[4..9] as d5..d10.
        // The view keeps its place, and the items follow their entries.
        data.RemoveAt(1);
        _grid.RemoveIndex(2);
        data.Insert(0, "new");
        _grid.InsertIndex(1);
        data.RemoveAt(1);
        _grid.RemoveIndex(2);
        Assert.Equal(new[] { "d5", "d6", "d7", "d8", "d9", "d10" }, Shown(shown));

        // At the bottom the view also steps back one line.
        _grid.ScrollTo(20);
        PlayerLoop.Step();
        // Removing from 19 entries leaves 18, and the six shown are the last six, d14–d19.
        data.RemoveAt(0);
        _grid.RemoveIndex(1);
        Assert.Equal(new Vector3(0, 900, 0), _panel.transform.localPosition);
        Assert.Equal(new[] { "d14", "d15", "d16", "d17", "d18", "d19" }, Shown(shown));
    }

    [Fact]
    public void RemovingAtTheEndOfAHorizontalListStepsTheViewBackOneColumn()
    {
        // The horizontal pitch is 110, and ROOT sits at the clip's left edge, -150.
        Grid(20, (item, d, index) => { }, true);
        Assert.Equal(new Vector3(-150, 0, 0), _root.localPosition);
        _grid.ScrollTo(20);
        PlayerLoop.Step();
        Assert.Equal(1980f, _grid.GetScrollOffset());

        // Removing the last entry at the end pulls the scroll offset back one 110 column, from
        // 1980 to 1870, and the clip offset moves with it.
        _grid.RemoveIndex(20);
        Assert.Equal(1870f, _grid.GetScrollOffset());
        Assert.Equal(new Vector2(1870, 0), _panel.clipOffset);
    }

    /// <summary>
    /// Lists the data of the active items from top to bottom by local y; inactive pooled items are
    /// skipped.
    /// </summary>
    List<string> Shown(Dictionary<GameObject, string> shown)
    {
        List<Transform> items = new List<Transform>();
        for (int i = 0; i < _root.childCount; i++) if (_root.GetChild(i).gameObject.activeSelf) items.Add(_root.GetChild(i));
        items.Sort((x, y) => y.localPosition.y.CompareTo(x.localPosition.y));
        return items.ConvertAll(t => shown[t.gameObject]);
    }

    int ActiveItems()
    {
        int n = 0;
        for (int i = 0; i < _root.childCount; i++) if (_root.GetChild(i).gameObject.activeSelf) n++;
        return n;
    }
}
