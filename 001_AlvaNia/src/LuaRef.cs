/*
 * Holds a Lua state pointer and an integer reference within it.
 */
using System;

public class LuaRef
{
    public IntPtr L;
    public int reference;

    public LuaRef(IntPtr L, int reference)
    {
        this.L = L;
        this.reference = reference;
    }
}
