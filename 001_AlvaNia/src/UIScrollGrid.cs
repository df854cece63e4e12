/*
 * Keeps a small pool of item objects under a "ROOT" child and reuses them as an NGUI scroll panel
 * moves, so a long grid of entries only ever has about one screen of items instantiated.
 * LateUpdate notices the panel has moved and turns the panel offset into the first visible entry
 * index. _resetItemIndex then rotates the pooled list, so the reused items get new cells from
 * PosVector and new data indices through the registered callbacks. _iCurrentItemIdx (entry shown
 * by _itemList[0]) and _iCurrentNums (total entries) are shared state that scrolling, inserting,
 * removing and count changes all keep in step. Most public indices are 1-based and are reduced by
 * one inside. Items that leave the window wait inactive in _tmpList and are reused before the
 * prefab is cloned again.
 */
using System.Collections.Generic;
using Core.Utilities;
using UnityEngine;

[AddComponentMenu("NGUI/Interaction/Scroll Grid")]
[ExecuteInEditMode]
[RequireComponent(typeof(UIScrollView))]
public class UIScrollGrid : MonoBehaviour
{
    /// <summary>
    /// Cells across the non-scrolling axis: with horizontal movement _gridSize.x cells stack in
    /// each column, with vertical movement _gridSize.y cells sit in each row (see PosVector).
    /// </summary>
    public Vector2 _gridSize;
    /// <summary>
    /// Cell size and gap, used both for placing items and for turning pixel offsets and view sizes
    /// into counts of lines.
    /// </summary>
    public Vector2 _itemSize;
    public Vector2 _spaceSize;

    public bool _bMoveBeyondBound = false;
    /// <summary>
    /// Optional inspector template; when set, SetPrefab() uses it in place of any prefab passed to
    /// SetData.
    /// </summary>
    public GameObject _scrollViewItem;

    /// <summary>
    /// Makes setDragFinished install its onDragFinished handler only once.
    /// </summary>
    private bool _dragFinishedSetting = false;
    /// <summary>
    /// Strength handed to SpringPanel.Begin for animated scrolls and for springing back past the
    /// start.
    /// </summary>
    public float _fAutoVelocity = 8;

    /// <summary>
    /// Per-item callback: the item object, its 0-based entry index, and the slot number recorded in
    /// _transform2Index when the item was placed.
    /// </summary>
    public delegate void ScrollViewDataChangeUpdate(GameObject item, int dataIndex, int itemIndex);

    /// <summary>
    /// Batch callback: items and their 1-based entry indices, paired by array position.
    /// </summary>
    public delegate void ScrollViewDataChangeUpdateEx(Transform[] childs, int[] dataIndex);

    /// <summary>
    /// Receives the items each time _insertItemList adds them to the pool, before any data is
    /// bound.
    /// </summary>
    public delegate void ScrollViewItemCreateDelForLua(Transform[] childs);

    private ScrollViewDataChangeUpdate _dataChangedUpdateDel = null;
    private ScrollViewItemCreateDelForLua _itemCreatedDelForLua = null;
    private ScrollViewDataChangeUpdateEx _itemDataUpdateEx = null;

    /// <summary>
    /// Cap on pooled items; SetMaxShowNum works it out from the view size when it is given 0.
    /// </summary>
    private int _iMaxShowNums = 0;
    /// <summary>
    /// Number of cells that fit entirely inside the view, recomputed from the clip size by
    /// _UpdateMaxCompleteShowNum.
    /// </summary>
    private int _iMaxCompleteShowNums = 0;
    private int _iCurrentNums = 0;
    /// <summary>
    /// Count as of the last adjustment; AdjustNumberChangePosition only acts when this differs from
    /// _iCurrentNums.
    /// </summary>
    private int _lastNum = 0;
    private GameObject _gItemPrefab = null;

    /// <summary>
    /// 0-based entry shown by _itemList[0]; slot i always shows entry _iCurrentItemIdx + i.
    /// </summary>
    private int _iCurrentItemIdx = 0;

    private UIScrollView _scrollView;
    private UIPanel _panel;
    private Vector3 _panelOrgLocalPos;

    private Transform _tItemRoot;
    /// <summary>
    /// Active items in entry order; the order is rotated as the window moves, rather than the items
    /// being rebuilt.
    /// </summary>
    private List<Transform> _itemList = new List<Transform>();
    /// <summary>
    /// Inactive items waiting for reuse; items are added and taken at the front, so the most
    /// recently freed item is reused first.
    /// </summary>
    private List<Transform> _tmpList = new List<Transform>();
    /// <summary>
    /// Slot an item was in when _insertItemList last placed it; it is passed as itemIndex to the
    /// per-item callback and is not updated when items rotate.
    /// </summary>
    private Dictionary<Transform, int> _transform2Index = new Dictionary<Transform, int>();
    private int[] dataIndexMap = new int[1000];

    /// <summary>
    /// Maps an entry index to a local position under ROOT; it is built once in Init from the size
    /// fields as they are at that moment.
    /// </summary>
    private PosVector _posList;

    // Use this for initialization
    private void Awake()
    {
        _scrollView = GetComponent<UIScrollView>();
        _panel = GetComponent<UIPanel>();

        //重新设置ROOT的位置
        _tItemRoot = UIUtil.GetChildByName(transform, "ROOT");

        if (_tItemRoot == null)
        {
            GameObject rootgo = new GameObject();
            rootgo.name = "ROOT";
            rootgo.transform.SetParent(transform);
            // A unit scale keeps PosVector distances in panel units.
            rootgo.transform.localScale = Vector3.one;
            _tItemRoot = rootgo.transform;
        }

        UpdateRootPosition();
    }


    void Start()
    {
    }

    private void OnEnable()
    {
        // Init only does its work the first time, so enabling the component again does not record
        // a new panel origin.
        Init();
    }


    private void Init()
    {
        // _posList doubles as the "already initialised" flag; _adjustItem also calls Init, so
        // setting data on a component that has not been enabled yet still works.
        if (_posList == null)
        {
            _posList = new PosVector(_itemSize, _spaceSize, _gridSize, _scrollView.movement);
            _initScroll();
        }
    }

