// Stand-in for ToLua's LuaFileUtils: reads Lua sources from <Application.dataPath>/Resources/Lua (module dots are folders).
using System.IO;
using UnityEngine;

namespace LuaInterface
{
    public class LuaFileUtils
    {
        protected static LuaFileUtils instance = null;
        // The plain reader, used while no subclass has set instance; kept apart so that a loader that a client
        // creates later (LuaLoadFileMTJ.Instance creates one only while instance is null) still takes over.
        static LuaFileUtils plain = null;

        // The loader that DoFile and require read through; a subclass that sets instance replaces it.
        public static LuaFileUtils Instance
        {
            get
            {
                if (instance == null)
                {
                    return plain ?? (plain = new LuaFileUtils());
                }
                return instance;
            }
            protected set
            {
                instance = value;
            }
        }

        // fileName is "Common/Global.lua", "Common/Global" or "Common.Global"; null when there is no such file.
        public virtual byte[] ReadFile(string fileName)
        {
            string name = fileName.EndsWith(".lua") ? fileName.Substring(0, fileName.Length - 4) : fileName;
            string path = Path.Combine(Application.dataPath, "Resources", "Lua", name.Replace('.', '/') + ".lua");
            return File.Exists(path) ? File.ReadAllBytes(path) : null;
        }
    }
}
