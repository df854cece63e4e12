// Stand-in for NGUI's UITexture: a widget that shows a texture, with its uv rectangle and fill amount.
using UnityEngine;

public class UITexture : UIWidget
{
    /// <summary>
    /// Part of the texture shown, in uv units.
    /// </summary>
    public Rect uvRect = new Rect(0f, 0f, 1f, 1f);

    /// <summary>
    /// Filled part of the widget, 0 to 1.
    /// </summary>
    public float fillAmount = 1f;
}