    /// <summary>
    /// Panel position as last seen by LateUpdate (or by _initScroll); _GetFirstShowIndex reads this
    /// rather than the live transform.
    /// </summary>
    private Vector3 _panelPos = Vector3.zero;

    // Update is called once per frame
    void Update()
    {
    }

    void FixedUpdate()
    {
    }

    void LateUpdate()
    {
        // LateUpdate runs after the scroll view has moved the panel this frame, and the items are
        // rebound only when the position actually changed.
        var pos = _panel.transform.localPosition;

        if (pos.Equals(_panelPos))
        {
            return;
        }

        _panelPos = pos;

        UpdateAtNewPosition();
    }

    public void UpdateAtNewPosition()
    {
        // The first visible entry may be negative or past the end here; _resetItemIndex clamps it.
        var idx = _GetFirstShowIndex();

        ResetPostion(idx, false);
    }

    #region 数据设置

    //注意maxNums不受MaxShowNum限制
    public void SetData(GameObject itemPrefab, int maxNums, int currentNums,
        ScrollViewDataChangeUpdate del)
    {
        // SetPrefab() runs next and replaces this prefab with _scrollViewItem whenever the
        // inspector item is set.
        _gItemPrefab = itemPrefab;
        SetPrefab();
        // ScrollTo(1) takes the index<=0 path, which skips the count check, so it can move the
        // panel to the start before the new count is set.
        ScrollTo(1);
        // currentNums is the pool cap, not the entry count; 0 makes the cap come from the view
        // size.
        SetMaxShowNum(currentNums);
        _dataChangedUpdateDel = del;
        _iCurrentItemIdx = 0;
        // All current items go back to the reuse pool before SetNum rebuilds the pool and
        // UpdateItem binds data to it.
        _removeAllObject();
        SetNum(maxNums);
        UpdateItem();
    }

    public void SetData(GameObject itemPrefab, int maxNums, int currentNums, ScrollViewDataChangeUpdate del,
        ScrollViewItemCreateDelForLua delForLua)
    {
        // Set before delegating so the items created inside SetData already reach the Lua creation
        // callback.
        _itemCreatedDelForLua = delForLua;
        SetData(itemPrefab, maxNums, currentNums, del);
    }

    #endregion

    //idx 是以0为起始的下标
    public void ResetPostion(int idx = 0)
    {
        // Only rebinds pooled items to the new window; the panel itself is not moved.
        ResetPostion(idx, true);
    }

    public void ResetPostion(int idx, bool isInit)
    {
        _resetItemIndex(idx);
    }

    private void _resetItemIndex(int newFirstItemIndex, bool update = true)
    {
        // itemCount is the pool size, which is the width of the window.
        var itemCount = _itemList.Count;
        var numCount = _iCurrentNums;

        // Clamps to [0, _iCurrentNums - itemCount]; with 50 entries and 12 items, a request for 45
        // becomes 38, and with fewer entries than items it becomes 0.
        newFirstItemIndex = _computeIndex(newFirstItemIndex, itemCount);
        // An unchanged window triggers no repositioning and no callbacks.
        if (newFirstItemIndex == _iCurrentItemIdx)
        {
            return;
        }

        int[] indexArray = null;
        Transform[] childs = null;

        if (_iCurrentItemIdx > newFirstItemIndex)
        {
            // The windows do not overlap, so every item gets a new entry, newFirst+1 up to
            // newFirst+itemCount in 1-based form.
            if (newFirstItemIndex + itemCount <= _iCurrentItemIdx)
            {
                childs = _itemList.ToArray();
                indexArray = new int[itemCount];
                for (int i = 0; i < itemCount; i++)
                {
                    indexArray[i] = i + (newFirstItemIndex + 1);
                }
            }
            else
            {
                // Overlap when moving back: the last shift items wrap to the front. With 12 items,
                // current 20 and new 17, shift is 3 and cutPos is 9, so slots 9..11 move to the
                // front and get 1-based entries 18..20.
                var cutPos = itemCount - (_iCurrentItemIdx - newFirstItemIndex);
                var newLen = itemCount - cutPos;
                var objs = _itemList.GetRange(cutPos, newLen);
                _itemList.RemoveRange(cutPos, newLen);
                _itemList.InsertRange(0, objs);
                childs = objs.ToArray();
                var len = newLen;
                indexArray = new int[len];
                for (int i = 0; i < len; i++)
                {
                    indexArray[i] = i + (newFirstItemIndex + 1);
                }
            }
        }
        else if (_iCurrentItemIdx < newFirstItemIndex)
        {
            // No overlap moving forward, so the whole pool is rebound, in the same way as the
            // backward case.
            if (_iCurrentItemIdx + itemCount <= newFirstItemIndex)
            {
                childs = _itemList.ToArray();
                indexArray = new int[itemCount];
                for (int i = 0; i < itemCount; i++)
                {
                    indexArray[i] = i + (newFirstItemIndex + 1);
                }
            }
            else
            {
                // Overlap moving forward: the first shift items wrap to the back. With 12 items,
                // current 20 and new 23, cutPos is 9, and slots 0..2 go to the end with 1-based
                // entries 23+9+1 = 33..35, the last three of the new window.
                var cutPos = itemCount - (newFirstItemIndex - _iCurrentItemIdx);
                var newLen = itemCount - cutPos;
                var objs = _itemList.GetRange(0, newLen);
                _itemList.RemoveRange(0, newLen);
                _itemList.AddRange(objs);
                childs = objs.ToArray();
                var len = newLen;
                indexArray = new int[len];
                for (int i = 0; i < len; i++)
                {
                    indexArray[i] = i + (newFirstItemIndex + cutPos + 1);
                }
            }
        }

        // Must be set before _resetActive, which places slot i at cell newFirst + i.
        _iCurrentItemIdx = newFirstItemIndex;
        _resetActive(newFirstItemIndex);
        // AdjustNumberChangePosition passes false because UpdateItem refreshes every entry
        // straight afterwards.
        if (update)
        {
            _updateDataList(childs, indexArray);
        }
    }

