// The script wrappers that the DelegateFactory factories bind: each holds a Lua function (and, for
// CallWithSelf, the table it is called on) and calls it with the delegate's arguments.
using System;
using UnityEngine;
using LuaInterface;

public static partial class DelegateFactory
{
    /// <summary>
    /// Adapts a Lua function to a callback that takes no arguments and returns nothing. Every
    /// wrapper below follows the same sequence: BeginPCall, pushes in argument order, PCall, an
    /// optional read of one result, then EndPCall.
    /// </summary>
    public class System_Action_Event : LuaDelegate
    {
        /// <summary>
        /// Wraps a plain Lua function with no table. Use Call on objects built this way;
        /// CallWithSelf pushes the base class's self field, and only the two-argument constructor
        /// supplies that field here.
        /// </summary>
        public System_Action_Event(LuaFunction func) : base(func) { }
        /// <summary>
        /// Keeps the Lua table that CallWithSelf passes ahead of the delegate's own arguments. Use
        /// this form for a function written as a method on a table.
        /// </summary>
        public System_Action_Event(LuaFunction func, LuaTable self) : base(func, self) { }

        /// <summary>
        /// Runs the Lua function with no arguments. Lua sees an empty argument list, so any
        /// parameters it declares are nil.
        /// </summary>
        public void Call()
        {
            // BeginPCall must come before any Push. Everything pushed between it and PCall becomes
            // an argument, in the order pushed.
            func.BeginPCall();
            // Runs the function with whatever was pushed since BeginPCall. Here nothing was
            // pushed.
            func.PCall();
            // Closes the call opened by BeginPCall. Every method in this class pairs the two, so a
            // later call through the same function starts from a fresh BeginPCall.
            func.EndPCall();
        }

        /// <summary>
        /// Calls the function as a method on the stored table. Lua receives the table as its first
        /// parameter, which is where a function declared as function t:f() expects its self.
        /// </summary>
        public void CallWithSelf()
        {
            func.BeginPCall();
            // self has to be pushed before any other argument, because the Lua function binds its
            // parameters by position. With this order, self lands in the first slot.
            func.Push(self);
            func.PCall();
            func.EndPCall();
        }
    }

    /// <summary>
    /// Has the same zero-argument, no-result shape as the wrapper above. It keeps its own class so
    /// that each callback type gets a distinct wrapper.
    /// </summary>
    public class UnityEngine_Events_UnityAction_Event : LuaDelegate
    {
        public UnityEngine_Events_UnityAction_Event(LuaFunction func) : base(func) { }
        public UnityEngine_Events_UnityAction_Event(LuaFunction func, LuaTable self) : base(func, self) { }

        /// <summary>
        /// Lua gets nothing from this call and returns nothing to C#. Results the function produces
        /// are dropped when EndPCall runs.
        /// </summary>
        public void Call()
        {
            func.BeginPCall();
            func.PCall();
            func.EndPCall();
        }

        /// <summary>
        /// Passes only the table. For a colon-declared Lua method, that table is self, and self is
        /// its only argument.
        /// </summary>
        public void CallWithSelf()
        {
            func.BeginPCall();
            func.Push(self);
            func.PCall();
            func.EndPCall();
        }
    }

    /// <summary>
    /// Answers an int-to-bool test by asking Lua. It is the first wrapper in this file that returns
    /// a value, and it reads that value between PCall and EndPCall.
    /// </summary>
    public class System_Predicate_int_Event : LuaDelegate
    {
        public System_Predicate_int_Event(LuaFunction func) : base(func) { }
        public System_Predicate_int_Event(LuaFunction func, LuaTable self) : base(func, self) { }

        /// <summary>
        /// Pushes the int and runs the function. The first result, read as a boolean, becomes the
        /// return value.
        /// </summary>
        public bool Call(int param0)
        {
            func.BeginPCall();
            func.Push(param0);
            func.PCall();
            // The result must be read after PCall has produced it and before EndPCall ends the
            // call. Moving this line past EndPCall would break the sequence every method here
            // keeps.
            bool ret = func.CheckBoolean();
            func.EndPCall();
            // The bool was copied into a local before EndPCall, so it can still be returned after
            // the call is closed.
            return ret;
        }

        /// <summary>
        /// Same test as Call, but run as a method. Lua sees (table, param0), so param0 is its
        /// second parameter.
        /// </summary>
        public bool CallWithSelf(int param0)
        {
            func.BeginPCall();
            func.Push(self);
            func.Push(param0);
            func.PCall();
            // The boolean is taken from the function's first result, so a Lua method that returns
            // several values contributes only the first.
            bool ret = func.CheckBoolean();
            func.EndPCall();
            return ret;
        }
    }

    /// <summary>
    /// Forwards one int to Lua and discards any result.
    /// </summary>
    public class System_Action_int_Event : LuaDelegate
    {
        public System_Action_int_Event(LuaFunction func) : base(func) { }
        public System_Action_int_Event(LuaFunction func, LuaTable self) : base(func, self) { }

        /// <summary>
        /// The int is pushed once and Lua receives it as its first parameter. A function that
        /// ignores parameters can still be bound.
        /// </summary>
        public void Call(int param0)
        {
            func.BeginPCall();
            func.Push(param0);
            func.PCall();
            func.EndPCall();
        }

        /// <summary>
        /// The pushes go self first, then the int. For example, a call with 5 reaches Lua as
        /// t:f(5), with t bound to self.
        /// </summary>
        public void CallWithSelf(int param0)
        {
            func.BeginPCall();
            func.Push(self);
            func.Push(param0);
            func.PCall();
            func.EndPCall();
        }
    }

    /// <summary>
    /// Lets a Lua function order two ints. The sign of its numeric result decides the order:
    /// negative means the first argument sorts first, zero means equal, positive means the second
    /// sorts first.
    /// </summary>
    public class System_Comparison_int_Event : LuaDelegate
    {
        public System_Comparison_int_Event(LuaFunction func) : base(func) { }
        public System_Comparison_int_Event(LuaFunction func, LuaTable self) : base(func, self) { }

        /// <summary>
        /// Pushes the first int, then the second, so Lua receives them in the same left-to-right
        /// order as the comparison.
        /// </summary>
        public int Call(int param0, int param1)
        {
            func.BeginPCall();
            func.Push(param0);
            func.Push(param1);
            func.PCall();
            // CheckNumber yields a double, and the cast to int drops the fraction toward zero. For
            // example, 2.9 becomes 2 and still means "greater", but -0.5 becomes 0 and is read as
            // "equal".
            int ret = (int)func.CheckNumber();
            func.EndPCall();
            return ret;
        }

        /// <summary>
        /// Same comparison with the table placed first. Lua sees (self, a, b), so a Lua method
        /// declared t:cmp(a, b) lines up.
        /// </summary>
        public int CallWithSelf(int param0, int param1)
        {
            func.BeginPCall();
            func.Push(self);
            func.Push(param0);
            func.Push(param1);
            func.PCall();
            // The same truncation applies here, so a Lua comparer should return whole numbers for
            // the sign to survive the cast.
            int ret = (int)func.CheckNumber();
            func.EndPCall();
            return ret;
        }
    }

    /// <summary>
    /// Forwards a log notification: two strings and a UnityEngine.LogType value, in that order,
    /// with no result returned.
    /// </summary>
    public class UnityEngine_Application_LogCallback_Event : LuaDelegate
    {
        public UnityEngine_Application_LogCallback_Event(LuaFunction func) : base(func) { }
        public UnityEngine_Application_LogCallback_Event(LuaFunction func, LuaTable self) : base(func, self) { }

        /// <summary>
        /// The argument order follows the C# parameter order exactly. Lua gets the two strings
        /// first and the LogType last.
        /// </summary>
        public void Call(string param0, string param1, UnityEngine.LogType param2)
        {
            func.BeginPCall();
            func.Push(param0);
            func.Push(param1);
            // The enum is pushed through the same Push call as the strings. How Lua represents it
            // depends on the Push overload chosen for UnityEngine.LogType.
            func.Push(param2);
            func.PCall();
            func.EndPCall();
        }

        /// <summary>
        /// Method form: four values reach Lua, starting with the table and then the two strings and
        /// the LogType.
        /// </summary>
        public void CallWithSelf(string param0, string param1, UnityEngine.LogType param2)
        {
            func.BeginPCall();
            func.Push(self);
            func.Push(param0);
            func.Push(param1);
            func.Push(param2);
            func.PCall();
            func.EndPCall();
        }
    }

    /// <summary>
    /// Hands a float array to Lua. Nothing comes back through the return value.
    /// </summary>
    public class UnityEngine_AudioClip_PCMReaderCallback_Event : LuaDelegate
    {
        public UnityEngine_AudioClip_PCMReaderCallback_Event(LuaFunction func) : base(func) { }
        public UnityEngine_AudioClip_PCMReaderCallback_Event(LuaFunction func, LuaTable self) : base(func, self) { }

        /// <summary>
        /// The array is pushed as one argument, and Lua receives it as its first parameter.
        /// </summary>
        public void Call(float[] param0)
        {
            func.BeginPCall();
            func.Push(param0);
            func.PCall();
            func.EndPCall();
        }

        /// <summary>
        /// Lua receives the table, then the array.
        /// </summary>
        public void CallWithSelf(float[] param0)
        {
            func.BeginPCall();
            func.Push(self);
            func.Push(param0);
            func.PCall();
            func.EndPCall();
        }
    }

    /// <summary>
    /// Forwards a single int to Lua for an audio clip position callback. No result is read.
    /// </summary>
    public class UnityEngine_AudioClip_PCMSetPositionCallback_Event : LuaDelegate
    {
        public UnityEngine_AudioClip_PCMSetPositionCallback_Event(LuaFunction func) : base(func) { }
        public UnityEngine_AudioClip_PCMSetPositionCallback_Event(LuaFunction func, LuaTable self) : base(func, self) { }

        /// <summary>
        /// One int goes in and nothing comes out, the same shape as the int action wrapper earlier.
        /// </summary>
        public void Call(int param0)
        {
            func.BeginPCall();
            func.Push(param0);
            func.PCall();
            func.EndPCall();
        }

