/*
 * Lua loader that lazily creates a single shared instance in the base instance field and reads
 * script bytes through Resourcer from the lua asset directory.
 */
using Core.Utilities;

using UnityEngine;
using LuaInterface;

public class LuaLoadFileMTJ : LuaFileUtils
{
    public static LuaFileUtils Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new LuaLoadFileMTJ();
            }
            return instance;
        }
        protected set
        {
            instance = value;
        }
    }

    public override byte[] ReadFile(string fileName)
    {
        return Resourcer.GetLua(AssetConst.GetAssetDir(AssetType.lua), fileName);
    }
}