    /// <summary>
    /// Re-places every item at its cell, renames it "Item&lt;slot&gt;-&lt;entry&gt;" for the
    /// hierarchy, and hides slots numbered at or above the entry count, which only happens when
    /// there are fewer entries than pooled items.
    /// </summary>
    private void _resetActive(int newFirstItemIndex, bool isInit = true)
    {
        var itemCount = _itemList.Count;
        for (int i = 0; i < itemCount; i++)
        {
            if (i >= _iCurrentNums)
            {
                _itemList[i].gameObject.SetActive(false);
            }
            else
            {
                if (isInit)
                {
                    int index = i + newFirstItemIndex;
                    _itemList[i].localPosition = _posList[index];
                    _itemList[i].gameObject.name = "Item" + i + "-" + index;
                }

                _itemList[i].gameObject.SetActive(true);
            }
        }
    }

    //每次num最好为1
    public void InsertIndex(int index)
    {
        // index arrives 1-based; anything at or below 1 inserts at the front.
        index -= 1;

        if (index < 0)
        {
            index = 0;
        }

        int itemCount = _itemList.Count;
        // The count rises before any item work, so the clamps and positions below already see the
        // new entry.
        _iCurrentNums = _iCurrentNums + 1;
        _lastNum = _iCurrentNums;
        // The pool still has room, so a new item is placed at the entry's slot; the items after it
        // only move, because their entries moved one later too.
        if (itemCount < _iMaxShowNums)
        {
            //itemCount剩余位数足够
            _insertItemList(index - _iCurrentItemIdx, 1);
            UpdateIndexRange(index + 1, index + 1);
            return;
        }

        // An insert after the window changes only the count; the visible entries stay as they are.
        if (index >= _iCurrentItemIdx + itemCount)
        {
            return;
        }

        if (index >= _iCurrentItemIdx)
        {
            // Inside the window the last item is recycled into the insert slot and bound to the
            // new entry; the items between only move one cell.
            _removeAndInsert(itemCount - 1, index - _iCurrentItemIdx);
        }
        else
        {
            // An insert before the window shifts every visible entry one later, so the last item
            // moves to the front and takes entry _iCurrentItemIdx.
            _removeAndInsert(itemCount - 1, 0);
        }
    }

    //每次num最好为1
    public void RemoveIndex(int index)
    {
        // index arrives 1-based; 0 or less removes the last entry, and anything past the end is
        // ignored.
        index -= 1;
        if (index < 0)
        {
            index = _iCurrentNums - 1;
        }
        else if (index > _iCurrentNums - 1)
        {
            return;
        }

        int itemCount = _itemList.Count;

        //可以一次显示完全
        if (_iCurrentNums <= itemCount)
        {
            // Here the entry index is used directly as the slot, and the freed item goes back to
            // the reuse pool.
            _removeItemList(index, 1);
            _iCurrentNums = _iCurrentNums - 1;
            _lastNum = _iCurrentNums;


            return;
        }

        //底部
        if (_iCurrentItemIdx + itemCount == _iCurrentNums)
        {
            // The window touches the end, so it has to step back one entry (subCurrentItemIdx).
            // The moved item goes to slot 0 and is bound to the entry that newly enters at the
            // top.
            if (index >= _iCurrentItemIdx)
            {
                _removeAndInsert(index - _iCurrentItemIdx, 0, true);
            }
            else
            {
                // The entries before the window shift it one back; the items keep their data and only move.
                _removeAndInsert(0, 0, true);
            }

            //如果减少这个物品不相满足剩下最后一行的情况，只能回滚到原始倒数第二个边缘位置
            if (_scrollView.movement == UIScrollView.Movement.Horizontal)
            {
                // _iCurrentNums still holds the old count here. The test holds when the count is 1
                // more than a multiple of the cells per line: with 3 per column, 7 entries fill
                // columns of 3, 3 and 1, and removing one empties the last column.
                if (Mathf.CeilToInt(_iCurrentNums / _gridSize.x) - 1 ==
                    Mathf.CeilToInt((_iCurrentNums - 1) / _gridSize.x))
                {
                    //需要调整bounds范围
                    Vector3 localPos = _panel.transform.localPosition;
                    // The panel moves one column width back while clipOffset moves the opposite
                    // way, the same pairing SetTargetPanelPosition uses, so the contents shift and
                    // the view does not run past the shorter content.
                    localPos.x = localPos.x + (_itemSize.x + _spaceSize.x);
                    _panel.transform.localPosition = localPos;

                    var clipOffSet = _panel.clipOffset;
                    var x = clipOffSet.x;

                    x -= _itemSize.x + _spaceSize.x;

                    clipOffSet.x = x;
                    _panel.clipOffset = clipOffSet;
                }
            }
            else if (_scrollView.movement == UIScrollView.Movement.Vertical)
            {
                if (Mathf.CeilToInt(_iCurrentNums / _gridSize.y) - 1 ==
                    Mathf.CeilToInt((_iCurrentNums - 1) / _gridSize.y))
                {
                    //需要调整bounds范围
                    Vector3 localPos = _panel.transform.localPosition;
                    // The vertical version of the same correction: the panel drops one row height
                    // and clipOffset.y rises by the same amount.
                    localPos.y = localPos.y - (_itemSize.y + _spaceSize.y);
                    _panel.transform.localPosition = localPos;

                    var clipOffSet = _panel.clipOffset;
                    var y = clipOffSet.y;

                    y += _itemSize.y + _spaceSize.y;

                    clipOffSet.y = y;
                    _panel.clipOffset = clipOffSet;
                }
            }
        }
        else
        {
            //移动到最后下一个是后边的数据,不用修改
            if (index >= _iCurrentItemIdx + itemCount)
            {
                _iCurrentNums = _iCurrentNums - 1;
                _lastNum = _iCurrentNums;
                return;
            }

            //中间元素的情况
            if (index >= _iCurrentItemIdx)
            {
                //正确移动到开始的两个位置
                _removeAndInsert(index - _iCurrentItemIdx, itemCount - 1);
            }
            else
            {
                // Every entry in view moves up one: the first item goes to the end for the new last entry.
                _removeAndInsert(0, itemCount - 1);
            }
        }

        // The count drops only after the items have been rotated; _removeAndInsert works out
        // entries from _iCurrentItemIdx and the slot, not from the count.
        _iCurrentNums = _iCurrentNums - 1;
        _lastNum = _iCurrentNums;
    }