        public void CallWithSelf(int param0)
        {
            func.BeginPCall();
            func.Push(self);
            func.Push(param0);
            func.PCall();
            func.EndPCall();
        }
    }

    /// <summary>
    /// Passes a Core.VersionMgr.UpdateState value to Lua, so a script can react to each state it is
    /// handed.
    /// </summary>
    public class System_Action_Core_VersionMgr_UpdateState_Event : LuaDelegate
    {
        public System_Action_Core_VersionMgr_UpdateState_Event(LuaFunction func) : base(func) { }
        public System_Action_Core_VersionMgr_UpdateState_Event(LuaFunction func, LuaTable self) : base(func, self) { }

        /// <summary>
        /// The state value is the only argument. Any result Lua returns is left unread.
        /// </summary>
        public void Call(Core.VersionMgr.UpdateState param0)
        {
            func.BeginPCall();
            func.Push(param0);
            func.PCall();
            func.EndPCall();
        }

        /// <summary>
        /// Method form, with Lua seeing (self, state).
        /// </summary>
        public void CallWithSelf(Core.VersionMgr.UpdateState param0)
        {
            func.BeginPCall();
            func.Push(self);
            func.Push(param0);
            func.PCall();
            func.EndPCall();
        }
    }

    /// <summary>
    /// Forwards two ints in order. Nothing is returned.
    /// </summary>
    public class System_Action_int_int_Event : LuaDelegate
    {
        public System_Action_int_int_Event(LuaFunction func) : base(func) { }
        public System_Action_int_int_Event(LuaFunction func, LuaTable self) : base(func, self) { }

        /// <summary>
        /// param0 is pushed before param1, so Lua's first parameter gets param0. Swapping the two
        /// pushes would swap their meanings on the Lua side.
        /// </summary>
        public void Call(int param0, int param1)
        {
            func.BeginPCall();
            func.Push(param0);
            func.Push(param1);
            func.PCall();
            func.EndPCall();
        }

        /// <summary>
        /// Three values reach Lua: the table, param0 and param1.
        /// </summary>
        public void CallWithSelf(int param0, int param1)
        {
            func.BeginPCall();
            func.Push(self);
            func.Push(param0);
            func.Push(param1);
            func.PCall();
            func.EndPCall();
        }
    }

    /// <summary>
    /// Reports a Core.VersionMgr.ErrorType together with a string, error kind first and text
    /// second.
    /// </summary>
    public class System_Action_Core_VersionMgr_ErrorType_string_Event : LuaDelegate
    {
        public System_Action_Core_VersionMgr_ErrorType_string_Event(LuaFunction func) : base(func) { }
        public System_Action_Core_VersionMgr_ErrorType_string_Event(LuaFunction func, LuaTable self) : base(func, self) { }

        /// <summary>
        /// The enum is pushed before the string, so a Lua handler declared function(kind, msg)
        /// receives them in that order.
        /// </summary>
        public void Call(Core.VersionMgr.ErrorType param0, string param1)
        {
            func.BeginPCall();
            func.Push(param0);
            func.Push(param1);
            func.PCall();
            func.EndPCall();
        }

        /// <summary>
        /// Lua sees (self, kind, msg) here.
        /// </summary>
        public void CallWithSelf(Core.VersionMgr.ErrorType param0, string param1)
        {
            func.BeginPCall();
            func.Push(self);
            func.Push(param0);
            func.Push(param1);
            func.PCall();
            func.EndPCall();
        }
    }

    /// <summary>
    /// Forwards one bool to Lua.
    /// </summary>
    public class System_Action_bool_Event : LuaDelegate
    {
        public System_Action_bool_Event(LuaFunction func) : base(func) { }
        public System_Action_bool_Event(LuaFunction func, LuaTable self) : base(func, self) { }

        /// <summary>
        /// A true or false value pushed here arrives as Lua's first parameter.
        /// </summary>
        public void Call(bool param0)
        {
            func.BeginPCall();
            func.Push(param0);
            func.PCall();
            func.EndPCall();
        }

        /// <summary>
        /// The table comes first, then the bool.
        /// </summary>
        public void CallWithSelf(bool param0)
        {
            func.BeginPCall();
            func.Push(self);
            func.Push(param0);
            func.PCall();
            func.EndPCall();
        }
    }

    /// <summary>
    /// A zero-argument, no-result callback with the same structure as the first wrapper in this
    /// file.
    /// </summary>
    public class Engine_OnActionDelegate_Event : LuaDelegate
    {
        public Engine_OnActionDelegate_Event(LuaFunction func) : base(func) { }
        public Engine_OnActionDelegate_Event(LuaFunction func, LuaTable self) : base(func, self) { }

        /// <summary>
        /// Only the function runs. Nothing is pushed and nothing is read back.
        /// </summary>
        public void Call()
        {
            func.BeginPCall();
            func.PCall();
            func.EndPCall();
        }

        /// <summary>
        /// Passes just the table, which a colon-declared handler binds to self.
        /// </summary>
        public void CallWithSelf()
        {
            func.BeginPCall();
            func.Push(self);
            func.PCall();
            func.EndPCall();
        }
    }

    /// <summary>
    /// Forwards one string to Lua with no return value.
    /// </summary>
    public class Engine_LogCallBack_Event : LuaDelegate
    {
        public Engine_LogCallBack_Event(LuaFunction func) : base(func) { }
        public Engine_LogCallBack_Event(LuaFunction func, LuaTable self) : base(func, self) { }

        /// <summary>
        /// The string becomes Lua's first parameter.
        /// </summary>
        public void Call(string param0)
        {
            func.BeginPCall();
            func.Push(param0);
            func.PCall();
            func.EndPCall();
        }

        /// <summary>
        /// Lua receives the table, then the string.
        /// </summary>
        public void CallWithSelf(string param0)
        {
            func.BeginPCall();
            func.Push(self);
            func.Push(param0);
            func.PCall();
            func.EndPCall();
        }
    }

    /// <summary>
    /// Forwards one float to Lua.
    /// </summary>
    public class System_Action_float_Event : LuaDelegate
    {
        public System_Action_float_Event(LuaFunction func) : base(func) { }
        public System_Action_float_Event(LuaFunction func, LuaTable self) : base(func, self) { }

        /// <summary>
        /// A float is pushed here. Lua numbers are read back as double elsewhere in this file, but
        /// this push only sends the value.
        /// </summary>
        public void Call(float param0)
        {
            func.BeginPCall();
            func.Push(param0);
            func.PCall();
            func.EndPCall();
        }

        /// <summary>
        /// The table comes first, then the float.
        /// </summary>
        public void CallWithSelf(float param0)
        {
            func.BeginPCall();
            func.Push(self);
            func.Push(param0);
            func.PCall();
            func.EndPCall();
        }
    }

    /// <summary>
    /// Passes a UnityEngine.Object to Lua as its single argument.
    /// </summary>
    public class System_Action_UnityEngine_Object_Event : LuaDelegate
    {
        public System_Action_UnityEngine_Object_Event(LuaFunction func) : base(func) { }
        public System_Action_UnityEngine_Object_Event(LuaFunction func, LuaTable self) : base(func, self) { }

        /// <summary>
        /// The object reference is pushed as is. Whether Lua receives it as userdata or something
        /// else depends on the Push overload for UnityEngine.Object.
        /// </summary>
        public void Call(UnityEngine.Object param0)
        {
            func.BeginPCall();
            func.Push(param0);
            func.PCall();
            func.EndPCall();
        }

        /// <summary>
        /// Lua sees (self, obj).
        /// </summary>
        public void CallWithSelf(UnityEngine.Object param0)
        {
            func.BeginPCall();
            func.Push(self);
            func.Push(param0);
            func.PCall();
            func.EndPCall();
        }
    }

    /// <summary>
    /// Passes a GameObject to Lua. This is a narrower parameter type than the UnityEngine.Object
    /// wrapper above.
    /// </summary>
    public class System_Action_UnityEngine_GameObject_Event : LuaDelegate
    {
        public System_Action_UnityEngine_GameObject_Event(LuaFunction func) : base(func) { }
        public System_Action_UnityEngine_GameObject_Event(LuaFunction func, LuaTable self) : base(func, self) { }

        /// <summary>
        /// A single GameObject argument with no result.
        /// </summary>
        public void Call(UnityEngine.GameObject param0)
        {
            func.BeginPCall();
            func.Push(param0);
            func.PCall();
            func.EndPCall();
        }

        /// <summary>
        /// Lua receives the table, then the GameObject.
        /// </summary>
        public void CallWithSelf(UnityEngine.GameObject param0)
        {
            func.BeginPCall();
            func.Push(self);
            func.Push(param0);
            func.PCall();
            func.EndPCall();
        }
    }

    /// <summary>
    /// Asks Lua whether a key is in some state, passing a UnityEngine.KeyCode and reading back a
    /// bool.
    /// </summary>
    public class UICamera_GetKeyStateFunc_Event : LuaDelegate
    {
        public UICamera_GetKeyStateFunc_Event(LuaFunction func) : base(func) { }
        public UICamera_GetKeyStateFunc_Event(LuaFunction func, LuaTable self) : base(func, self) { }

        /// <summary>
        /// The KeyCode is pushed and the function's first result is read as a boolean.
        /// </summary>
        public bool Call(UnityEngine.KeyCode param0)
        {
            func.BeginPCall();
            func.Push(param0);
            func.PCall();
            // The bool is read before EndPCall, while the result of this call is still available.
            bool ret = func.CheckBoolean();
            func.EndPCall();
            return ret;
        }

        /// <summary>
        /// Same query in method form, with Lua seeing (self, key).
        /// </summary>
        public bool CallWithSelf(UnityEngine.KeyCode param0)
        {
            func.BeginPCall();
            func.Push(self);
            func.Push(param0);
            func.PCall();
            bool ret = func.CheckBoolean();
            func.EndPCall();
            return ret;
        }
    }

