// Stand-in for ToLua's LuaLooper: the per-frame component of the Lua state; here it releases the references queued by DelayDispose.
using UnityEngine;

namespace LuaInterface
{
    public class LuaLooper : MonoBehaviour
    {
        public LuaState luaState = null;

        protected virtual void LateUpdate()
        {
            if (luaState != null)
            {
                luaState.Collect();
            }
        }

        public void Destroy()
        {
            if (luaState != null)
            {
                luaState.Collect();
                luaState = null;
            }
        }

        protected virtual void OnDestroy()
        {
            Destroy();
        }
    }
}