    /// <summary>
    /// Moves one item between slots and rebinds only that item, to entry _iCurrentItemIdx +
    /// addIndex. The items it passes over keep their data and only get new cells.
    /// </summary>
    private void _removeAndInsert(int removeIndex, int addIndex, bool subCurrentItemIdx = false)
    {
        var item = _itemList[removeIndex];
        int count = _itemList.Count;
        _itemList.RemoveAt(removeIndex);
        _itemList.Insert(addIndex, item);

        if (subCurrentItemIdx)
        {
            _iCurrentItemIdx--;
        }

        //因为是随便移动一个变化后的index，所以是min
        int minIndex = System.Math.Min(removeIndex, addIndex);
        // Every slot from the lower of the two indices to the end may have moved by one. With
        // remove 4 and add 11, slots 4..11 are re-placed.
        _updatePosition(minIndex, count - minIndex);
        _updateData(item, _iCurrentItemIdx + addIndex + 1);
    }

    public void UpdateIndex(int index)
    {
        // 1-based; an entry outside the window is ignored because no item shows it.
        index -= 1;
        int startIndex = _iCurrentItemIdx;
        int count = _itemList.Count;
        int pos = index - _iCurrentItemIdx;
        if (pos < 0 || pos >= count)
        {
            return;
        }

        _updateData(_itemList[pos], index + 1);
    }

    public void UpdateIndexRange(int first, int last)
    {
        // Both bounds are 1-based and inclusive, and they are trimmed to the window. With the
        // window at entries 20..31 and a request for 1..25, start becomes 20 and the slots 0..4
        // get 1-based entries 21..25.
        first -= 1;
        last -= 1;
        if (first > last)
        {
            return;
        }

        int itemCount = _itemList.Count;
        int startIndex = _iCurrentItemIdx;
        int endIndex = _iCurrentItemIdx + itemCount;
        List<Transform> objs = new List<Transform>();
        int start = System.Math.Max(first, startIndex);
        int num = 0;
        // If first is at or past the end of the window the loop never runs, and the empty check
        // below returns without calling anything.
        for (int i = start; i < endIndex && i <= last; i++)
        {
            int pos = i - _iCurrentItemIdx;
            var obj = _itemList[pos];
            objs.Add(obj);
            num++;
        }

        if (objs.Count == 0)
        {
            return;
        }

        int[] indexArray = new int[num];
        // Fills from the back while num counts down, giving indexArray[k] = start + k + 1.
        while (num > 0)
        {
            num--;
            indexArray[num] = start + num + 1;
        }

        _updateDataList(objs.ToArray(), indexArray);
    }

    private void _updateData(Transform data, int dataIndex)
    {
        var childs = new Transform[] {data};
        var indexArray = new int[] {dataIndex};
        _updateDataList(childs, indexArray);
    }

    private void _updateDataList(Transform[] dataList, int[] dataIndexList)
    {
        // The batch callback gets 1-based entries. The per-item callback below gets them minus
        // one, together with the item's recorded slot.
        if (_itemDataUpdateEx != null)
        {
            _itemDataUpdateEx.Invoke(dataList, dataIndexList);
        }

        // 兼容老的Lua端数据
        if (_dataChangedUpdateDel != null)
        {
            int len = dataList.Length;
            for (int i = 0; i < len; i++)
            {
                Transform data = dataList[i];
                // Every item placed by _insertItemList has an entry in this map, because the slot
                // is written whenever an item is created.
                int itemIndex = _transform2Index[data];
                _dataChangedUpdateDel.Invoke(data.gameObject, dataIndexList[i] - 1, itemIndex);
            }
        }
    }

    public void SetDelegate(ScrollViewDataChangeUpdateEx update)
    {
        _itemDataUpdateEx = update;
    }

    public void SetPrefab()
    {
        if (_scrollViewItem != null)
        {
            _gItemPrefab = _scrollViewItem;
            // The template is turned off so it does not show itself; _createObject turns each copy
            // back on.
            _gItemPrefab.SetActive(false);
        }
    }

    public void SetPrefab(GameObject go)
    {
        _gItemPrefab = go;
    }

    public void SetMaxNum(int maxNums)
    {
        SetNum(maxNums);
    }

    private int GetFixedMaxShowNums()
    {
        // Cells per line in the scrolling direction, read off _gridSize according to the movement.
        var gridSizeSub = 0;
        if (_scrollView.movement == UIScrollView.Movement.Horizontal)
        {
            gridSizeSub = (int) _gridSize.x;
        }
        else if (_scrollView.movement == UIScrollView.Movement.Vertical)
        {
            gridSizeSub = (int) _gridSize.y;
        }

        //除不尽点最小公位
        return _iMaxCompleteShowNums - (gridSizeSub - (_iCurrentNums % gridSizeSub));
    }

    //计算正确的firstIndex
    private int _computeIndex(int newFirstItemIndex, int scope)
    {
        int maxNums = _iCurrentNums;
        // The upper clamp comes first, so when scope is at least the count, the lower clamp turns
        // the negative result into 0.
        if (newFirstItemIndex >= (maxNums - scope))
        {
            newFirstItemIndex = maxNums - scope;
        }

        if (newFirstItemIndex < 0)
        {
            newFirstItemIndex = 0;
        }

        return newFirstItemIndex;
    }

    public int GetCurrentIndex()
    {
        return _iCurrentItemIdx;
    }

    public void SetNum(int num)
    {
        // The old count is kept before it is overwritten, so AdjustNumberChangePosition can tell
        // that the count changed.
        _lastNum = _iCurrentNums;
        _iCurrentNums = num;
        _adjustItem(num);
        if (_lastNum > num)
        {
        }
    }