    /// <summary>
    /// Asks Lua for an axis value by string name and returns it as a float.
    /// </summary>
    public class UICamera_GetAxisFunc_Event : LuaDelegate
    {
        public UICamera_GetAxisFunc_Event(LuaFunction func) : base(func) { }
        public UICamera_GetAxisFunc_Event(LuaFunction func, LuaTable self) : base(func, self) { }

        /// <summary>
        /// The string goes in, and the first result comes back as a number.
        /// </summary>
        public float Call(string param0)
        {
            func.BeginPCall();
            func.Push(param0);
            func.PCall();
            // CheckNumber gives a double, and the cast narrows it to float. For example, 0.1 comes
            // back as the nearest float, and very small differences beyond float precision are
            // lost.
            float ret = (float)func.CheckNumber();
            func.EndPCall();
            return ret;
        }

        /// <summary>
        /// Method form. The same narrowing to float applies to the result.
        /// </summary>
        public float CallWithSelf(string param0)
        {
            func.BeginPCall();
            func.Push(self);
            func.Push(param0);
            func.PCall();
            float ret = (float)func.CheckNumber();
            func.EndPCall();
            return ret;
        }
    }

    /// <summary>
    /// Asks Lua a yes-or-no question with no arguments.
    /// </summary>
    public class UICamera_GetAnyKeyFunc_Event : LuaDelegate
    {
        public UICamera_GetAnyKeyFunc_Event(LuaFunction func) : base(func) { }
        public UICamera_GetAnyKeyFunc_Event(LuaFunction func, LuaTable self) : base(func, self) { }

        /// <summary>
        /// No arguments are pushed. The first result is read as the boolean answer.
        /// </summary>
        public bool Call()
        {
            func.BeginPCall();
            func.PCall();
            bool ret = func.CheckBoolean();
            func.EndPCall();
            return ret;
        }

        /// <summary>
        /// The table is the only value pushed, and the boolean is read from the first result.
        /// </summary>
        public bool CallWithSelf()
        {
            func.BeginPCall();
            func.Push(self);
            func.PCall();
            bool ret = func.CheckBoolean();
            func.EndPCall();
            return ret;
        }
    }

    /// <summary>
    /// A notification with no arguments and no result.
    /// </summary>
    public class UICamera_OnScreenResize_Event : LuaDelegate
    {
        public UICamera_OnScreenResize_Event(LuaFunction func) : base(func) { }
        public UICamera_OnScreenResize_Event(LuaFunction func, LuaTable self) : base(func, self) { }

        /// <summary>
        /// Only the function runs. Nothing flows in or out.
        /// </summary>
        public void Call()
        {
            func.BeginPCall();
            func.PCall();
            func.EndPCall();
        }

        public void CallWithSelf()
        {
            func.BeginPCall();
            func.Push(self);
            func.PCall();
            func.EndPCall();
        }
    }

    /// <summary>
    /// Another zero-argument, no-result notification with the same call sequence.
    /// </summary>
    public class UICamera_OnCustomInput_Event : LuaDelegate
    {
        public UICamera_OnCustomInput_Event(LuaFunction func) : base(func) { }
        public UICamera_OnCustomInput_Event(LuaFunction func, LuaTable self) : base(func, self) { }

        /// <summary>
        /// Runs the function bare.
        /// </summary>
        public void Call()
        {
            func.BeginPCall();
            func.PCall();
            func.EndPCall();
        }

        public void CallWithSelf()
        {
            func.BeginPCall();
            func.Push(self);
            func.PCall();
            func.EndPCall();
        }
    }

    /// <summary>
    /// Zero-argument notification with the same sequence as the other void, parameterless wrappers
    /// here.
    /// </summary>
    public class UICamera_OnSchemeChange_Event : LuaDelegate
    {
        public UICamera_OnSchemeChange_Event(LuaFunction func) : base(func) { }
        public UICamera_OnSchemeChange_Event(LuaFunction func, LuaTable self) : base(func, self) { }

        /// <summary>
        /// Nothing is pushed and nothing is read.
        /// </summary>
        public void Call()
        {
            func.BeginPCall();
            func.PCall();
            func.EndPCall();
        }

        public void CallWithSelf()
        {
            func.BeginPCall();
            func.Push(self);
            func.PCall();
            func.EndPCall();
        }
    }

    /// <summary>
    /// Hands one GameObject to Lua and expects nothing back.
    /// </summary>
    public class UICamera_VoidDelegate_Event : LuaDelegate
    {
        public UICamera_VoidDelegate_Event(LuaFunction func) : base(func) { }
        public UICamera_VoidDelegate_Event(LuaFunction func, LuaTable self) : base(func, self) { }

        /// <summary>
        /// The GameObject is Lua's only argument.
        /// </summary>
        public void Call(UnityEngine.GameObject param0)
        {
            func.BeginPCall();
            func.Push(param0);
            func.PCall();
            func.EndPCall();
        }

        /// <summary>
        /// Lua sees (self, go).
        /// </summary>
        public void CallWithSelf(UnityEngine.GameObject param0)
        {
            func.BeginPCall();
            func.Push(self);
            func.Push(param0);
            func.PCall();
            func.EndPCall();
        }
    }

    /// <summary>
    /// Passes a GameObject and a bool to Lua, in that order.
    /// </summary>
    public class UICamera_BoolDelegate_Event : LuaDelegate
    {
        public UICamera_BoolDelegate_Event(LuaFunction func) : base(func) { }
        public UICamera_BoolDelegate_Event(LuaFunction func, LuaTable self) : base(func, self) { }

        /// <summary>
        /// The object comes first, then the flag. A Lua handler declared function(go, state) lines
        /// up with them.
        /// </summary>
        public void Call(UnityEngine.GameObject param0, bool param1)
        {
            func.BeginPCall();
            func.Push(param0);
            func.Push(param1);
            func.PCall();
            func.EndPCall();
        }

        /// <summary>
        /// Three values reach Lua: the table, the GameObject and the bool.
        /// </summary>
        public void CallWithSelf(UnityEngine.GameObject param0, bool param1)
        {
            func.BeginPCall();
            func.Push(self);
            func.Push(param0);
            func.Push(param1);
            func.PCall();
            func.EndPCall();
        }
    }

    /// <summary>
    /// Passes a GameObject and a float to Lua.
    /// </summary>
    public class UICamera_FloatDelegate_Event : LuaDelegate
    {
        public UICamera_FloatDelegate_Event(LuaFunction func) : base(func) { }
        public UICamera_FloatDelegate_Event(LuaFunction func, LuaTable self) : base(func, self) { }

        /// <summary>
        /// The object is pushed first and the float second.
        /// </summary>
        public void Call(UnityEngine.GameObject param0, float param1)
        {
            func.BeginPCall();
            func.Push(param0);
            func.Push(param1);
            func.PCall();
            func.EndPCall();
        }

        /// <summary>
        /// The table leads, followed by the object and the float.
        /// </summary>
        public void CallWithSelf(UnityEngine.GameObject param0, float param1)
        {
            func.BeginPCall();
            func.Push(self);
            func.Push(param0);
            func.Push(param1);
            func.PCall();
            func.EndPCall();
        }
    }

    /// <summary>
    /// Passes a GameObject and a UnityEngine.Vector2 to Lua.
    /// </summary>
    public class UICamera_VectorDelegate_Event : LuaDelegate
    {
        public UICamera_VectorDelegate_Event(LuaFunction func) : base(func) { }
        public UICamera_VectorDelegate_Event(LuaFunction func, LuaTable self) : base(func, self) { }

        /// <summary>
        /// The Vector2 is pushed through its own Push overload, so its Lua form depends on that
        /// overload.
        /// </summary>
        public void Call(UnityEngine.GameObject param0, UnityEngine.Vector2 param1)
        {
            func.BeginPCall();
            func.Push(param0);
            func.Push(param1);
            func.PCall();
            func.EndPCall();
        }

        /// <summary>
        /// Lua receives the table, the GameObject and the Vector2.
        /// </summary>
        public void CallWithSelf(UnityEngine.GameObject param0, UnityEngine.Vector2 param1)
        {
            func.BeginPCall();
            func.Push(self);
            func.Push(param0);
            func.Push(param1);
            func.PCall();
            func.EndPCall();
        }
    }

    /// <summary>
    /// Passes two GameObjects to Lua, and their order matters.
    /// </summary>
    public class UICamera_ObjectDelegate_Event : LuaDelegate
    {
        public UICamera_ObjectDelegate_Event(LuaFunction func) : base(func) { }
        public UICamera_ObjectDelegate_Event(LuaFunction func, LuaTable self) : base(func, self) { }

        /// <summary>
        /// param0 is pushed before param1, so Lua's first parameter is param0 and its second is
        /// param1.
        /// </summary>
        public void Call(UnityEngine.GameObject param0, UnityEngine.GameObject param1)
        {
            func.BeginPCall();
            func.Push(param0);
            func.Push(param1);
            func.PCall();
            func.EndPCall();
        }

        /// <summary>
        /// With the table first, the two objects become Lua's second and third parameters.
        /// </summary>
        public void CallWithSelf(UnityEngine.GameObject param0, UnityEngine.GameObject param1)
        {
            func.BeginPCall();
            func.Push(self);
            func.Push(param0);
            func.Push(param1);
            func.PCall();
            func.EndPCall();
        }
    }

    /// <summary>
    /// Passes a GameObject and a UnityEngine.KeyCode to Lua.
    /// </summary>
    public class UICamera_KeyCodeDelegate_Event : LuaDelegate
    {
        public UICamera_KeyCodeDelegate_Event(LuaFunction func) : base(func) { }
        public UICamera_KeyCodeDelegate_Event(LuaFunction func, LuaTable self) : base(func, self) { }

        /// <summary>
        /// The object is pushed first, then the key code.
        /// </summary>
        public void Call(UnityEngine.GameObject param0, UnityEngine.KeyCode param1)
        {
            func.BeginPCall();
            func.Push(param0);
            func.Push(param1);
            func.PCall();
            func.EndPCall();
        }

