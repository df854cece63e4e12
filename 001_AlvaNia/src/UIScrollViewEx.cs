// The game's scroll view on NGUI's UIScrollView, with the callback types that DelegateFactory builds.
using UnityEngine;

public class UIScrollViewEx : UIScrollView
{
    public delegate void ScrollViewDataChangeUpdate(GameObject item, int dataIndex, int itemIndex);
    public delegate void ScrollViewItemCreateDelForLua(Transform[] childs);
}