    //为了修复数值变小之后的滑动停顿，但是会导致修正之后位置小于0偏移的问题，修正值为负可以忽略这个问题
    private int _GetFirstShowIndex(int revise = -20)
    {
        // The panel offset from its origin is divided by line pitch, and the whole lines scrolled
        // past are multiplied by the cells per line. Horizontally, item 100, space 10 and the
        // panel at -250 give (270 - 10) / 110 = 2.36, so 2 lines and entry 6 with 3 per column.
        // The int cast truncates toward zero, and _computeIndex clamps what is left.
        int start = 0;
        int number = 0;
        if (_scrollView.movement == UIScrollView.Movement.Horizontal)
        {
            float panelOffset = _panelPos.x - _panelOrgLocalPos.x + revise;
            number = (int) ((-panelOffset - _spaceSize.x) / (_itemSize.x + _spaceSize.x));
            start = number * (int) _gridSize.x;
        }
        else if (_scrollView.movement == UIScrollView.Movement.Vertical)
        {
            float panelOffset = _panelPos.y - _panelOrgLocalPos.y + revise;
            // Scrolling down raises the panel's y. With y at +250 the offset is 230, and (230 +
            // 10) / 110 = 2.18, so 2 rows are past.
            number = (int) ((panelOffset + _spaceSize.y) / (_itemSize.y + _spaceSize.y));
            start = number * (int) _gridSize.y;
        }

        return start;
    }

    public int GetFirstShowIndex()
    {
        // The same first visible entry, but 1-based for callers.
        int start = _GetFirstShowIndex();
        return start + 1;
    }

    //得到可显示区域的大小
    //得到左边区域的大小
    public int _getViewWidth()
    {
        // The clip width is rounded to an even integer and halved, the soft edge is taken off, and
        // the result is doubled. For example 501.4 becomes 500, then 250, minus a softness of 4
        // gives 246, returned as 492.
        var finalPanelClip = _panel.finalClipRegion; //item panel齐全

        var intx = Mathf.RoundToInt(finalPanelClip.z);

        //保证为偶数
        if ((intx & 1) != 0)
        {
            intx -= 1;
        }

        float maxVisible = intx * 0.5f;

        maxVisible = Mathf.Round(maxVisible);

        if (_panel.clipping == UIDrawCall.Clipping.SoftClip)
        {
            // Damn the ceiling
            maxVisible -= _panel.clipSoftness.x;
        }

        return (int) (maxVisible * 2);
    }

    //得到上边区域的大小
    public int _getViewHeight()
    {
        // The height version of _getViewWidth, using the clip height and the vertical softness.
        var finalPanelClip = _panel.finalClipRegion; //item panel齐全

        var inty = Mathf.RoundToInt(finalPanelClip.w);
        //保证为偶数
        if ((inty & 1) != 0)
        {
            inty -= 1;
        }

        float maxVisible = inty * 0.5f;

        maxVisible = Mathf.Round(maxVisible);

        if (_panel.clipping == UIDrawCall.Clipping.SoftClip)
        {
            // Damn the ceiling
            maxVisible -= _panel.clipSoftness.y;
        }

        return (int) (maxVisible * 2);
    }

    public void SetMaxShowNum(int maxShowNum)
    {
        _iMaxShowNums = maxShowNum;

        //maxShowNum = 0，需要动态计算
        if (maxShowNum == 0)
        {
            // Lines that fit, rounded up, plus two spare lines, times cells per line. A 492 view
            // with 100 items and 10 spacing gives ceil(502 / 110) = 5, plus 2 makes 7 lines, which
            // is 21 items at 3 per line.
            if (_scrollView.movement == UIScrollView.Movement.Horizontal)
            {
                var viewWidth = _getViewWidth();

                //动态取2格备用，防止item本身有padding
                var num = Mathf.CeilToInt((viewWidth + _spaceSize.x) / (_itemSize.x + _spaceSize.x)) + 2;

                _iMaxShowNums = Mathf.FloorToInt(num * _gridSize.x);
            }
            else if (_scrollView.movement == UIScrollView.Movement.Vertical)
            {
                var viewHeight = _getViewHeight();

                //动态取2格备用，防止item本身有padding
                var num = Mathf.CeilToInt((viewHeight + _spaceSize.y) / (_itemSize.y + _spaceSize.y)) + 2;

                _iMaxShowNums = Mathf.FloorToInt(num * _gridSize.y);
            }
        }
    }

    //计算可完全显示的最大数量
    public void _UpdateMaxCompleteShowNum()
    {
        if (_scrollView.movement == UIScrollView.Movement.Horizontal)
        {
            var viewWidth = _getViewWidth();

            // Rounded down and with no spare lines: the 492 view holds 4 whole lines, so 12 cells
            // at 3 per line.
            var num = Mathf.FloorToInt((viewWidth + _spaceSize.x) / (_itemSize.x + _spaceSize.x));

            _iMaxCompleteShowNums = Mathf.FloorToInt(num * _gridSize.x);
        }
        else if (_scrollView.movement == UIScrollView.Movement.Vertical)
        {
            var viewHeight = _getViewHeight();

            var num = Mathf.FloorToInt((viewHeight + _spaceSize.y) / (_itemSize.y + _spaceSize.y));

            _iMaxCompleteShowNums = Mathf.FloorToInt(num * _gridSize.y);
        }
    }

    public void SetBasic(ScrollViewDataChangeUpdateEx update, GameObject itemPrefab, int maxNums, int maxShowNum)
    {
        // The order matters: SetNum creates the items, so the prefab and the cap have to be in
        // place first. No data callback runs here; UpdateItem binds the data.
        SetDelegate(update);
        SetPrefab(itemPrefab);
        SetMaxShowNum(maxShowNum);
        SetNum(maxNums);
    }