        /// <summary>
        /// Lua sees (self, go, key).
        /// </summary>
        public void CallWithSelf(UnityEngine.GameObject param0, UnityEngine.KeyCode param1)
        {
            func.BeginPCall();
            func.Push(self);
            func.Push(param0);
            func.Push(param1);
            func.PCall();
            func.EndPCall();
        }
    }

    /// <summary>
    /// Passes a single Vector2 to Lua, with no GameObject attached.
    /// </summary>
    public class UICamera_MoveDelegate_Event : LuaDelegate
    {
        public UICamera_MoveDelegate_Event(LuaFunction func) : base(func) { }
        public UICamera_MoveDelegate_Event(LuaFunction func, LuaTable self) : base(func, self) { }

        /// <summary>
        /// The Vector2 is the only argument.
        /// </summary>
        public void Call(Vector2 param0)
        {
            func.BeginPCall();
            func.Push(param0);
            func.PCall();
            func.EndPCall();
        }

        /// <summary>
        /// Lua receives the table, then the vector.
        /// </summary>
        public void CallWithSelf(Vector2 param0)
        {
            func.BeginPCall();
            func.Push(self);
            func.Push(param0);
            func.PCall();
            func.EndPCall();
        }
    }

    /// <summary>
    /// Asks Lua for a count and returns it as an int.
    /// </summary>
    public class UICamera_GetTouchCountCallback_Event : LuaDelegate
    {
        public UICamera_GetTouchCountCallback_Event(LuaFunction func) : base(func) { }
        public UICamera_GetTouchCountCallback_Event(LuaFunction func, LuaTable self) : base(func, self) { }

        /// <summary>
        /// No arguments are pushed. The first result is converted from a number to int.
        /// </summary>
        public int Call()
        {
            func.BeginPCall();
            func.PCall();
            // The double from CheckNumber is truncated toward zero, so a Lua result of 2.0 gives 2
            // and 2.7 also gives 2.
            int ret = (int)func.CheckNumber();
            func.EndPCall();
            return ret;
        }

        /// <summary>
        /// Method form. The same truncation applies to the result.
        /// </summary>
        public int CallWithSelf()
        {
            func.BeginPCall();
            func.Push(self);
            func.PCall();
            int ret = (int)func.CheckNumber();
            func.EndPCall();
            return ret;
        }
    }

    /// <summary>
    /// Asks Lua for the UICamera.MouseOrTouch that matches an int index.
    /// </summary>
    public class UICamera_GetTouchCallback_Event : LuaDelegate
    {
        public UICamera_GetTouchCallback_Event(LuaFunction func) : base(func) { }
        public UICamera_GetTouchCallback_Event(LuaFunction func, LuaTable self) : base(func, self) { }

        /// <summary>
        /// The index is pushed, and the first result is converted to UICamera.MouseOrTouch.
        /// </summary>
        public UICamera.MouseOrTouch Call(System.Int32 param0)
        {
            func.BeginPCall();
            func.Push(param0);
            func.PCall();
            // CheckValue<T> reads the result as the requested type. Whatever the Lua function
            // returns must be something that conversion accepts.
            UICamera.MouseOrTouch ret = func.CheckValue<UICamera.MouseOrTouch>();
            func.EndPCall();
            return ret;
        }

        /// <summary>
        /// Method form, with Lua seeing (self, index).
        /// </summary>
        public UICamera.MouseOrTouch CallWithSelf(System.Int32 param0)
        {
            func.BeginPCall();
            func.Push(self);
            func.Push(param0);
            func.PCall();
            UICamera.MouseOrTouch ret = func.CheckValue<UICamera.MouseOrTouch>();
            func.EndPCall();
            return ret;
        }
    }

    /// <summary>
    /// Asks Lua for bytes by string key and returns them as a byte array.
    /// </summary>
    public class Localization_LoadFunction_Event : LuaDelegate
    {
        public Localization_LoadFunction_Event(LuaFunction func) : base(func) { }
        public Localization_LoadFunction_Event(LuaFunction func, LuaTable self) : base(func, self) { }

        /// <summary>
        /// The string is pushed, and the first result is read as a byte buffer.
        /// </summary>
        public byte[] Call(System.String param0)
        {
            func.BeginPCall();
            func.Push(param0);
            func.PCall();
            // CheckByteBuffer turns the Lua result into a byte[]. The array is taken before
            // EndPCall, while the result is still readable.
            byte[] ret = func.CheckByteBuffer();
            func.EndPCall();
            return ret;
        }

        /// <summary>
        /// Method form, with Lua seeing (self, key).
        /// </summary>
        public byte[] CallWithSelf(System.String param0)
        {
            func.BeginPCall();
            func.Push(self);
            func.Push(param0);
            func.PCall();
            byte[] ret = func.CheckByteBuffer();
            func.EndPCall();
            return ret;
        }
    }

    /// <summary>
    /// A notification with no arguments and no result.
    /// </summary>
    public class Localization_OnLocalizeNotification_Event : LuaDelegate
    {
        public Localization_OnLocalizeNotification_Event(LuaFunction func) : base(func) { }
        public Localization_OnLocalizeNotification_Event(LuaFunction func, LuaTable self) : base(func, self) { }

        /// <summary>
        /// Runs the function with nothing pushed.
        /// </summary>
        public void Call()
        {
            func.BeginPCall();
            func.PCall();
            func.EndPCall();
        }

        public void CallWithSelf()
        {
            func.BeginPCall();
            func.Push(self);
            func.PCall();
            func.EndPCall();
        }
    }

    /// <summary>
    /// Zero-argument notification with the same structure as the others here.
    /// </summary>
    public class UIWidget_OnDimensionsChanged_Event : LuaDelegate
    {
        public UIWidget_OnDimensionsChanged_Event(LuaFunction func) : base(func) { }
        public UIWidget_OnDimensionsChanged_Event(LuaFunction func, LuaTable self) : base(func, self) { }

        /// <summary>
        /// Nothing goes in and nothing comes back.
        /// </summary>
        public void Call()
        {
            func.BeginPCall();
            func.PCall();
            func.EndPCall();
        }

        public void CallWithSelf()
        {
            func.BeginPCall();
            func.Push(self);
            func.PCall();
            func.EndPCall();
        }
    }

    /// <summary>
    /// Forwards five values to Lua: a UIWidget, an int and three BetterList collections, of
    /// Vector3, Vector2 and Color32 in that order.
    /// </summary>
    public class UIWidget_OnPostFillCallback_Event : LuaDelegate
    {
        public UIWidget_OnPostFillCallback_Event(LuaFunction func) : base(func) { }
        public UIWidget_OnPostFillCallback_Event(LuaFunction func, LuaTable self) : base(func, self) { }

        /// <summary>
        /// Pushes the five arguments in parameter order, so Lua's five parameters line up one for
        /// one with param0 through param4.
        /// </summary>
        public void Call(UIWidget param0, System.Int32 param1, BetterList<UnityEngine.Vector3> param2, BetterList<UnityEngine.Vector2> param3, BetterList<UnityEngine.Color32> param4)
        {
            func.BeginPCall();
            func.Push(param0);
            func.Push(param1);
            // The three lists are pushed after the widget and the int. Reordering any of these
            // pushes would shift every later parameter on the Lua side.
            func.Push(param2);
            func.Push(param3);
            func.Push(param4);
            func.PCall();
            func.EndPCall();
        }

        /// <summary>
        /// Method form. Six values reach Lua: the table and then the same five arguments.
        /// </summary>
        public void CallWithSelf(UIWidget param0, System.Int32 param1, BetterList<UnityEngine.Vector3> param2, BetterList<UnityEngine.Vector2> param3, BetterList<UnityEngine.Color32> param4)
        {
            func.BeginPCall();
            func.Push(self);
            func.Push(param0);
            func.Push(param1);
            func.Push(param2);
            func.Push(param3);
            func.Push(param4);
            func.PCall();
            func.EndPCall();
        }
    }

    /// <summary>
    /// Hands a Material to Lua with no result.
    /// </summary>
    public class UIDrawCall_OnRenderCallback_Event : LuaDelegate
    {
        public UIDrawCall_OnRenderCallback_Event(LuaFunction func) : base(func) { }
        public UIDrawCall_OnRenderCallback_Event(LuaFunction func, LuaTable self) : base(func, self) { }

        /// <summary>
        /// The Material is Lua's first and only parameter.
        /// </summary>
        public void Call(Material param0)
        {
            func.BeginPCall();
            func.Push(param0);
            func.PCall();
            func.EndPCall();
        }

        /// <summary>
        /// Lua sees (self, material).
        /// </summary>
        public void CallWithSelf(Material param0)
        {
            func.BeginPCall();
            func.Push(self);
            func.Push(param0);
            func.PCall();
            func.EndPCall();
        }
    }

    /// <summary>
    /// Asks Lua whether a Vector3 passes a check, and returns a bool.
    /// </summary>
    public class UIWidget_HitCheck_Event : LuaDelegate
    {
        public UIWidget_HitCheck_Event(LuaFunction func) : base(func) { }
        public UIWidget_HitCheck_Event(LuaFunction func, LuaTable self) : base(func, self) { }

        /// <summary>
        /// The position is pushed, and the first result is read as a boolean.
        /// </summary>
        public bool Call(Vector3 param0)
        {
            func.BeginPCall();
            func.Push(param0);
            func.PCall();
            bool ret = func.CheckBoolean();
            func.EndPCall();
            return ret;
        }

        /// <summary>
        /// Method form. The table precedes the Vector3.
        /// </summary>
        public bool CallWithSelf(Vector3 param0)
        {
            func.BeginPCall();
            func.Push(self);
            func.Push(param0);
            func.PCall();
            bool ret = func.CheckBoolean();
            func.EndPCall();
            return ret;
        }
    }

    /// <summary>
    /// Asks Lua to accept or reject a bool value, and returns Lua's boolean verdict.
    /// </summary>
    public class UIToggle_Validate_Event : LuaDelegate
    {
        public UIToggle_Validate_Event(LuaFunction func) : base(func) { }
        public UIToggle_Validate_Event(LuaFunction func, LuaTable self) : base(func, self) { }

