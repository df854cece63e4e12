// The game's asset kinds; AssetConst maps each to its folder, and AssetMgr picks how to load by it.
public enum AssetType
{
    def,
    lua,
    terrain,
    scene,
    texture,
    textureTH,
    sound,
    anim,
    font,
}