    /// <summary>
    /// 重置数量并scroll
    /// </summary>
    /// <param name="maxNums"></param>
    /// <param name="idx"></param>
    public void ResetNumAndPosition(int maxNums, int idx)
    {
        // The window is clamped and rebound at the 0-based idx, and then the scroll view's own
        // ResetPosition is called.
        SetNum(maxNums);
        UpdateItem();
        _resetItemIndex(idx);
        _scrollView.ResetPosition();
    }

    //更新下标: 1开始
    public void UpdateItem()
    {
        // The window is corrected for a changed count first, and then every entry in it is
        // rebound.
        AdjustNumberChangePosition();
        UpdateIndexRange(1, _iCurrentNums);
    }

    public void AdjustNumberChangePosition()
    {
        //修正数值大小后可能导致现实不同步问题
        if (_lastNum != _iCurrentNums)
        {
            // The clamp here uses the fully visible count; _resetItemIndex clamps again using the
            // pool size. ScrollTo then moves the panel to match, taking a 1-based index.
            var idx = _GetFirstShowIndex();
            idx = _computeIndex(idx, _iMaxCompleteShowNums);
            _resetItemIndex(idx, false);
            ScrollTo(idx + 1);
            _lastNum = _iCurrentNums;
        }
    }

    public void UpdateItem(int maxNums)
    {
        // The pool is resized for maxNums without touching _iCurrentNums, and entries 1..maxNums
        // are then refreshed as far as the window reaches.
        _adjustItem(maxNums);
        UpdateIndexRange(1, maxNums);
    }

    /// <summary>
    /// 跳转到位置
    /// </summary>
    /// <param name="idx"></param>
    public void GotoIndex(int idx)
    {
        // idx is 0-based here, unlike ScrollTo.
        ScrollTo(idx + 1, false); //使用Move方便下面获取位置是当前的位置
    }

    public void ScrollTo(int index)
    {
        ScrollTo(index, false);
    }

    /// <summary>
    /// 滚动到指定下标
    /// </summary>
    /// <param name="index">order form 1</param>
    /// <param name="action">是否需要动画</param>
    public void ScrollTo(int index, bool action)
    {
        // Converted to 0-based. Anything at or below the first entry goes to the start even with
        // no entries; otherwise an empty list does nothing, and indices past the end are clamped
        // to the last entry.
        index = index - 1;
        if (index <= 0)
        {
            index = 0;
        }
        else
        {
            if (_iCurrentNums <= 0)
            {
                return;
            }

            if (index >= _iCurrentNums)
            {
                index = _iCurrentNums - 1;
            }
        }

        var targetPos = _panelOrgLocalPos;
        if (_scrollView.movement == UIScrollView.Movement.Horizontal)
        {
            targetPos = _getHorizontalPosition(index);
        }
        else if (_scrollView.movement == UIScrollView.Movement.Vertical)
        {
            targetPos = _getVerticalPosition(index);
        }

        // An animated scroll springs the panel. Otherwise it jumps at once, and LateUpdate rebinds
        // the items on the next frame once it sees the new position.
        if (action)
        {
            SpringPanel.Begin(_panel.cachedGameObject,
                targetPos, _fAutoVelocity);
        }
        else
        {
            SetTargetPanelPosition(targetPos);
        }
    }

    public float GetScrollOffset()
    {
        // The sign is chosen so that scrolling forward is positive both ways: horizontally the
        // panel moves left, and vertically it moves up. SetScrollOffset reverses this.
        var scrollOffset = 0f;
        var pos = _panel.transform.localPosition;
        if (_scrollView.movement == UIScrollView.Movement.Horizontal)
        {
            scrollOffset = _panelOrgLocalPos.x - pos.x;
        }
        else if (_scrollView.movement == UIScrollView.Movement.Vertical)
        {
            scrollOffset = pos.y - _panelOrgLocalPos.y;
        }

        return scrollOffset;
    }

    public void SetScrollOffset(float offset)
    {
        var orgPos = _panelOrgLocalPos;
        var posX = orgPos.x;
        var posY = orgPos.y;
        var posZ = orgPos.z;
        if (_scrollView.movement == UIScrollView.Movement.Horizontal)
        {
            posX -= offset;
        }
        else if (_scrollView.movement == UIScrollView.Movement.Vertical)
        {
            posY += offset;
        }

        SetTargetPanelPosition(new Vector3(posX, posY, posZ));
    }

    private void SetTargetPanelPosition(Vector3 targetPos)
    {
        // Moving the panel and shifting clipOffset by the opposite amount keeps the clip region
        // still while the contents move. Moving x from 0 to -220 adds 220 to clipOffset.x.
        var orgPos = _panel.transform.localPosition;
        _panel.transform.localPosition = targetPos;

        var clipOffSet = _panel.clipOffset;
        clipOffSet.x -= targetPos.x - orgPos.x;
        clipOffSet.y -= targetPos.y - orgPos.y;
        _panel.clipOffset = clipOffSet;
    }

    private Vector3 _getHorizontalPosition(int index)
    {
        var finalPanelClip = _getViewWidth();

        var maxWidth = _itemSize.x + _spaceSize.x;
        // The floor is taken after multiplying by the cells per line. A 492 view gives 502 / 110 *
        // 3 = 13.69, so 13 cells.
        var canDisplayCount =
            Mathf.FloorToInt((finalPanelClip + _spaceSize.x) / maxWidth * (int) _gridSize.x);

        //该Panel下能显示的最大数量
        if (canDisplayCount > _iCurrentNums)
        {
            index = 0;
        }
        else
        {
            // Clamped so the last whole column can still be seen. With 40 entries and 3 per
            // column, (42 / 3) * 3 - 13 = 29.
            index = (System.Math.Min(index,
                (_iCurrentNums + (int) _gridSize.x - 1) / (int) _gridSize.x * (int) _gridSize.x - canDisplayCount));
        }

        // Adding half an item width cancels PosVector's centring term, so the panel is shifted
        // left by whole columns up to the target column's leading edge.
        Vector3 pos = new Vector3(_panelOrgLocalPos.x - _posList[index].x + _itemSize.x / 2, _panelOrgLocalPos.y,
            _panelOrgLocalPos.z);
        return pos;
    }