        /// <summary>
        /// The input bool is pushed, and the first result becomes the answer, which may differ from
        /// the input.
        /// </summary>
        public bool Call(System.Boolean param0)
        {
            func.BeginPCall();
            func.Push(param0);
            func.PCall();
            bool ret = func.CheckBoolean();
            func.EndPCall();
            return ret;
        }

        /// <summary>
        /// Lua sees (self, value) and answers with a bool.
        /// </summary>
        public bool CallWithSelf(System.Boolean param0)
        {
            func.BeginPCall();
            func.Push(self);
            func.Push(param0);
            func.PCall();
            bool ret = func.CheckBoolean();
            func.EndPCall();
            return ret;
        }
    }

    /// <summary>
    /// A notification with no arguments and no result.
    /// </summary>
    public class UIProgressBar_OnDragFinished_Event : LuaDelegate
    {
        public UIProgressBar_OnDragFinished_Event(LuaFunction func) : base(func) { }
        public UIProgressBar_OnDragFinished_Event(LuaFunction func, LuaTable self) : base(func, self) { }

        /// <summary>
        /// Only the function runs.
        /// </summary>
        public void Call()
        {
            func.BeginPCall();
            func.PCall();
            func.EndPCall();
        }

        public void CallWithSelf()
        {
            func.BeginPCall();
            func.Push(self);
            func.PCall();
            func.EndPCall();
        }
    }

    /// <summary>
    /// Zero-argument notification with the same shape as the other void, parameterless wrappers.
    /// </summary>
    public class UIGrid_OnReposition_Event : LuaDelegate
    {
        public UIGrid_OnReposition_Event(LuaFunction func) : base(func) { }
        public UIGrid_OnReposition_Event(LuaFunction func, LuaTable self) : base(func, self) { }

        /// <summary>
        /// Nothing is pushed and nothing is read.
        /// </summary>
        public void Call()
        {
            func.BeginPCall();
            func.PCall();
            func.EndPCall();
        }

        public void CallWithSelf()
        {
            func.BeginPCall();
            func.Push(self);
            func.PCall();
            func.EndPCall();
        }
    }

    /// <summary>
    /// Lets Lua order two Transforms by the sign of a number, the same rule as the int comparison
    /// wrapper.
    /// </summary>
    public class System_Comparison_UnityEngine_Transform_Event : LuaDelegate
    {
        public System_Comparison_UnityEngine_Transform_Event(LuaFunction func) : base(func) { }
        public System_Comparison_UnityEngine_Transform_Event(LuaFunction func, LuaTable self) : base(func, self) { }

        /// <summary>
        /// The first Transform is pushed before the second, so Lua compares them in that order.
        /// </summary>
        public int Call(Transform param0, Transform param1)
        {
            func.BeginPCall();
            func.Push(param0);
            func.Push(param1);
            func.PCall();
            // The truncation toward zero also applies here. For example, a Lua result of 0.9
            // becomes 0 and is taken as equal.
            int ret = (int)func.CheckNumber();
            func.EndPCall();
            return ret;
        }

        /// <summary>
        /// Method form, with Lua seeing (self, a, b).
        /// </summary>
        public int CallWithSelf(Transform param0, Transform param1)
        {
            func.BeginPCall();
            func.Push(self);
            func.Push(param0);
            func.Push(param1);
            func.PCall();
            int ret = (int)func.CheckNumber();
            func.EndPCall();
            return ret;
        }
    }

    /// <summary>
    /// Lets Lua check a character about to be added: it receives a string, an int and a char, and
    /// returns a char.
    /// </summary>
    public class UIInput_OnValidate_Event : LuaDelegate
    {
        public UIInput_OnValidate_Event(LuaFunction func) : base(func) { }
        public UIInput_OnValidate_Event(LuaFunction func, LuaTable self) : base(func, self) { }

        /// <summary>
        /// The three arguments are pushed in parameter order. The first result is then turned into
        /// a character.
        /// </summary>
        public char Call(System.String param0, System.Int32 param1, System.Char param2)
        {
            func.BeginPCall();
            func.Push(param0);
            func.Push(param1);
            func.Push(param2);
            func.PCall();
            // The Lua result is read as a number and cast to char, so the function must return a
            // character code. For example, 65 gives 'A', and 0 gives the null character.
            char ret = (char)func.CheckNumber();
            func.EndPCall();
            return ret;
        }

        /// <summary>
        /// Method form. Four values reach Lua, and the returned code is cast to char in the same
        /// way.
        /// </summary>
        public char CallWithSelf(System.String param0, System.Int32 param1, System.Char param2)
        {
            func.BeginPCall();
            func.Push(self);
            func.Push(param0);
            func.Push(param1);
            func.Push(param2);
            func.PCall();
            char ret = (char)func.CheckNumber();
            func.EndPCall();
            return ret;
        }
    }

    /// <summary>
    /// A notification with no arguments and no result.
    /// </summary>
    public class UIScrollView_OnDragNotification_Event : LuaDelegate
    {
        public UIScrollView_OnDragNotification_Event(LuaFunction func) : base(func) { }
        public UIScrollView_OnDragNotification_Event(LuaFunction func, LuaTable self) : base(func, self) { }

        /// <summary>
        /// Runs the function bare.
        /// </summary>
        public void Call()
        {
            func.BeginPCall();
            func.PCall();
            func.EndPCall();
        }

        public void CallWithSelf()
        {
            func.BeginPCall();
            func.Push(self);
            func.PCall();
            func.EndPCall();
        }
    }

    /// <summary>
    /// Zero-argument notification with the same structure as the others.
    /// </summary>
    public class UITable_OnReposition_Event : LuaDelegate
    {
        public UITable_OnReposition_Event(LuaFunction func) : base(func) { }
        public UITable_OnReposition_Event(LuaFunction func, LuaTable self) : base(func, self) { }

        /// <summary>
        /// Nothing flows in or out.
        /// </summary>
        public void Call()
        {
            func.BeginPCall();
            func.PCall();
            func.EndPCall();
        }

        public void CallWithSelf()
        {
            func.BeginPCall();
            func.Push(self);
            func.PCall();
            func.EndPCall();
        }
    }

    /// <summary>
    /// Zero-argument notification.
    /// </summary>
    public class UIPanel_OnGeometryUpdated_Event : LuaDelegate
    {
        public UIPanel_OnGeometryUpdated_Event(LuaFunction func) : base(func) { }
        public UIPanel_OnGeometryUpdated_Event(LuaFunction func, LuaTable self) : base(func, self) { }

        /// <summary>
        /// Only the function runs.
        /// </summary>
        public void Call()
        {
            func.BeginPCall();
            func.PCall();
            func.EndPCall();
        }

        public void CallWithSelf()
        {
            func.BeginPCall();
            func.Push(self);
            func.PCall();
            func.EndPCall();
        }
    }

    /// <summary>
    /// Hands a UIPanel to Lua with no result.
    /// </summary>
    public class UIPanel_OnClippingMoved_Event : LuaDelegate
    {
        public UIPanel_OnClippingMoved_Event(LuaFunction func) : base(func) { }
        public UIPanel_OnClippingMoved_Event(LuaFunction func, LuaTable self) : base(func, self) { }

        /// <summary>
        /// The panel is Lua's first and only parameter.
        /// </summary>
        public void Call(UIPanel param0)
        {
            func.BeginPCall();
            func.Push(param0);
            func.PCall();
            func.EndPCall();
        }

        /// <summary>
        /// Lua sees (self, panel).
        /// </summary>
        public void CallWithSelf(UIPanel param0)
        {
            func.BeginPCall();
            func.Push(self);
            func.Push(param0);
            func.PCall();
            func.EndPCall();
        }
    }

    /// <summary>
    /// Zero-argument notification.
    /// </summary>
    public class SpringPanel_OnFinished_Event : LuaDelegate
    {
        public SpringPanel_OnFinished_Event(LuaFunction func) : base(func) { }
        public SpringPanel_OnFinished_Event(LuaFunction func, LuaTable self) : base(func, self) { }

        /// <summary>
        /// Nothing is pushed and nothing is read.
        /// </summary>
        public void Call()
        {
            func.BeginPCall();
            func.PCall();
            func.EndPCall();
        }

        public void CallWithSelf()
        {
            func.BeginPCall();
            func.Push(self);
            func.PCall();
            func.EndPCall();
        }
    }

    /// <summary>
    /// Passes a GameObject to Lua with no result.
    /// </summary>
    public class UICenterOnChild_OnCenterCallback_Event : LuaDelegate
    {
        public UICenterOnChild_OnCenterCallback_Event(LuaFunction func) : base(func) { }
        public UICenterOnChild_OnCenterCallback_Event(LuaFunction func, LuaTable self) : base(func, self) { }

        /// <summary>
        /// The object is Lua's only argument.
        /// </summary>
        public void Call(GameObject param0)
        {
            func.BeginPCall();
            func.Push(param0);
            func.PCall();
            func.EndPCall();
        }

        public void CallWithSelf(GameObject param0)
        {
            func.BeginPCall();
            func.Push(self);
            func.Push(param0);
            func.PCall();
            func.EndPCall();
        }
    }

    /// <summary>
    /// Passes a string to Lua with no result.
    /// </summary>
    public class MyUICenterOnChild_OnFinishedCallback_Event : LuaDelegate
    {
        public MyUICenterOnChild_OnFinishedCallback_Event(LuaFunction func) : base(func) { }
        public MyUICenterOnChild_OnFinishedCallback_Event(LuaFunction func, LuaTable self) : base(func, self) { }

        /// <summary>
        /// The string is Lua's first parameter.
        /// </summary>
        public void Call(System.String param0)
        {
            func.BeginPCall();
            func.Push(param0);
            func.PCall();
            func.EndPCall();
        }

        public void CallWithSelf(System.String param0)
        {
            func.BeginPCall();
            func.Push(self);
            func.Push(param0);
            func.PCall();
            func.EndPCall();
        }
    }

