// The game's mount point marker: a child of the scene's "MounLans" object, read by SceneInfoGetManager.
using UnityEngine;

public class MonutLangInfo : MonoBehaviour
{
    public float trigger_radius;
    public int mount_id;
}
