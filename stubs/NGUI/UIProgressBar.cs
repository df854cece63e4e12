// Stand-in for NGUI's UIProgressBar, UISlider and UIScrollBar: here the classes and the drag-finished delegate.
using UnityEngine;

public class UIProgressBar : MonoBehaviour
{
    public delegate void OnDragFinished();
}

public class UISlider : UIProgressBar
{
}

public class UIScrollBar : UISlider
{
}