    /// <summary>
    /// Forwards a GameObject and two ints to Lua, in that order.
    /// </summary>
    public class UIScrollViewEx_ScrollViewDataChangeUpdate_Event : LuaDelegate
    {
        public UIScrollViewEx_ScrollViewDataChangeUpdate_Event(LuaFunction func) : base(func) { }
        public UIScrollViewEx_ScrollViewDataChangeUpdate_Event(LuaFunction func, LuaTable self) : base(func, self) { }

        /// <summary>
        /// The object is pushed first, then param1, then param2. Lua's second and third parameters
        /// are the two ints in that order.
        /// </summary>
        public void Call(GameObject param0, System.Int32 param1, System.Int32 param2)
        {
            func.BeginPCall();
            func.Push(param0);
            func.Push(param1);
            func.Push(param2);
            func.PCall();
            func.EndPCall();
        }

        /// <summary>
        /// Method form. Lua receives the table and then the same three values.
        /// </summary>
        public void CallWithSelf(GameObject param0, System.Int32 param1, System.Int32 param2)
        {
            func.BeginPCall();
            func.Push(self);
            func.Push(param0);
            func.Push(param1);
            func.Push(param2);
            func.PCall();
            func.EndPCall();
        }
    }

    /// <summary>
    /// Passes an array of Transforms to Lua as a single argument.
    /// </summary>
    public class UIScrollViewEx_ScrollViewItemCreateDelForLua_Event : LuaDelegate
    {
        public UIScrollViewEx_ScrollViewItemCreateDelForLua_Event(LuaFunction func) : base(func) { }
        public UIScrollViewEx_ScrollViewItemCreateDelForLua_Event(LuaFunction func, LuaTable self) : base(func, self) { }

        /// <summary>
        /// The whole array is pushed as one value, not element by element.
        /// </summary>
        public void Call(Transform[] param0)
        {
            func.BeginPCall();
            func.Push(param0);
            func.PCall();
            func.EndPCall();
        }

        public void CallWithSelf(Transform[] param0)
        {
            func.BeginPCall();
            func.Push(self);
            func.Push(param0);
            func.PCall();
            func.EndPCall();
        }
    }

    /// <summary>
    /// Takes the same three arguments as the scroll view data wrapper above, a GameObject and two
    /// ints, in the same order.
    /// </summary>
    public class UIScrollGrid_ScrollViewDataChangeUpdate_Event : LuaDelegate
    {
        public UIScrollGrid_ScrollViewDataChangeUpdate_Event(LuaFunction func) : base(func) { }
        public UIScrollGrid_ScrollViewDataChangeUpdate_Event(LuaFunction func, LuaTable self) : base(func, self) { }

        /// <summary>
        /// The pushes follow parameter order, and nothing is returned.
        /// </summary>
        public void Call(GameObject param0, System.Int32 param1, System.Int32 param2)
        {
            func.BeginPCall();
            func.Push(param0);
            func.Push(param1);
            func.Push(param2);
            func.PCall();
            func.EndPCall();
        }

        public void CallWithSelf(GameObject param0, System.Int32 param1, System.Int32 param2)
        {
            func.BeginPCall();
            func.Push(self);
            func.Push(param0);
            func.Push(param1);
            func.Push(param2);
            func.PCall();
            func.EndPCall();
        }
    }

    /// <summary>
    /// Passes a Transform array to Lua as one argument.
    /// </summary>
    public class UIScrollGrid_ScrollViewItemCreateDelForLua_Event : LuaDelegate
    {
        public UIScrollGrid_ScrollViewItemCreateDelForLua_Event(LuaFunction func) : base(func) { }
        public UIScrollGrid_ScrollViewItemCreateDelForLua_Event(LuaFunction func, LuaTable self) : base(func, self) { }

        /// <summary>
        /// One push sends the entire array.
        /// </summary>
        public void Call(Transform[] param0)
        {
            func.BeginPCall();
            func.Push(param0);
            func.PCall();
            func.EndPCall();
        }

        public void CallWithSelf(Transform[] param0)
        {
            func.BeginPCall();
            func.Push(self);
            func.Push(param0);
            func.PCall();
            func.EndPCall();
        }
    }

    /// <summary>
    /// Sends two parallel arrays to Lua: Transforms first, then ints.
    /// </summary>
    public class UIScrollGrid_ScrollViewDataChangeUpdateEx_Event : LuaDelegate
    {
        public UIScrollGrid_ScrollViewDataChangeUpdateEx_Event(LuaFunction func) : base(func) { }
        public UIScrollGrid_ScrollViewDataChangeUpdateEx_Event(LuaFunction func, LuaTable self) : base(func, self) { }

        /// <summary>
        /// Both arrays are pushed as whole values. Lua's first parameter is the Transform array and
        /// its second is the int array.
        /// </summary>
        public void Call(Transform[] param0, System.Int32[] param1)
        {
            func.BeginPCall();
            func.Push(param0);
            func.Push(param1);
            func.PCall();
            func.EndPCall();
        }

        /// <summary>
        /// Method form. The table precedes the two arrays.
        /// </summary>
        public void CallWithSelf(Transform[] param0, System.Int32[] param1)
        {
            func.BeginPCall();
            func.Push(self);
            func.Push(param0);
            func.Push(param1);
            func.PCall();
            func.EndPCall();
        }
    }

    /// <summary>
    /// Another GameObject, int, int callback with the same argument order as the two above.
    /// </summary>
    public class UIScrollViewExEx_ScrollViewDataChangeUpdate_Event : LuaDelegate
    {
        public UIScrollViewExEx_ScrollViewDataChangeUpdate_Event(LuaFunction func) : base(func) { }
        public UIScrollViewExEx_ScrollViewDataChangeUpdate_Event(LuaFunction func, LuaTable self) : base(func, self) { }

        /// <summary>
        /// Three pushes in parameter order, and no result.
        /// </summary>
        public void Call(GameObject param0, System.Int32 param1, System.Int32 param2)
        {
            func.BeginPCall();
            func.Push(param0);
            func.Push(param1);
            func.Push(param2);
            func.PCall();
            func.EndPCall();
        }

        public void CallWithSelf(GameObject param0, System.Int32 param1, System.Int32 param2)
        {
            func.BeginPCall();
            func.Push(self);
            func.Push(param0);
            func.Push(param1);
            func.Push(param2);
            func.PCall();
            func.EndPCall();
        }
    }

    /// <summary>
    /// Passes a Transform array to Lua.
    /// </summary>
    public class UIScrollViewExEx_ScrollViewItemCreateDelForLua_Event : LuaDelegate
    {
        public UIScrollViewExEx_ScrollViewItemCreateDelForLua_Event(LuaFunction func) : base(func) { }
        public UIScrollViewExEx_ScrollViewItemCreateDelForLua_Event(LuaFunction func, LuaTable self) : base(func, self) { }

        /// <summary>
        /// The array is the only argument.
        /// </summary>
        public void Call(Transform[] param0)
        {
            func.BeginPCall();
            func.Push(param0);
            func.PCall();
            func.EndPCall();
        }

        public void CallWithSelf(Transform[] param0)
        {
            func.BeginPCall();
            func.Push(self);
            func.Push(param0);
            func.PCall();
            func.EndPCall();
        }
    }

    /// <summary>
    /// Hands an AlvaNia.Events.Event to Lua as the only argument.
    /// </summary>
    public class AlvaNia_Events_EventDispatcher_OnEventHandler_Event : LuaDelegate
    {
        public AlvaNia_Events_EventDispatcher_OnEventHandler_Event(LuaFunction func) : base(func) { }
        public AlvaNia_Events_EventDispatcher_OnEventHandler_Event(LuaFunction func, LuaTable self) : base(func, self) { }

        /// <summary>
        /// The event object is pushed as is, and any result is ignored.
        /// </summary>
        public void Call(AlvaNia.Events.Event param0)
        {
            func.BeginPCall();
            func.Push(param0);
            func.PCall();
            func.EndPCall();
        }

        /// <summary>
        /// Lua sees (self, event).
        /// </summary>
        public void CallWithSelf(AlvaNia.Events.Event param0)
        {
            func.BeginPCall();
            func.Push(self);
            func.Push(param0);
            func.PCall();
            func.EndPCall();
        }
    }

    /// <summary>
    /// Zero-argument callback with no result.
    /// </summary>
    public class DG_Tweening_TweenCallback_Event : LuaDelegate
    {
        public DG_Tweening_TweenCallback_Event(LuaFunction func) : base(func) { }
        public DG_Tweening_TweenCallback_Event(LuaFunction func, LuaTable self) : base(func, self) { }

        /// <summary>
        /// Runs the function with nothing pushed.
        /// </summary>
        public void Call()
        {
            func.BeginPCall();
            func.PCall();
            func.EndPCall();
        }

        public void CallWithSelf()
        {
            func.BeginPCall();
            func.Push(self);
            func.PCall();
            func.EndPCall();
        }
    }

    /// <summary>
    /// Returns a float taken from Lua and takes no arguments. The setter that follows accepts a
    /// float in the opposite direction.
    /// </summary>
    public class DG_Tweening_Core_DOGetter_float_Event : LuaDelegate
    {
        public DG_Tweening_Core_DOGetter_float_Event(LuaFunction func) : base(func) { }
        public DG_Tweening_Core_DOGetter_float_Event(LuaFunction func, LuaTable self) : base(func, self) { }

        /// <summary>
        /// No arguments are pushed. The first result is read as a number and narrowed to float.
        /// </summary>
        public float Call()
        {
            func.BeginPCall();
            func.PCall();
            // The double from CheckNumber loses precision beyond float range when cast.
            float ret = (float)func.CheckNumber();
            func.EndPCall();
            return ret;
        }

        public float CallWithSelf()
        {
            func.BeginPCall();
            func.Push(self);
            func.PCall();
            float ret = (float)func.CheckNumber();
            func.EndPCall();
            return ret;
        }
    }