    private Vector3 _getVerticalPosition(int index)
    {
        var finalPanelClip = _getViewHeight(); //item panel齐全
        var maxHeight = _itemSize.y + _spaceSize.y;

        // The same count as the horizontal case, using rows of _gridSize.y cells.
        var canDisplayCount =
            Mathf.FloorToInt(((finalPanelClip + _spaceSize.y) / maxHeight) * (int) _gridSize.y);

        if (canDisplayCount > _iCurrentNums)
        {
            index = 0;
        }
        else
        {
            index = (System.Math.Min(index,
                (_iCurrentNums + (int) _gridSize.y - 1) / (int) _gridSize.y * (int) _gridSize.y - canDisplayCount));
        }

        // Taking away half an item height cancels the -_itemSize.y/2 in PosVector, so the panel
        // rises by whole rows to the top of the target row.
        Vector3 pos = new Vector3(_panelOrgLocalPos.x, _panelOrgLocalPos.y - _posList[index].y - _itemSize.y / 2,
            _panelOrgLocalPos.z);
        return pos;
    }

    public void ChangeSize(Vector4 clipSize, Vector2 offset)
    {
        // Only the fully visible count and the root are updated; the pool cap from SetMaxShowNum
        // stays as it was.
        _panel.baseClipRegion = clipSize;
        _panel.clipOffset = offset;
        _UpdateMaxCompleteShowNum();
        UpdateRootPosition();
    }

    private void UpdateRootPosition()
    {
        var clipRegion = _panel.finalClipRegion;
        if (_scrollView.movement == UIScrollView.Movement.Horizontal)
        {
            // Horizontally ROOT sits on the clip region's left edge and is centred vertically,
            // which matches PosVector's columns growing right from 0. Vertically it sits on the
            // top edge and is centred horizontally.
            _tItemRoot.localPosition = new Vector3(-_panel.GetViewSize().x / 2 + clipRegion.x, clipRegion.y, 0);
        }
        else if (_scrollView.movement == UIScrollView.Movement.Vertical)
        {
            _tItemRoot.localPosition = new Vector3(0 + clipRegion.x, _panel.GetViewSize().y / 2 + clipRegion.y, 0);
        }
    }

    private void _initScroll()
    {
        if (_scrollView.movement == UIScrollView.Movement.Horizontal)
        {
            // The content pivot is put on the leading edge before ResetPosition, so the origin
            // recorded below is the start-of-content position that every offset is measured from.
            _scrollView.contentPivot = UIWidget.Pivot.Left;
        }
        else
        {
            _scrollView.contentPivot = UIWidget.Pivot.Top;
        }

        _scrollView.ResetPosition();

        _panelOrgLocalPos = _panel.transform.localPosition;
        // _panelPos is matched to it, so the first LateUpdate does not count this as a movement.
        _panelPos = _panel.transform.localPosition;
        _UpdateMaxCompleteShowNum();
    }

    private void _adjustItem(int num)
    {
        Init();
        // Once the entries come close to the pool cap, the handler that springs back past the
        // start is installed.
        if (num > _iMaxShowNums - 2)
        {
            setDragFinished();
        }

        // The pool holds min(count, cap) items; extra items are freed from the end, and missing
        // items are appended at the end.
        var countNum = System.Math.Min(num, _iMaxShowNums);
        var itemCount = _itemList.Count;
        var needNum = countNum - itemCount;
        if (needNum == 0)
        {
            return;
        }

        if (needNum < 0)
        {
            //处理 多余的prefab回收
            _removeLast(-needNum);
            return;
        }

        _insertItemList(itemCount, needNum);
    }

    //插入一个item到位置pos上
    private void _insertItem(int index, Transform item)
    {
        var items = new Transform[] {item};
        _insertItemList(index, 1, items);
    }

    //创建一个物体
    private Transform _createObject()
    {
        var len = _tmpList.Count;
        GameObject obj;
        // An item from the front of the reuse pool is used before the prefab is cloned under ROOT.
        if (len > 0)
        {
            var go = _tmpList[0];
            _tmpList.RemoveAt(0);
            obj = go.gameObject;
        }
        else
        {
            obj = Resourcer.Clone(_gItemPrefab, _tItemRoot);
        }

        obj.SetActive(true);
        return obj.transform;
    }

    //移除一个物体
    private void _removeObject(Transform ts)
    {
        // The item stays under ROOT and is only turned off.
        _tmpList.Insert(0, ts);
        ts.gameObject.SetActive(false);
    }

    private void _removeAllObject()
    {
        var itemCount = _itemList.Count;
        // Going back to front while inserting at the pool's front leaves _tmpList in the original
        // slot order, so the next items created reuse them in that same order.
        for (int i = itemCount - 1; i >= 0; i--)
        {
            var item = _itemList[i];
            _removeObject(item);
        }

        _itemList.Clear();
    }


    //插入
    private void _insertItemList(int index, int num, Transform[] vlist = null)
    {
        // Each new item is placed at its cell before it joins the list. The Lua creation callback
        // gets the new items, and the items pushed later are then re-placed; none of the data
        // callbacks run here.
        if (num <= 0)
        {
            return;
        }

        var indexArray = new int[num];

        Transform[] childs = new Transform[num];
        for (int i = 0; i < num; i++)
        {
            Transform item = null;
            if (vlist != null)
            {
                item = vlist[i];
            }
            else
            {
                item = _createObject();
                item.localScale = _gItemPrefab.transform.localScale;
                // Written for every item taken by _createObject, including reused ones, so the map
                // always has the item's latest slot.
                _transform2Index[item] = index + i;
            }

            //必须更新一下显示出来的对象位置
            item.localPosition = _posList[_iCurrentItemIdx + index + i];

            _itemList.Insert(index + i, item);
            childs[i] = item;
            indexArray[i] = _iCurrentItemIdx + index + i + 1;
        }

        if (_itemCreatedDelForLua != null)
        {
            _itemCreatedDelForLua(childs);
        }

        _updatePosition(index, _itemList.Count);
    }

