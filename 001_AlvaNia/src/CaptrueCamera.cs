/*
 * Renders the attached camera once into a new 1280x720 RGB565 texture (1024*5/4 by 576*5/4) with
 * 16-bit depth and returns it, leaving the prior active texture in place.
 */
using UnityEngine;
/// <summary>
/// 摄影机照射目标物体
/// </summary>
public class CaptrueCamera : MonoBehaviour
{
    public RenderTexture GetTexture()
    {
        RenderTexture c = RenderTexture.active;

        Camera camera = this.GetComponent<Camera>();
        RenderTexture rt = new RenderTexture((int)( 1024*5/4), (int)(576*5/4), 16, RenderTextureFormat.RGB565);
        camera.targetTexture = rt;
        camera.Render();
        RenderTexture.active = rt;
        camera.targetTexture = null;
        RenderTexture.active = c;
        return rt; 
    }
}