    /// <summary>
    /// Pushes a float into Lua and reads nothing back, the counterpart of the getter above.
    /// </summary>
    public class DG_Tweening_Core_DOSetter_float_Event : LuaDelegate
    {
        public DG_Tweening_Core_DOSetter_float_Event(LuaFunction func) : base(func) { }
        public DG_Tweening_Core_DOSetter_float_Event(LuaFunction func, LuaTable self) : base(func, self) { }

        /// <summary>
        /// The value is Lua's single argument.
        /// </summary>
        public void Call(float param0)
        {
            func.BeginPCall();
            func.Push(param0);
            func.PCall();
            func.EndPCall();
        }

        public void CallWithSelf(float param0)
        {
            func.BeginPCall();
            func.Push(self);
            func.Push(param0);
            func.PCall();
            func.EndPCall();
        }
    }

    /// <summary>
    /// Returns a double from Lua with no narrowing. CheckNumber's result is used directly.
    /// </summary>
    public class DG_Tweening_Core_DOGetter_double_Event : LuaDelegate
    {
        public DG_Tweening_Core_DOGetter_double_Event(LuaFunction func) : base(func) { }
        public DG_Tweening_Core_DOGetter_double_Event(LuaFunction func, LuaTable self) : base(func, self) { }

        /// <summary>
        /// No cast is needed, since CheckNumber already yields a double.
        /// </summary>
        public double Call()
        {
            func.BeginPCall();
            func.PCall();
            double ret = func.CheckNumber();
            func.EndPCall();
            return ret;
        }

        public double CallWithSelf()
        {
            func.BeginPCall();
            func.Push(self);
            func.PCall();
            double ret = func.CheckNumber();
            func.EndPCall();
            return ret;
        }
    }

    /// <summary>
    /// Pushes a double into Lua.
    /// </summary>
    public class DG_Tweening_Core_DOSetter_double_Event : LuaDelegate
    {
        public DG_Tweening_Core_DOSetter_double_Event(LuaFunction func) : base(func) { }
        public DG_Tweening_Core_DOSetter_double_Event(LuaFunction func, LuaTable self) : base(func, self) { }

        /// <summary>
        /// The value is the only argument.
        /// </summary>
        public void Call(double param0)
        {
            func.BeginPCall();
            func.Push(param0);
            func.PCall();
            func.EndPCall();
        }

        public void CallWithSelf(double param0)
        {
            func.BeginPCall();
            func.Push(self);
            func.Push(param0);
            func.PCall();
            func.EndPCall();
        }
    }

    /// <summary>
    /// Returns an int from Lua.
    /// </summary>
    public class DG_Tweening_Core_DOGetter_int_Event : LuaDelegate
    {
        public DG_Tweening_Core_DOGetter_int_Event(LuaFunction func) : base(func) { }
        public DG_Tweening_Core_DOGetter_int_Event(LuaFunction func, LuaTable self) : base(func, self) { }

        public int Call()
        {
            func.BeginPCall();
            func.PCall();
            // The cast drops the fraction toward zero. For example, 7.8 becomes 7 and -7.8 becomes
            // -7.
            int ret = (int)func.CheckNumber();
            func.EndPCall();
            return ret;
        }

        public int CallWithSelf()
        {
            func.BeginPCall();
            func.Push(self);
            func.PCall();
            int ret = (int)func.CheckNumber();
            func.EndPCall();
            return ret;
        }
    }

    /// <summary>
    /// Pushes an int into Lua.
    /// </summary>
    public class DG_Tweening_Core_DOSetter_int_Event : LuaDelegate
    {
        public DG_Tweening_Core_DOSetter_int_Event(LuaFunction func) : base(func) { }
        public DG_Tweening_Core_DOSetter_int_Event(LuaFunction func, LuaTable self) : base(func, self) { }

        /// <summary>
        /// One argument, with no result.
        /// </summary>
        public void Call(int param0)
        {
            func.BeginPCall();
            func.Push(param0);
            func.PCall();
            func.EndPCall();
        }

        public void CallWithSelf(int param0)
        {
            func.BeginPCall();
            func.Push(self);
            func.Push(param0);
            func.PCall();
            func.EndPCall();
        }
    }

    /// <summary>
    /// Returns a uint from Lua by casting the number.
    /// </summary>
    public class DG_Tweening_Core_DOGetter_uint_Event : LuaDelegate
    {
        public DG_Tweening_Core_DOGetter_uint_Event(LuaFunction func) : base(func) { }
        public DG_Tweening_Core_DOGetter_uint_Event(LuaFunction func, LuaTable self) : base(func, self) { }

        public uint Call()
        {
            func.BeginPCall();
            func.PCall();
            // Fractions are dropped by the cast, so 7.8 becomes 7.
            uint ret = (uint)func.CheckNumber();
            func.EndPCall();
            return ret;
        }

        public uint CallWithSelf()
        {
            func.BeginPCall();
            func.Push(self);
            func.PCall();
            uint ret = (uint)func.CheckNumber();
            func.EndPCall();
            return ret;
        }
    }

    /// <summary>
    /// Pushes a uint into Lua.
    /// </summary>
    public class DG_Tweening_Core_DOSetter_uint_Event : LuaDelegate
    {
        public DG_Tweening_Core_DOSetter_uint_Event(LuaFunction func) : base(func) { }
        public DG_Tweening_Core_DOSetter_uint_Event(LuaFunction func, LuaTable self) : base(func, self) { }

        /// <summary>
        /// The value is Lua's only argument.
        /// </summary>
        public void Call(uint param0)
        {
            func.BeginPCall();
            func.Push(param0);
            func.PCall();
            func.EndPCall();
        }

        public void CallWithSelf(uint param0)
        {
            func.BeginPCall();
            func.Push(self);
            func.Push(param0);
            func.PCall();
            func.EndPCall();
        }
    }

    /// <summary>
    /// Returns a long from Lua, converted from the double that CheckNumber yields.
    /// </summary>
    public class DG_Tweening_Core_DOGetter_long_Event : LuaDelegate
    {
        public DG_Tweening_Core_DOGetter_long_Event(LuaFunction func) : base(func) { }
        public DG_Tweening_Core_DOGetter_long_Event(LuaFunction func, LuaTable self) : base(func, self) { }

        public long Call()
        {
            func.BeginPCall();
            func.PCall();
            // A double holds whole numbers exactly only up to 2^53. Above that, the returned long
            // equals the nearest representable double rather than the exact value.
            long ret = (long)func.CheckNumber();
            func.EndPCall();
            return ret;
        }

        public long CallWithSelf()
        {
            func.BeginPCall();
            func.Push(self);
            func.PCall();
            long ret = (long)func.CheckNumber();
            func.EndPCall();
            return ret;
        }
    }

    /// <summary>
    /// Pushes a long into Lua.
    /// </summary>
    public class DG_Tweening_Core_DOSetter_long_Event : LuaDelegate
    {
        public DG_Tweening_Core_DOSetter_long_Event(LuaFunction func) : base(func) { }
        public DG_Tweening_Core_DOSetter_long_Event(LuaFunction func, LuaTable self) : base(func, self) { }

        /// <summary>
        /// The value is the single argument.
        /// </summary>
        public void Call(long param0)
        {
            func.BeginPCall();
            func.Push(param0);
            func.PCall();
            func.EndPCall();
        }

        public void CallWithSelf(long param0)
        {
            func.BeginPCall();
            func.Push(self);
            func.Push(param0);
            func.PCall();
            func.EndPCall();
        }
    }

    /// <summary>
    /// Returns a ulong from Lua, converted from a double.
    /// </summary>
    public class DG_Tweening_Core_DOGetter_ulong_Event : LuaDelegate
    {
        public DG_Tweening_Core_DOGetter_ulong_Event(LuaFunction func) : base(func) { }
        public DG_Tweening_Core_DOGetter_ulong_Event(LuaFunction func, LuaTable self) : base(func, self) { }

        public ulong Call()
        {
            func.BeginPCall();
            func.PCall();
            // As with long, whole numbers above 2^53 pass through a double, so they come back
            // rounded to the nearest value it can hold.
            ulong ret = (ulong)func.CheckNumber();
            func.EndPCall();
            return ret;
        }

        public ulong CallWithSelf()
        {
            func.BeginPCall();
            func.Push(self);
            func.PCall();
            ulong ret = (ulong)func.CheckNumber();
            func.EndPCall();
            return ret;
        }
    }

    /// <summary>
    /// Pushes a ulong into Lua.
    /// </summary>
    public class DG_Tweening_Core_DOSetter_ulong_Event : LuaDelegate
    {
        public DG_Tweening_Core_DOSetter_ulong_Event(LuaFunction func) : base(func) { }
        public DG_Tweening_Core_DOSetter_ulong_Event(LuaFunction func, LuaTable self) : base(func, self) { }

        /// <summary>
        /// The value is the only argument.
        /// </summary>
        public void Call(ulong param0)
        {
            func.BeginPCall();
            func.Push(param0);
            func.PCall();
            func.EndPCall();
        }

        public void CallWithSelf(ulong param0)
        {
            func.BeginPCall();
            func.Push(self);
            func.Push(param0);
            func.PCall();
            func.EndPCall();
        }
    }

    /// <summary>
    /// Returns a string from Lua.
    /// </summary>
    public class DG_Tweening_Core_DOGetter_string_Event : LuaDelegate
    {
        public DG_Tweening_Core_DOGetter_string_Event(LuaFunction func) : base(func) { }
        public DG_Tweening_Core_DOGetter_string_Event(LuaFunction func, LuaTable self) : base(func, self) { }

        /// <summary>
        /// No arguments are pushed. The first result is read with CheckString.
        /// </summary>
        public string Call()
        {
            func.BeginPCall();
            func.PCall();
            string ret = func.CheckString();
            func.EndPCall();
            return ret;
        }

        public string CallWithSelf()
        {
            func.BeginPCall();
            func.Push(self);
            func.PCall();
            string ret = func.CheckString();
            func.EndPCall();
            return ret;
        }
    }