    //移除某一段物体（回收）
    private void _removeItemList(int index, int count)
    {
        if (count <= 0)
        {
            return;
        }

        // The items go back to the pool back to front, the range is cut out, and the items that
        // follow are pulled back into their cells.
        for (int i = count - 1; i >= 0; i--)
        {
            var item = _itemList[i + index];
            _removeObject(item);
        }

        _itemList.RemoveRange(index, count);
        _updatePosition(index, _itemList.Count);
    }

    //更新位置
    private void _updatePosition(int index, int count)
    {
        //缺省修改range 参数
        var startIndex = _iCurrentItemIdx;
        // count is trimmed to the items after index. Slot index+i goes to the cell of entry
        // _iCurrentItemIdx + index + i.
        for (int i = 0, len = System.Math.Min(count, _itemList.Count - index); i < len; i++)
        {
            var item = _itemList[i + index];
            item.localPosition = _posList[startIndex + i + index];
        }
    }

    private void setDragFinished()
    {
        if (_dragFinishedSetting)
        {
            return;
        }

        _dragFinishedSetting = true;
        // This replaces any onDragFinished handler already set. After a drag that ends before the
        // start (x above the origin horizontally, y below it vertically), the panel springs back
        // to the origin.
        _scrollView.onDragFinished = () =>
        {
            if (_scrollView.movement == UIScrollView.Movement.Horizontal)
            {
                if (_panel.transform.localPosition.x > _panelOrgLocalPos.x)
                {
                    SpringPanel.Begin(_panel.cachedGameObject, _panelOrgLocalPos, _fAutoVelocity);
                }
            }
            else if (_scrollView.movement == UIScrollView.Movement.Vertical)
            {
                if (_panel.transform.localPosition.y < _panelOrgLocalPos.y)
                {
                    SpringPanel.Begin(_panel.cachedGameObject, _panelOrgLocalPos, _fAutoVelocity);
                }
            }
        };
    }

    protected virtual void OnDestroy()
    {
        // The callbacks are dropped first, and then both the active items and the pooled items go
        // to Resourcer.Recycle.
        _dataChangedUpdateDel = null;
        _itemCreatedDelForLua = null;
        _itemDataUpdateEx = null;

        for (int i = 0; i < _itemList.Count; i++)
        {
            Resourcer.Recycle(_itemList[i].gameObject, false);
        }

        for (int i = 0; i < _tmpList.Count; i++)
        {
            Resourcer.Recycle(_tmpList[i].gameObject, false);
        }
    }

    //回收末尾的若干物体
    private void _removeLast(int num)
    {
        var itemCount = _itemList.Count;
        // Frees the last num items from the end, one at a time.
        for (int i = itemCount - 1; i >= itemCount - num; i--)
        {
            var item = _itemList[i];
            _removeObject(item);
            _itemList.RemoveAt(i);
        }
    }

    private void ClearItems()
    {
        // Returns every active item to the reuse pool, but only once ROOT exists.
        if (_tItemRoot == null)
        {
            return;
        }

        _removeLast(_itemList.Count);
    }

    private void _clearList(List<Transform> list)
    {
        if (list == null)
        {
            return;
        }

        // Destroys the list's objects outright, which is unlike the recycling done elsewhere.
        int len = list.Count;
        for (int i = 0; i < len; i++)
        {
            Destroy(list[i].gameObject);
        }

        list.Clear();
    }

    /// <summary>
    /// Works out cell positions from the entry index alone, with any SetOffset shift added to every
    /// result.
    /// </summary>
    public class PosVector
    {
        private Vector2 _itemSize;
        private Vector2 _spaceSize;
        private Vector2 _gridSize;
        private UIScrollView.Movement _movement;

        private float _x;
        private float _y;

        public PosVector(Vector2 itemSize, Vector2 spaceSize, Vector2 gridSize, UIScrollView.Movement movement)
        {
            this._itemSize = itemSize;
            this._spaceSize = spaceSize;
            this._movement = movement;
            this._gridSize = gridSize;
        }

        public void SetOffset(float x, float y)
        {
            _x = x;
            _y = y;
        }

        public Vector3 this[int i]
        {
            get
            {
                float xpos = 0f;
                float ypos = 0f;
                if (_movement == UIScrollView.Movement.Horizontal)
                {
                    // Horizontal: column i / g steps right by item plus spacing, starting half an
                    // item from ROOT, and row i % g is centred on ROOT. With g = 3 and 110 pitch,
                    // i = 7 gives x = 2*110 + 50 = 270 and y = 0.
                    var yindex = i % (int) _gridSize.x;
                    var xindex = Mathf.FloorToInt(i / _gridSize.x);
                    xpos = xindex * (_itemSize.x + _spaceSize.x) + _itemSize.x / 2;
                    ypos = (yindex - ((_gridSize.x - 1) / 2f)) * (_itemSize.y + _spaceSize.y);
                }
                else if (_movement == UIScrollView.Movement.Vertical)
                {
                    // Vertical: row i / g steps down from ROOT, and column i % g is centred. With
                    // g = 2 and 110 pitch, i = 4 gives x = -55 and y = -2*110 - 50 = -270.
                    var yindex = Mathf.FloorToInt(i / _gridSize.y);
                    var xindex = i % (int) _gridSize.y;
                    xpos = (xindex - ((_gridSize.y - 1) / 2f)) * (_itemSize.x + _spaceSize.x);
                    ypos = -(_itemSize.y + _spaceSize.y) * yindex - (_itemSize.y / 2);
                }
                else
                {
                    //默认从上到下从左到右
                    var yindex = Mathf.FloorToInt(i / _gridSize.y);
                    var xindex = i % (int) _gridSize.y;
                    // Any other movement uses columns with no spacing, and rows counted upward.
                    xpos = (xindex - ((_gridSize.y - 1) / 2f)) * _itemSize.x;
                    ypos = _itemSize.y * yindex + _itemSize.y + _spaceSize.y;
                }

                var re = new Vector3(xpos + this._x, ypos + this._y, 0f);
                return re;
            }
        }
    }
}
