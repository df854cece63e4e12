/*
 * Builds .NET delegates for an event-dispatcher handler and for tween callback, getter and setter
 * delegate types, each from a Lua function that may be paired with a Lua table. Every method takes
 * the same three-way path: a null function yields an empty delegate that does nothing or returns
 * default(T); otherwise flag chooses between a target built from the function alone and bound to
 * its Call method, and a target built from the function and the table and bound to CallWithSelf.
 * After binding, each method copies the delegate's Method back onto the target's method field,
 * which can only happen once the delegate exists. Results are typed as Delegate, so callers must
 * cast them to the concrete delegate type.
 */
using System;
using LuaInterface;

public static partial class DelegateFactory
{
    /// <summary>
    /// Returns a handler whose runtime type is EventDispatcher.OnEventHandler, taking one Event
    /// argument and returning nothing. The self table is read only when func is not null and flag
    /// is true; in every other case it is ignored, even if a table was passed.
    /// </summary>
    public static Delegate AlvaNia_Events_EventDispatcher_OnEventHandler(LuaFunction func, LuaTable self, bool flag)
    {
        // A null func is not treated as an error. The caller still receives a callable handler, so
        // invoking the result never needs a null check.
        if (func == null)
        {
            // The lambda ignores its Event argument and captures nothing, so invoking it has no
            // effect.
            AlvaNia.Events.EventDispatcher.OnEventHandler dele = (AlvaNia.Events.Event param0) =>
            {
            };
            return dele;
        }       
        // With flag false, self is dropped and only the function goes into the target.
        if (!flag)
        {
            // A new target is created on every call. Delegate equality compares both target and
            // method, so two delegates built from the same func are unequal, and a later -= using
            // a freshly built delegate would not match the first one.
            AlvaNia_Events_EventDispatcher_OnEventHandler_Event target = new AlvaNia_Events_EventDispatcher_OnEventHandler_Event(func);
            AlvaNia.Events.EventDispatcher.OnEventHandler dele = new AlvaNia.Events.EventDispatcher.OnEventHandler(target.Call);
            // Delegate.Method is the MethodInfo of target.Call here. It can only be read after the
            // delegate is constructed, which is why this assignment follows the construction and
            // comes before the return.
            target.method = dele.Method;
            return dele;
        }
        else
        {
            // Both the function and the table go into the target here. No check is made on self,
            // so with flag true a null table reaches the constructor as is.
            AlvaNia_Events_EventDispatcher_OnEventHandler_Event target = new AlvaNia_Events_EventDispatcher_OnEventHandler_Event(func,self);
                    AlvaNia.Events.EventDispatcher.OnEventHandler dele = new AlvaNia.Events.EventDispatcher.OnEventHandler(target.CallWithSelf);
            // In this branch the field holds the MethodInfo of CallWithSelf rather than Call, so
            // its value differs between the two forms.
            target.method = dele.Method;
            return dele;
        }
    }
    /// <summary>
    /// Builds a TweenCallback, a delegate with no parameters and no result, using the same null and
    /// flag dispatch as the handler above. The static return type is Delegate, so the concrete type
    /// is only known at runtime.
    /// </summary>
    public static Delegate DG_Tweening_TweenCallback(LuaFunction func, LuaTable self, bool flag)
    {
        if (func == null)
        {
            // With no Lua function, the callback has an empty body and has no effect when invoked.
            DG.Tweening.TweenCallback dele = () =>
            {
            };
            return dele;
        }       
        if (!flag)
        {
            DG_Tweening_TweenCallback_Event target = new DG_Tweening_TweenCallback_Event(func);
            DG.Tweening.TweenCallback dele = new DG.Tweening.TweenCallback(target.Call);
            // As in every branch of this class, the MethodInfo is taken from the delegate just
            // built, so it names Call and not CallWithSelf.
            target.method = dele.Method;
            return dele;
        }
        else
        {
            // Only this branch reads self; func and self are passed to the target together.
            DG_Tweening_TweenCallback_Event target = new DG_Tweening_TweenCallback_Event(func,self);
                    DG.Tweening.TweenCallback dele = new DG.Tweening.TweenCallback(target.CallWithSelf);
            target.method = dele.Method;
            return dele;
        }
    }
    /// <summary>
    /// Builds a DOGetter&lt;float&gt;, a parameterless delegate that returns a float. Unlike the
    /// void delegates, a getter must produce a value even when func is null.
    /// </summary>
    public static Delegate DG_Tweening_Core_DOGetter_float(LuaFunction func, LuaTable self, bool flag)
    {
        if (func == null)
        {
            DG.Tweening.Core.DOGetter<float> dele = () =>
            {
                // default(float) is 0f, so with a null func the getter always reports zero.
                return default(float);
            };
            return dele;
        }       
        if (!flag)
        {
            // Without flag, the float the delegate returns is whatever target.Call returns. How a
            // Lua result becomes a float is decided inside that target type, not here.
            DG_Tweening_Core_DOGetter_float_Event target = new DG_Tweening_Core_DOGetter_float_Event(func);
            DG.Tweening.Core.DOGetter<float> dele = new DG.Tweening.Core.DOGetter<float>(target.Call);
            target.method = dele.Method;
            return dele;
        }
        else
        {
            DG_Tweening_Core_DOGetter_float_Event target = new DG_Tweening_Core_DOGetter_float_Event(func,self);
                    DG.Tweening.Core.DOGetter<float> dele = new DG.Tweening.Core.DOGetter<float>(target.CallWithSelf);
            target.method = dele.Method;
            return dele;
        }
    }
    /// <summary>
    /// Builds a DOSetter&lt;float&gt;, a delegate that takes one float and returns nothing. It is
    /// the write-side partner of the float getter above and follows the same three branches.
    /// </summary>
    public static Delegate DG_Tweening_Core_DOSetter_float(LuaFunction func, LuaTable self, bool flag)
    {
        if (func == null)
        {
            // When func is null the incoming value is discarded, so writes through this setter are
            // lost.
            DG.Tweening.Core.DOSetter<float> dele = (float param0) =>
            {
            };
            return dele;
        }       
        if (!flag)
        {
            DG_Tweening_Core_DOSetter_float_Event target = new DG_Tweening_Core_DOSetter_float_Event(func);
            // Each invocation passes the written float straight to target.Call as its single
            // argument.
            DG.Tweening.Core.DOSetter<float> dele = new DG.Tweening.Core.DOSetter<float>(target.Call);
            target.method = dele.Method;
            return dele;
        }
        else
        {
            DG_Tweening_Core_DOSetter_float_Event target = new DG_Tweening_Core_DOSetter_float_Event(func,self);
                    DG.Tweening.Core.DOSetter<float> dele = new DG.Tweening.Core.DOSetter<float>(target.CallWithSelf);
            target.method = dele.Method;
            return dele;
        }
    }
    /// <summary>
    /// Same pattern as the float getter, but for double. Because the two delegate types differ, a
    /// double getter and a float getter built from one func cannot be swapped by a cast.
    /// </summary>
    public static Delegate DG_Tweening_Core_DOGetter_double(LuaFunction func, LuaTable self, bool flag)
    {
        if (func == null)
        {
            DG.Tweening.Core.DOGetter<double> dele = () =>
            {
                // default(double) is 0.0.
                return default(double);
            };
            return dele;
        }       
        if (!flag)
        {
            DG_Tweening_Core_DOGetter_double_Event target = new DG_Tweening_Core_DOGetter_double_Event(func);
            DG.Tweening.Core.DOGetter<double> dele = new DG.Tweening.Core.DOGetter<double>(target.Call);
            target.method = dele.Method;
            return dele;
        }
        else
        {
            DG_Tweening_Core_DOGetter_double_Event target = new DG_Tweening_Core_DOGetter_double_Event(func,self);
                    DG.Tweening.Core.DOGetter<double> dele = new DG.Tweening.Core.DOGetter<double>(target.CallWithSelf);
            target.method = dele.Method;
            return dele;
        }
    }
    /// <summary>
    /// Counterpart setter for double. The value arriving as param0 is dropped on the null path and
    /// handed to the bound target method otherwise.
    /// </summary>
    public static Delegate DG_Tweening_Core_DOSetter_double(LuaFunction func, LuaTable self, bool flag)
    {
        if (func == null)
        {
            DG.Tweening.Core.DOSetter<double> dele = (double param0) =>
            {
            };
            return dele;
        }       
        if (!flag)
        {
            DG_Tweening_Core_DOSetter_double_Event target = new DG_Tweening_Core_DOSetter_double_Event(func);
            DG.Tweening.Core.DOSetter<double> dele = new DG.Tweening.Core.DOSetter<double>(target.Call);
            target.method = dele.Method;
            return dele;
        }
        else
        {
            // self goes into the target only here, matching every other flag-true branch in this
            // class.
            DG_Tweening_Core_DOSetter_double_Event target = new DG_Tweening_Core_DOSetter_double_Event(func,self);
                    DG.Tweening.Core.DOSetter<double> dele = new DG.Tweening.Core.DOSetter<double>(target.CallWithSelf);
            target.method = dele.Method;
            return dele;
        }
    }
    /// <summary>
    /// Integer getter built the same way as the other getters.
    /// </summary>
    public static Delegate DG_Tweening_Core_DOGetter_int(LuaFunction func, LuaTable self, bool flag)
    {
        if (func == null)
        {
            DG.Tweening.Core.DOGetter<int> dele = () =>
            {
                // default(int) is 0, so with no function the getter returns 0. Any value that
                // really is 0 looks the same to the caller.
                return default(int);
            };
            return dele;
        }       
        if (!flag)
        {
            DG_Tweening_Core_DOGetter_int_Event target = new DG_Tweening_Core_DOGetter_int_Event(func);
            DG.Tweening.Core.DOGetter<int> dele = new DG.Tweening.Core.DOGetter<int>(target.Call);
            target.method = dele.Method;
            return dele;
        }
        else
        {
            DG_Tweening_Core_DOGetter_int_Event target = new DG_Tweening_Core_DOGetter_int_Event(func,self);
                    DG.Tweening.Core.DOGetter<int> dele = new DG.Tweening.Core.DOGetter<int>(target.CallWithSelf);
            target.method = dele.Method;
            return dele;
        }
    }
    /// <summary>
    /// Integer setter; the null path accepts an int and does nothing with it.
    /// </summary>
    public static Delegate DG_Tweening_Core_DOSetter_int(LuaFunction func, LuaTable self, bool flag)
    {
        if (func == null)
        {
            DG.Tweening.Core.DOSetter<int> dele = (int param0) =>
            {
            };
            return dele;
        }       
        if (!flag)
        {
            DG_Tweening_Core_DOSetter_int_Event target = new DG_Tweening_Core_DOSetter_int_Event(func);
            // Binding to target.Call means the int argument of each invocation reaches that method
            // unchanged.
            DG.Tweening.Core.DOSetter<int> dele = new DG.Tweening.Core.DOSetter<int>(target.Call);
            target.method = dele.Method;
            return dele;
        }
        else
        {
            DG_Tweening_Core_DOSetter_int_Event target = new DG_Tweening_Core_DOSetter_int_Event(func,self);
                    DG.Tweening.Core.DOSetter<int> dele = new DG.Tweening.Core.DOSetter<int>(target.CallWithSelf);
            target.method = dele.Method;
            return dele;
        }
    }
    /// <summary>
    /// Getter for uint, with the same branches as the signed integer getter.
    /// </summary>
    public static Delegate DG_Tweening_Core_DOGetter_uint(LuaFunction func, LuaTable self, bool flag)
    {
        if (func == null)
        {
            DG.Tweening.Core.DOGetter<uint> dele = () =>
            {
                // default(uint) is 0u, the low end of its range, so with a null func the getter
                // returns the smallest value rather than a separate sentinel.
                return default(uint);
            };
            return dele;
        }       
        if (!flag)
        {
            DG_Tweening_Core_DOGetter_uint_Event target = new DG_Tweening_Core_DOGetter_uint_Event(func);
            DG.Tweening.Core.DOGetter<uint> dele = new DG.Tweening.Core.DOGetter<uint>(target.Call);
            target.method = dele.Method;
            return dele;
        }
        else
        {
            DG_Tweening_Core_DOGetter_uint_Event target = new DG_Tweening_Core_DOGetter_uint_Event(func,self);
                    DG.Tweening.Core.DOGetter<uint> dele = new DG.Tweening.Core.DOGetter<uint>(target.CallWithSelf);
            target.method = dele.Method;
            return dele;
        }
    }
    /// <summary>
    /// Setter for uint; a null func yields a delegate that drops the value.
    /// </summary>
    public static Delegate DG_Tweening_Core_DOSetter_uint(LuaFunction func, LuaTable self, bool flag)
    {
        if (func == null)
        {
            DG.Tweening.Core.DOSetter<uint> dele = (uint param0) =>
            {
            };
            return dele;
        }       
        if (!flag)
        {
            DG_Tweening_Core_DOSetter_uint_Event target = new DG_Tweening_Core_DOSetter_uint_Event(func);
            DG.Tweening.Core.DOSetter<uint> dele = new DG.Tweening.Core.DOSetter<uint>(target.Call);
            target.method = dele.Method;
            return dele;
        }
        else
        {
            DG_Tweening_Core_DOSetter_uint_Event target = new DG_Tweening_Core_DOSetter_uint_Event(func,self);
                    DG.Tweening.Core.DOSetter<uint> dele = new DG.Tweening.Core.DOSetter<uint>(target.CallWithSelf);
            target.method = dele.Method;
            return dele;
        }
    }
    /// <summary>
    /// Getter for long; with a null func it returns 0L.
    /// </summary>
    public static Delegate DG_Tweening_Core_DOGetter_long(LuaFunction func, LuaTable self, bool flag)
    {
        if (func == null)
        {
            DG.Tweening.Core.DOGetter<long> dele = () =>
            {
                return default(long);
            };
            return dele;
        }       
        if (!flag)
        {
            DG_Tweening_Core_DOGetter_long_Event target = new DG_Tweening_Core_DOGetter_long_Event(func);
            DG.Tweening.Core.DOGetter<long> dele = new DG.Tweening.Core.DOGetter<long>(target.Call);
            // The method stored here is the one just bound, so later reads of the field reflect
            // the flag chosen for this call.
            target.method = dele.Method;
            return dele;
        }
        else
        {
            DG_Tweening_Core_DOGetter_long_Event target = new DG_Tweening_Core_DOGetter_long_Event(func,self);
                    DG.Tweening.Core.DOGetter<long> dele = new DG.Tweening.Core.DOGetter<long>(target.CallWithSelf);
            target.method = dele.Method;
            return dele;
        }
    }
    /// <summary>
    /// Setter for long; the no-function delegate accepts a long and discards it.
    /// </summary>
    public static Delegate DG_Tweening_Core_DOSetter_long(LuaFunction func, LuaTable self, bool flag)
    {
        if (func == null)
        {
            DG.Tweening.Core.DOSetter<long> dele = (long param0) =>
            {
            };
            return dele;
        }       
        if (!flag)
        {
            DG_Tweening_Core_DOSetter_long_Event target = new DG_Tweening_Core_DOSetter_long_Event(func);
            DG.Tweening.Core.DOSetter<long> dele = new DG.Tweening.Core.DOSetter<long>(target.Call);
            target.method = dele.Method;
            return dele;
        }
        else
        {
            DG_Tweening_Core_DOSetter_long_Event target = new DG_Tweening_Core_DOSetter_long_Event(func,self);
                    DG.Tweening.Core.DOSetter<long> dele = new DG.Tweening.Core.DOSetter<long>(target.CallWithSelf);
            target.method = dele.Method;
            return dele;
        }
    }
    /// <summary>
    /// Getter for ulong; with a null func it returns 0UL, again the bottom of the type's range.
    /// </summary>
    public static Delegate DG_Tweening_Core_DOGetter_ulong(LuaFunction func, LuaTable self, bool flag)
    {
        if (func == null)
        {
            DG.Tweening.Core.DOGetter<ulong> dele = () =>
            {
                return default(ulong);
            };
            return dele;
        }       
        if (!flag)
        {
            DG_Tweening_Core_DOGetter_ulong_Event target = new DG_Tweening_Core_DOGetter_ulong_Event(func);
            DG.Tweening.Core.DOGetter<ulong> dele = new DG.Tweening.Core.DOGetter<ulong>(target.Call);
            target.method = dele.Method;
            return dele;
        }
        else
        {
            DG_Tweening_Core_DOGetter_ulong_Event target = new DG_Tweening_Core_DOGetter_ulong_Event(func,self);
                    DG.Tweening.Core.DOGetter<ulong> dele = new DG.Tweening.Core.DOGetter<ulong>(target.CallWithSelf);
            target.method = dele.Method;
            return dele;
        }
    }
    /// <summary>
    /// Setter for ulong, built the same way as the other setters.
    /// </summary>
    public static Delegate DG_Tweening_Core_DOSetter_ulong(LuaFunction func, LuaTable self, bool flag)
    {
        if (func == null)
        {
            DG.Tweening.Core.DOSetter<ulong> dele = (ulong param0) =>
            {
            };
            return dele;
        }       
        if (!flag)
        {
            DG_Tweening_Core_DOSetter_ulong_Event target = new DG_Tweening_Core_DOSetter_ulong_Event(func);
            DG.Tweening.Core.DOSetter<ulong> dele = new DG.Tweening.Core.DOSetter<ulong>(target.Call);
            target.method = dele.Method;
            return dele;
        }
        else
        {
            // With flag true, the table is passed in alongside the function and the delegate
            // targets CallWithSelf.
            DG_Tweening_Core_DOSetter_ulong_Event target = new DG_Tweening_Core_DOSetter_ulong_Event(func,self);
                    DG.Tweening.Core.DOSetter<ulong> dele = new DG.Tweening.Core.DOSetter<ulong>(target.CallWithSelf);
            target.method = dele.Method;
            return dele;
        }
    }
    /// <summary>
    /// Getter for string, the only reference type among these getters.
    /// </summary>
    public static Delegate DG_Tweening_Core_DOGetter_string(LuaFunction func, LuaTable self, bool flag)
    {
        if (func == null)
        {
            DG.Tweening.Core.DOGetter<string> dele = () =>
            {
                // default(string) is null, so with no function the getter returns a null reference
                // that consumers must handle.
                return default(string);
            };
            return dele;
        }       
        if (!flag)
        {
            DG_Tweening_Core_DOGetter_string_Event target = new DG_Tweening_Core_DOGetter_string_Event(func);
            DG.Tweening.Core.DOGetter<string> dele = new DG.Tweening.Core.DOGetter<string>(target.Call);
            target.method = dele.Method;
            return dele;
        }
        else
        {
            DG_Tweening_Core_DOGetter_string_Event target = new DG_Tweening_Core_DOGetter_string_Event(func,self);
                    DG.Tweening.Core.DOGetter<string> dele = new DG.Tweening.Core.DOGetter<string>(target.CallWithSelf);
            target.method = dele.Method;
            return dele;
        }
    }
    /// <summary>
    /// Setter for string. A null func produces a delegate that accepts any string, including null,
    /// and ignores it.
    /// </summary>
    public static Delegate DG_Tweening_Core_DOSetter_string(LuaFunction func, LuaTable self, bool flag)
    {
        if (func == null)
        {
            DG.Tweening.Core.DOSetter<string> dele = (string param0) =>
            {
            };
            return dele;
        }       
        if (!flag)
        {
            // In the flag-false branch the string argument is handed to target.Call.
            DG_Tweening_Core_DOSetter_string_Event target = new DG_Tweening_Core_DOSetter_string_Event(func);
            DG.Tweening.Core.DOSetter<string> dele = new DG.Tweening.Core.DOSetter<string>(target.Call);
            target.method = dele.Method;
            return dele;
        }
        else
        {
            DG_Tweening_Core_DOSetter_string_Event target = new DG_Tweening_Core_DOSetter_string_Event(func,self);
                    DG.Tweening.Core.DOSetter<string> dele = new DG.Tweening.Core.DOSetter<string>(target.CallWithSelf);
            target.method = dele.Method;
            return dele;
        }
    }
    /// <summary>
    /// Getter for UnityEngine.Vector2, a struct, so the null path still has to return a value.
    /// </summary>
    public static Delegate DG_Tweening_Core_DOGetter_UnityEngine_Vector2(LuaFunction func, LuaTable self, bool flag)
    {
        if (func == null)
        {
            DG.Tweening.Core.DOGetter<UnityEngine.Vector2> dele = () =>
            {
                // default(Vector2) has every component zero, equal to (0, 0).
                return default(UnityEngine.Vector2);
            };
            return dele;
        }       
        if (!flag)
        {
            DG_Tweening_Core_DOGetter_UnityEngine_Vector2_Event target = new DG_Tweening_Core_DOGetter_UnityEngine_Vector2_Event(func);
            DG.Tweening.Core.DOGetter<UnityEngine.Vector2> dele = new DG.Tweening.Core.DOGetter<UnityEngine.Vector2>(target.Call);
            target.method = dele.Method;
            return dele;
        }
        else
        {
            DG_Tweening_Core_DOGetter_UnityEngine_Vector2_Event target = new DG_Tweening_Core_DOGetter_UnityEngine_Vector2_Event(func,self);
                    DG.Tweening.Core.DOGetter<UnityEngine.Vector2> dele = new DG.Tweening.Core.DOGetter<UnityEngine.Vector2>(target.CallWithSelf);
            target.method = dele.Method;
            return dele;
        }
    }
    /// <summary>
    /// Setter for Vector2; a null func discards the vector it receives.
    /// </summary>
    public static Delegate DG_Tweening_Core_DOSetter_UnityEngine_Vector2(LuaFunction func, LuaTable self, bool flag)
    {
        if (func == null)
        {
            DG.Tweening.Core.DOSetter<UnityEngine.Vector2> dele = (UnityEngine.Vector2 param0) =>
            {
            };
            return dele;
        }       
        if (!flag)
        {
            DG_Tweening_Core_DOSetter_UnityEngine_Vector2_Event target = new DG_Tweening_Core_DOSetter_UnityEngine_Vector2_Event(func);
            DG.Tweening.Core.DOSetter<UnityEngine.Vector2> dele = new DG.Tweening.Core.DOSetter<UnityEngine.Vector2>(target.Call);
            target.method = dele.Method;
            return dele;
        }
        else
        {
            DG_Tweening_Core_DOSetter_UnityEngine_Vector2_Event target = new DG_Tweening_Core_DOSetter_UnityEngine_Vector2_Event(func,self);
                    DG.Tweening.Core.DOSetter<UnityEngine.Vector2> dele = new DG.Tweening.Core.DOSetter<UnityEngine.Vector2>(target.CallWithSelf);
            target.method = dele.Method;
            return dele;
        }
    }
    /// <summary>
    /// Getter for UnityEngine.Vector3.
    /// </summary>
    public static Delegate DG_Tweening_Core_DOGetter_UnityEngine_Vector3(LuaFunction func, LuaTable self, bool flag)
    {
        if (func == null)
        {
            DG.Tweening.Core.DOGetter<UnityEngine.Vector3> dele = () =>
            {
                // default(Vector3) is (0, 0, 0), the same as Vector3.zero.
                return default(UnityEngine.Vector3);
            };
            return dele;
        }       
        if (!flag)
        {
            DG_Tweening_Core_DOGetter_UnityEngine_Vector3_Event target = new DG_Tweening_Core_DOGetter_UnityEngine_Vector3_Event(func);
            DG.Tweening.Core.DOGetter<UnityEngine.Vector3> dele = new DG.Tweening.Core.DOGetter<UnityEngine.Vector3>(target.Call);
            target.method = dele.Method;
            return dele;
        }
        else
        {
            DG_Tweening_Core_DOGetter_UnityEngine_Vector3_Event target = new DG_Tweening_Core_DOGetter_UnityEngine_Vector3_Event(func,self);
                    DG.Tweening.Core.DOGetter<UnityEngine.Vector3> dele = new DG.Tweening.Core.DOGetter<UnityEngine.Vector3>(target.CallWithSelf);
            target.method = dele.Method;
            return dele;
        }
    }
    /// <summary>
    /// Setter for Vector3, following the same null, flag-false and flag-true branches.
    /// </summary>
    public static Delegate DG_Tweening_Core_DOSetter_UnityEngine_Vector3(LuaFunction func, LuaTable self, bool flag)
    {
        if (func == null)
        {
            DG.Tweening.Core.DOSetter<UnityEngine.Vector3> dele = (UnityEngine.Vector3 param0) =>
            {
            };
            return dele;
        }       
        if (!flag)
        {
            DG_Tweening_Core_DOSetter_UnityEngine_Vector3_Event target = new DG_Tweening_Core_DOSetter_UnityEngine_Vector3_Event(func);
            DG.Tweening.Core.DOSetter<UnityEngine.Vector3> dele = new DG.Tweening.Core.DOSetter<UnityEngine.Vector3>(target.Call);
            target.method = dele.Method;
            return dele;
        }
        else
        {
            DG_Tweening_Core_DOSetter_UnityEngine_Vector3_Event target = new DG_Tweening_Core_DOSetter_UnityEngine_Vector3_Event(func,self);
                    DG.Tweening.Core.DOSetter<UnityEngine.Vector3> dele = new DG.Tweening.Core.DOSetter<UnityEngine.Vector3>(target.CallWithSelf);
            target.method = dele.Method;
            return dele;
        }
    }
    /// <summary>
    /// Getter for UnityEngine.Vector4.
    /// </summary>
    public static Delegate DG_Tweening_Core_DOGetter_UnityEngine_Vector4(LuaFunction func, LuaTable self, bool flag)
    {
        if (func == null)
        {
            DG.Tweening.Core.DOGetter<UnityEngine.Vector4> dele = () =>
            {
                // default(Vector4) has x, y, z and w all zero.
                return default(UnityEngine.Vector4);
            };
            return dele;
        }       
        if (!flag)
        {
            DG_Tweening_Core_DOGetter_UnityEngine_Vector4_Event target = new DG_Tweening_Core_DOGetter_UnityEngine_Vector4_Event(func);
            DG.Tweening.Core.DOGetter<UnityEngine.Vector4> dele = new DG.Tweening.Core.DOGetter<UnityEngine.Vector4>(target.Call);
            target.method = dele.Method;
            return dele;
        }
        else
        {
            DG_Tweening_Core_DOGetter_UnityEngine_Vector4_Event target = new DG_Tweening_Core_DOGetter_UnityEngine_Vector4_Event(func,self);
                    DG.Tweening.Core.DOGetter<UnityEngine.Vector4> dele = new DG.Tweening.Core.DOGetter<UnityEngine.Vector4>(target.CallWithSelf);
            target.method = dele.Method;
            return dele;
        }
    }
    /// <summary>
    /// Setter for Vector4; the empty lambda accepts the value and does nothing.
    /// </summary>
    public static Delegate DG_Tweening_Core_DOSetter_UnityEngine_Vector4(LuaFunction func, LuaTable self, bool flag)
    {
        if (func == null)
        {
            DG.Tweening.Core.DOSetter<UnityEngine.Vector4> dele = (UnityEngine.Vector4 param0) =>
            {
            };
            return dele;
        }       
        if (!flag)
        {
            DG_Tweening_Core_DOSetter_UnityEngine_Vector4_Event target = new DG_Tweening_Core_DOSetter_UnityEngine_Vector4_Event(func);
            DG.Tweening.Core.DOSetter<UnityEngine.Vector4> dele = new DG.Tweening.Core.DOSetter<UnityEngine.Vector4>(target.Call);
            target.method = dele.Method;
            return dele;
        }
        else
        {
            DG_Tweening_Core_DOSetter_UnityEngine_Vector4_Event target = new DG_Tweening_Core_DOSetter_UnityEngine_Vector4_Event(func,self);
                    DG.Tweening.Core.DOSetter<UnityEngine.Vector4> dele = new DG.Tweening.Core.DOSetter<UnityEngine.Vector4>(target.CallWithSelf);
            target.method = dele.Method;
            return dele;
        }
    }
    /// <summary>
    /// Getter for UnityEngine.Quaternion.
    /// </summary>
    public static Delegate DG_Tweening_Core_DOGetter_UnityEngine_Quaternion(LuaFunction func, LuaTable self, bool flag)
    {
        if (func == null)
        {
            DG.Tweening.Core.DOGetter<UnityEngine.Quaternion> dele = () =>
            {
                // default(Quaternion) has x, y, z and w all zero, which is not the identity
                // rotation (0, 0, 0, 1). With a null func, a caller therefore gets a zero-length
                // quaternion rather than "no rotation".
                return default(UnityEngine.Quaternion);
            };
            return dele;
        }       
        if (!flag)
        {
            DG_Tweening_Core_DOGetter_UnityEngine_Quaternion_Event target = new DG_Tweening_Core_DOGetter_UnityEngine_Quaternion_Event(func);
            DG.Tweening.Core.DOGetter<UnityEngine.Quaternion> dele = new DG.Tweening.Core.DOGetter<UnityEngine.Quaternion>(target.Call);
            target.method = dele.Method;
            return dele;
        }
        else
        {
            DG_Tweening_Core_DOGetter_UnityEngine_Quaternion_Event target = new DG_Tweening_Core_DOGetter_UnityEngine_Quaternion_Event(func,self);
                    DG.Tweening.Core.DOGetter<UnityEngine.Quaternion> dele = new DG.Tweening.Core.DOGetter<UnityEngine.Quaternion>(target.CallWithSelf);
            target.method = dele.Method;
            return dele;
        }
    }
    /// <summary>
    /// Setter for Quaternion; a null func drops the rotation it receives.
    /// </summary>
    public static Delegate DG_Tweening_Core_DOSetter_UnityEngine_Quaternion(LuaFunction func, LuaTable self, bool flag)
    {
        if (func == null)
        {
            DG.Tweening.Core.DOSetter<UnityEngine.Quaternion> dele = (UnityEngine.Quaternion param0) =>
            {
            };
            return dele;
        }       
        if (!flag)
        {
            DG_Tweening_Core_DOSetter_UnityEngine_Quaternion_Event target = new DG_Tweening_Core_DOSetter_UnityEngine_Quaternion_Event(func);
            DG.Tweening.Core.DOSetter<UnityEngine.Quaternion> dele = new DG.Tweening.Core.DOSetter<UnityEngine.Quaternion>(target.Call);
            target.method = dele.Method;
            return dele;
        }
        else
        {
            // As with the other types, self reaches the target only when flag is true.
            DG_Tweening_Core_DOSetter_UnityEngine_Quaternion_Event target = new DG_Tweening_Core_DOSetter_UnityEngine_Quaternion_Event(func,self);
                    DG.Tweening.Core.DOSetter<UnityEngine.Quaternion> dele = new DG.Tweening.Core.DOSetter<UnityEngine.Quaternion>(target.CallWithSelf);
            target.method = dele.Method;
            return dele;
        }
    }
    /// <summary>
    /// Getter for UnityEngine.Color, the last delegate built in this class.
    /// </summary>
    public static Delegate DG_Tweening_Core_DOGetter_UnityEngine_Color(LuaFunction func, LuaTable self, bool flag)
    {
        if (func == null)
        {
            DG.Tweening.Core.DOGetter<UnityEngine.Color> dele = () =>
            {
                // default(Color) has r, g, b and a all 0, which is fully transparent black. This
                // differs from Color.black, whose alpha is 1.
                return default(UnityEngine.Color);
            };
            return dele;
        }       
        if (!flag)
        {
            DG_Tweening_Core_DOGetter_UnityEngine_Color_Event target = new DG_Tweening_Core_DOGetter_UnityEngine_Color_Event(func);
            DG.Tweening.Core.DOGetter<UnityEngine.Color> dele = new DG.Tweening.Core.DOGetter<UnityEngine.Color>(target.Call);
            target.method = dele.Method;
            return dele;
        }
        else
        {
            // Function and table are both handed to the target, and the delegate is bound to
            // CallWithSelf.
            DG_Tweening_Core_DOGetter_UnityEngine_Color_Event target = new DG_Tweening_Core_DOGetter_UnityEngine_Color_Event(func,self);
                    DG.Tweening.Core.DOGetter<UnityEngine.Color> dele = new DG.Tweening.Core.DOGetter<UnityEngine.Color>(target.CallWithSelf);
            target.method = dele.Method;
            return dele;
        }
    }
}