    /// <summary>
    /// Pushes a string into Lua.
    /// </summary>
    public class DG_Tweening_Core_DOSetter_string_Event : LuaDelegate
    {
        public DG_Tweening_Core_DOSetter_string_Event(LuaFunction func) : base(func) { }
        public DG_Tweening_Core_DOSetter_string_Event(LuaFunction func, LuaTable self) : base(func, self) { }

        /// <summary>
        /// The string is the single argument.
        /// </summary>
        public void Call(string param0)
        {
            func.BeginPCall();
            func.Push(param0);
            func.PCall();
            func.EndPCall();
        }

        public void CallWithSelf(string param0)
        {
            func.BeginPCall();
            func.Push(self);
            func.Push(param0);
            func.PCall();
            func.EndPCall();
        }
    }

    /// <summary>
    /// Returns a Vector2 from Lua through CheckValue.
    /// </summary>
    public class DG_Tweening_Core_DOGetter_UnityEngine_Vector2_Event : LuaDelegate
    {
        public DG_Tweening_Core_DOGetter_UnityEngine_Vector2_Event(LuaFunction func) : base(func) { }
        public DG_Tweening_Core_DOGetter_UnityEngine_Vector2_Event(LuaFunction func, LuaTable self) : base(func, self) { }

        /// <summary>
        /// The first result must convert to UnityEngine.Vector2. Otherwise the conversion rejects
        /// it.
        /// </summary>
        public UnityEngine.Vector2 Call()
        {
            func.BeginPCall();
            func.PCall();
            UnityEngine.Vector2 ret = func.CheckValue<UnityEngine.Vector2>();
            func.EndPCall();
            return ret;
        }

        public UnityEngine.Vector2 CallWithSelf()
        {
            func.BeginPCall();
            func.Push(self);
            func.PCall();
            UnityEngine.Vector2 ret = func.CheckValue<UnityEngine.Vector2>();
            func.EndPCall();
            return ret;
        }
    }

    /// <summary>
    /// Pushes a Vector2 into Lua.
    /// </summary>
    public class DG_Tweening_Core_DOSetter_UnityEngine_Vector2_Event : LuaDelegate
    {
        public DG_Tweening_Core_DOSetter_UnityEngine_Vector2_Event(LuaFunction func) : base(func) { }
        public DG_Tweening_Core_DOSetter_UnityEngine_Vector2_Event(LuaFunction func, LuaTable self) : base(func, self) { }

        /// <summary>
        /// The vector is the only argument.
        /// </summary>
        public void Call(UnityEngine.Vector2 param0)
        {
            func.BeginPCall();
            func.Push(param0);
            func.PCall();
            func.EndPCall();
        }

        public void CallWithSelf(UnityEngine.Vector2 param0)
        {
            func.BeginPCall();
            func.Push(self);
            func.Push(param0);
            func.PCall();
            func.EndPCall();
        }
    }

    /// <summary>
    /// Returns a Vector3 from Lua.
    /// </summary>
    public class DG_Tweening_Core_DOGetter_UnityEngine_Vector3_Event : LuaDelegate
    {
        public DG_Tweening_Core_DOGetter_UnityEngine_Vector3_Event(LuaFunction func) : base(func) { }
        public DG_Tweening_Core_DOGetter_UnityEngine_Vector3_Event(LuaFunction func, LuaTable self) : base(func, self) { }

        /// <summary>
        /// The first result is read as UnityEngine.Vector3.
        /// </summary>
        public UnityEngine.Vector3 Call()
        {
            func.BeginPCall();
            func.PCall();
            UnityEngine.Vector3 ret = func.CheckValue<UnityEngine.Vector3>();
            func.EndPCall();
            return ret;
        }

        public UnityEngine.Vector3 CallWithSelf()
        {
            func.BeginPCall();
            func.Push(self);
            func.PCall();
            UnityEngine.Vector3 ret = func.CheckValue<UnityEngine.Vector3>();
            func.EndPCall();
            return ret;
        }
    }

    /// <summary>
    /// Pushes a Vector3 into Lua.
    /// </summary>
    public class DG_Tweening_Core_DOSetter_UnityEngine_Vector3_Event : LuaDelegate
    {
        public DG_Tweening_Core_DOSetter_UnityEngine_Vector3_Event(LuaFunction func) : base(func) { }
        public DG_Tweening_Core_DOSetter_UnityEngine_Vector3_Event(LuaFunction func, LuaTable self) : base(func, self) { }

        /// <summary>
        /// The vector is Lua's single parameter.
        /// </summary>
        public void Call(UnityEngine.Vector3 param0)
        {
            func.BeginPCall();
            func.Push(param0);
            func.PCall();
            func.EndPCall();
        }

        public void CallWithSelf(UnityEngine.Vector3 param0)
        {
            func.BeginPCall();
            func.Push(self);
            func.Push(param0);
            func.PCall();
            func.EndPCall();
        }
    }

    /// <summary>
    /// Returns a Vector4 from Lua.
    /// </summary>
    public class DG_Tweening_Core_DOGetter_UnityEngine_Vector4_Event : LuaDelegate
    {
        public DG_Tweening_Core_DOGetter_UnityEngine_Vector4_Event(LuaFunction func) : base(func) { }
        public DG_Tweening_Core_DOGetter_UnityEngine_Vector4_Event(LuaFunction func, LuaTable self) : base(func, self) { }

        /// <summary>
        /// The first result is converted to UnityEngine.Vector4.
        /// </summary>
        public UnityEngine.Vector4 Call()
        {
            func.BeginPCall();
            func.PCall();
            UnityEngine.Vector4 ret = func.CheckValue<UnityEngine.Vector4>();
            func.EndPCall();
            return ret;
        }

        public UnityEngine.Vector4 CallWithSelf()
        {
            func.BeginPCall();
            func.Push(self);
            func.PCall();
            UnityEngine.Vector4 ret = func.CheckValue<UnityEngine.Vector4>();
            func.EndPCall();
            return ret;
        }
    }

    /// <summary>
    /// Pushes a Vector4 into Lua.
    /// </summary>
    public class DG_Tweening_Core_DOSetter_UnityEngine_Vector4_Event : LuaDelegate
    {
        public DG_Tweening_Core_DOSetter_UnityEngine_Vector4_Event(LuaFunction func) : base(func) { }
        public DG_Tweening_Core_DOSetter_UnityEngine_Vector4_Event(LuaFunction func, LuaTable self) : base(func, self) { }

        /// <summary>
        /// The vector is the only argument.
        /// </summary>
        public void Call(UnityEngine.Vector4 param0)
        {
            func.BeginPCall();
            func.Push(param0);
            func.PCall();
            func.EndPCall();
        }

        public void CallWithSelf(UnityEngine.Vector4 param0)
        {
            func.BeginPCall();
            func.Push(self);
            func.Push(param0);
            func.PCall();
            func.EndPCall();
        }
    }

    /// <summary>
    /// Returns a Quaternion from Lua.
    /// </summary>
    public class DG_Tweening_Core_DOGetter_UnityEngine_Quaternion_Event : LuaDelegate
    {
        public DG_Tweening_Core_DOGetter_UnityEngine_Quaternion_Event(LuaFunction func) : base(func) { }
        public DG_Tweening_Core_DOGetter_UnityEngine_Quaternion_Event(LuaFunction func, LuaTable self) : base(func, self) { }

        /// <summary>
        /// The first result is read as UnityEngine.Quaternion.
        /// </summary>
        public UnityEngine.Quaternion Call()
        {
            func.BeginPCall();
            func.PCall();
            UnityEngine.Quaternion ret = func.CheckValue<UnityEngine.Quaternion>();
            func.EndPCall();
            return ret;
        }

        public UnityEngine.Quaternion CallWithSelf()
        {
            func.BeginPCall();
            func.Push(self);
            func.PCall();
            UnityEngine.Quaternion ret = func.CheckValue<UnityEngine.Quaternion>();
            func.EndPCall();
            return ret;
        }
    }

    /// <summary>
    /// Pushes a Quaternion into Lua.
    /// </summary>
    public class DG_Tweening_Core_DOSetter_UnityEngine_Quaternion_Event : LuaDelegate
    {
        public DG_Tweening_Core_DOSetter_UnityEngine_Quaternion_Event(LuaFunction func) : base(func) { }
        public DG_Tweening_Core_DOSetter_UnityEngine_Quaternion_Event(LuaFunction func, LuaTable self) : base(func, self) { }

        /// <summary>
        /// The rotation is the single argument.
        /// </summary>
        public void Call(UnityEngine.Quaternion param0)
        {
            func.BeginPCall();
            func.Push(param0);
            func.PCall();
            func.EndPCall();
        }

        public void CallWithSelf(UnityEngine.Quaternion param0)
        {
            func.BeginPCall();
            func.Push(self);
            func.Push(param0);
            func.PCall();
            func.EndPCall();
        }
    }

    /// <summary>
    /// Returns a UnityEngine.Color from Lua. No setter for this type is defined in this file.
    /// </summary>
    public class DG_Tweening_Core_DOGetter_UnityEngine_Color_Event : LuaDelegate
    {
        public DG_Tweening_Core_DOGetter_UnityEngine_Color_Event(LuaFunction func) : base(func) { }
        public DG_Tweening_Core_DOGetter_UnityEngine_Color_Event(LuaFunction func, LuaTable self) : base(func, self) { }

        /// <summary>
        /// The first result is converted with CheckValue&lt;UnityEngine.Color&gt;, the same way as
        /// the vector and rotation getters above.
        /// </summary>
        public UnityEngine.Color Call()
        {
            func.BeginPCall();
            func.PCall();
            UnityEngine.Color ret = func.CheckValue<UnityEngine.Color>();
            func.EndPCall();
            return ret;
        }

        /// <summary>
        /// Method form. The table is pushed, and the color is read from the first result.
        /// </summary>
        public UnityEngine.Color CallWithSelf()
        {
            func.BeginPCall();
            func.Push(self);
            func.PCall();
            UnityEngine.Color ret = func.CheckValue<UnityEngine.Color>();
            func.EndPCall();
            return ret;
        }
    }
}
