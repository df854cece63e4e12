public static partial class DelegateFactory
{
    /// <summary>
    /// Delegate an obj then remove listener
    /// </summary>
    [LuaInterface.NoToLuaAttribute]
    public static System.Delegate RemoveDelegate(System.Delegate obj, LuaInterface.LuaFunction func)
    {
        // Splits obj into its single-target entries and removes the first one whose target is a
        // LuaDelegate holding this func, so a Lua listener can be detached by naming the function
        // it wraps. Both obj and func must be non-null, because their instance methods are called
        // before any check. The state comes from func because that same state later receives the
        // removed function.
        LuaInterface.LuaState l = func.GetLuaState();
        // GetInvocationList returns a snapshot array, so reassigning obj inside the loop does not
        // shift or shorten the entries still being scanned.
        System.Delegate[] ds = obj.GetInvocationList();
        for (int i = 0; i < ds.Length; i++)
        {
            // Entries bound to ordinary C# methods have a target that is not a LuaDelegate (or a
            // null target for static methods), so the as-cast yields null and the test below skips
            // them.
            LuaInterface.LuaDelegate ld = ds[i].Target as LuaInterface.LuaDelegate;
            
            // The match is made on the LuaFunction held by the target, not on delegate equality.
            // Two entries whose targets are separate LuaDelegate objects holding the same func
            // both pass this test, and only the first is taken.
            if (ld != null && ld.func == func)
            {               
                // Delegates are immutable, so Delegate.Remove returns a new combined delegate
                // without the entry and leaves the old obj instance intact. That is why the result
                // must be reassigned to obj; after removing the only entry it is null.
                obj = System.Delegate.Remove(obj, ds[i]);
                // The matched function is handed to the state's DelayDispose only after it is out
                // of obj. This overload passes no self table, unlike the overload that takes a
                // delegate.
                l.DelayDispose(ld.func);
                // Stops after one removal. If the same func was added twice, each call detaches
                // one copy and the caller must repeat to detach the rest. Example: [A(f), B, C(f)]
                // with f becomes [B, C(f)].
                break;
            }
        }
        // With no match, obj comes back as passed and nothing is disposed. When the last entry was
        // removed the value is null, and callers storing it back into an event field get an empty
        // event.
        return obj;
    }
    /// <summary>
    /// Removes dg from obj, choosing the path by dg's target. For a plain C# delegate it is a
    /// standard Delegate.Remove. For a LuaDelegate target it looks for the entry in obj whose
    /// target compares == to dg's, then sends both that entry's func and self to DelayDispose. dg
    /// must be non-null, since its Target is read first.
    /// </summary>
    [LuaInterface.NoToLuaAttribute]
    public static System.Delegate RemoveDelegate(System.Delegate obj, System.Delegate dg)
    {
        LuaInterface.LuaDelegate ld = dg.Target as LuaInterface.LuaDelegate;

        // A dg whose target is not a LuaDelegate needs no Lua cleanup, so the standard removal is
        // enough. obj may be null on this path; Delegate.Remove then returns null, and it returns
        // obj unchanged when dg is not in it.
        if (ld == null)
        {
            obj = System.Delegate.Remove(obj, dg);
            return obj;
        }

        // The state is taken from dg's own target, so that target must hold a non-null func. obj
        // must be non-null from here on, because its invocation list is read next.
        LuaInterface.LuaState l = ld.func.GetLuaState();
        System.Delegate[] ds = obj.GetInvocationList();

        for (int i = 0; i < ds.Length; i++)
        {
            LuaInterface.LuaDelegate dsld = ds[i].Target as LuaInterface.LuaDelegate;

            // The null check keeps entries with non-Lua targets out. The comparison is between
            // target objects via LuaDelegate's ==, not between funcs as in the other overload.
            if (dsld != null && dsld == ld)
            {
                // As in the other overload, the reduced delegate must be reassigned because
                // Delegate.Remove returns a new instance.
                obj = System.Delegate.Remove(obj, ds[i]);
                // The func and self disposed are those of the removed entry in obj (dsld), not
                // those read from dg. Both go to DelayDispose because a LuaDelegate carries a self
                // table next to its function.
                l.DelayDispose(dsld.func);
                l.DelayDispose(dsld.self);
                // Only the first matching entry is removed. A listener added twice needs two
                // calls.
                break;
            }
        }

        // Returns the reduced delegate, null if it was emptied, or obj unchanged when no target
        // matched.
        return obj;
    }
    
    /// <summary>
    /// Every factory in this class has this shape: it wraps a Lua function in one fixed delegate
    /// type and returns it as System.Delegate, which the caller casts to that type. A null func
    /// gives a no-op delegate. With flag false, the target is built from func alone and bound to
    /// Call. With flag true, self is also passed and CallWithSelf is bound.
    /// </summary>
    public static System.Delegate System_Action(LuaInterface.LuaFunction func, LuaInterface.LuaTable self, bool flag)
    {
        // A null func still yields a callable delegate of the correct type, so the caller can
        // invoke or combine the result without its own null check. Each call allocates a new no-op
        // instance.
        if (func == null)
        {
            return new System.Action(
                delegate
                {
                    
                    return;
                    
                }
            );
        }
        
        // flag alone picks the branch. When false, self is ignored even if non-null. When true,
        // self is passed on with no null check here.
        if (flag == false)
        {
        // A fresh target object is created on every call. Two calls with the same func therefore
        // give delegates that are not equal under Delegate equality, which compares the target
        // object as well as the method.
        System_Action_Event target = new System_Action_Event(func);
        System.Action result = new System.Action(target.Call);
        // Records on the target the MethodInfo of the method the delegate was bound to. It can
        // only be read once result exists, so it must follow the delegate's construction.
        target.method = result.Method;
        
        return result;
        }
        else
        {
            System_Action_Event target = new System_Action_Event(func,self);
            // Binding CallWithSelf instead of Call means target.method holds CallWithSelf's
            // MethodInfo in this branch, so the two branches record different methods.
            System.Action result = new System.Action(target.CallWithSelf);
            target.method = result.Method;
            return result;
        }
        
        
        
    }
    
    /// <summary>
    /// Same three-way shape as System_Action, for Unity's parameterless UnityAction, the delegate
    /// type UnityEvent listeners use.
    /// </summary>
    public static System.Delegate UnityEngine_Events_UnityAction(LuaInterface.LuaFunction func, LuaInterface.LuaTable self, bool flag)
    {
        if (func == null)
        {
            // The no-op UnityAction lets a null Lua function be added as a listener without
            // throwing when the event fires.
            return new UnityEngine.Events.UnityAction(
                delegate
                {
                    
                    return;
                    
                }
            );
        }
        
        // Without flag, only func reaches the target constructor, even if self is non-null.
        if (flag == false)
        {
        UnityEngine_Events_UnityAction_Event target = new UnityEngine_Events_UnityAction_Event(func);
        UnityEngine.Events.UnityAction result = new UnityEngine.Events.UnityAction(target.Call);
        // Stores Call's MethodInfo on the target.
        target.method = result.Method;
        
        return result;
        }
        else
        {
            // With flag, self goes to the two-argument constructor and the delegate is bound to
            // CallWithSelf.
            UnityEngine_Events_UnityAction_Event target = new UnityEngine_Events_UnityAction_Event(func,self);
            UnityEngine.Events.UnityAction result = new UnityEngine.Events.UnityAction(target.CallWithSelf);
            target.method = result.Method;
            return result;
        }
        
        
        
    }
    
    public static System.Delegate System_Predicate_int(LuaInterface.LuaFunction func, LuaInterface.LuaTable self, bool flag)
    {
        if (func == null)
        {
            // The no-op answers false for every int. Example: List<int>.Exists with it gives false
            // and FindAll gives an empty list, whatever the list holds.
            return new System.Predicate<int>(
                delegate(int param0)
                {
                    return false;
                    
                }
            );
        }
        
        if (flag == false)
        {
        // Target built from func only; its Call becomes the predicate body.
        System_Predicate_int_Event target = new System_Predicate_int_Event(func);
        System.Predicate<int> result = new System.Predicate<int>(target.Call);
        target.method = result.Method;
        
        return result;
        }
        else
        {
            // The self-bearing path is bound to CallWithSelf.
            System_Predicate_int_Event target = new System_Predicate_int_Event(func,self);
            System.Predicate<int> result = new System.Predicate<int>(target.CallWithSelf);
            target.method = result.Method;
            return result;
        }
        
        
        
    }
    
    /// <summary>
    /// Builds an Action&lt;int&gt;. With a null func, the int argument is ignored.
    /// </summary>
    public static System.Delegate System_Action_int(LuaInterface.LuaFunction func, LuaInterface.LuaTable self, bool flag)
    {
        if (func == null)
        {
            return new System.Action<int>(
                delegate(int param0)
                {
                    
                    return;
                    
                }
            );
        }
        
        // flag false path: self is not used.
        if (flag == false)
        {
        System_Action_int_Event target = new System_Action_int_Event(func);
        System.Action<int> result = new System.Action<int>(target.Call);
        target.method = result.Method;
        
        return result;
        }
        else
        {
            // flag true path passes self along with func.
            System_Action_int_Event target = new System_Action_int_Event(func,self);
            System.Action<int> result = new System.Action<int>(target.CallWithSelf);
            target.method = result.Method;
            return result;
        }
        
        
        
    }
    
    /// <summary>
    /// Builds a Comparison&lt;int&gt;, the type taken by List&lt;int&gt;.Sort and Array.Sort.
    /// </summary>
    public static System.Delegate System_Comparison_int(LuaInterface.LuaFunction func, LuaInterface.LuaTable self, bool flag)
    {
        if (func == null)
        {
            // The no-op returns 0 for every pair, meaning "equal". Example: comparing 3 and 7
            // gives 0. Because those sorts are not stable, sorting with it does not promise to
            // keep the original order.
            return new System.Comparison<int>(
                delegate(int param0, int param1)
                {
                    return 0;
                    
                }
            );
        }
        
        if (flag == false)
        {
        // Target from func only; Call supplies the comparison result.
        System_Comparison_int_Event target = new System_Comparison_int_Event(func);
        System.Comparison<int> result = new System.Comparison<int>(target.Call);
        target.method = result.Method;
        
        return result;
        }
        else
        {
            // CallWithSelf supplies the comparison when a self table is attached.
            System_Comparison_int_Event target = new System_Comparison_int_Event(func,self);
            System.Comparison<int> result = new System.Comparison<int>(target.CallWithSelf);
            target.method = result.Method;
            return result;
        }
        
        
        
    }
    
    /// <summary>
    /// Builds Unity's Application.LogCallback, which receives the message text, the stack trace
    /// text and the LogType.
    /// </summary>
    public static System.Delegate UnityEngine_Application_LogCallback(LuaInterface.LuaFunction func, LuaInterface.LuaTable self, bool flag)
    {
        if (func == null)
        {
            return new UnityEngine.Application.LogCallback(
                delegate(string param0, string param1, UnityEngine.LogType param2)
                {
                    
                    return;
                    
                }
            );
        }
        
        if (flag == false)
        {
        // Target built from func only.
        UnityEngine_Application_LogCallback_Event target = new UnityEngine_Application_LogCallback_Event(func);
        UnityEngine.Application.LogCallback result = new UnityEngine.Application.LogCallback(target.Call);
        target.method = result.Method;
        
        return result;
        }
        else
        {
            // With flag, self is passed and CallWithSelf is bound.
            UnityEngine_Application_LogCallback_Event target = new UnityEngine_Application_LogCallback_Event(func,self);
            UnityEngine.Application.LogCallback result = new UnityEngine.Application.LogCallback(target.CallWithSelf);
            target.method = result.Method;
            return result;
        }
        
        
        
    }
    
    /// <summary>
    /// Builds an AudioClip.PCMReaderCallback, which Unity hands a float array of samples to fill.
    /// </summary>
    public static System.Delegate UnityEngine_AudioClip_PCMReaderCallback(LuaInterface.LuaFunction func, LuaInterface.LuaTable self, bool flag)
    {
        if (func == null)
        {
            return new UnityEngine.AudioClip.PCMReaderCallback(
                delegate(float[] param0)
                {
                    
                    return;
                    
                }
            );
        }
        
        if (flag == false)
        {
        // Target built from func only.
        UnityEngine_AudioClip_PCMReaderCallback_Event target = new UnityEngine_AudioClip_PCMReaderCallback_Event(func);
        UnityEngine.AudioClip.PCMReaderCallback result = new UnityEngine.AudioClip.PCMReaderCallback(target.Call);
        target.method = result.Method;
        
        return result;
        }
        else
        {
            // Self-bearing variant, bound to CallWithSelf.
            UnityEngine_AudioClip_PCMReaderCallback_Event target = new UnityEngine_AudioClip_PCMReaderCallback_Event(func,self);
            UnityEngine.AudioClip.PCMReaderCallback result = new UnityEngine.AudioClip.PCMReaderCallback(target.CallWithSelf);
            target.method = result.Method;
            return result;
        }
        
        
        
    }
    
    public static System.Delegate UnityEngine_AudioClip_PCMSetPositionCallback(LuaInterface.LuaFunction func, LuaInterface.LuaTable self, bool flag)
    {
        if (func == null)
        {
            return new UnityEngine.AudioClip.PCMSetPositionCallback(
                delegate(int param0)
                {
                    
                    return;
                    
                }
            );
        }
        
        if (flag == false)
        {
        // Target built from func only.
        UnityEngine_AudioClip_PCMSetPositionCallback_Event target = new UnityEngine_AudioClip_PCMSetPositionCallback_Event(func);
        UnityEngine.AudioClip.PCMSetPositionCallback result = new UnityEngine.AudioClip.PCMSetPositionCallback(target.Call);
        target.method = result.Method;
        
        return result;
        }
        else
        {
            // With flag, self is passed on.
            UnityEngine_AudioClip_PCMSetPositionCallback_Event target = new UnityEngine_AudioClip_PCMSetPositionCallback_Event(func,self);
            UnityEngine.AudioClip.PCMSetPositionCallback result = new UnityEngine.AudioClip.PCMSetPositionCallback(target.CallWithSelf);
            target.method = result.Method;
            return result;
        }
        
        
        
    }
    
    public static System.Delegate System_Action_Core_VersionMgr_UpdateState(LuaInterface.LuaFunction func, LuaInterface.LuaTable self, bool flag)
    {
        if (func == null)
        {
            return new System.Action<Core.VersionMgr.UpdateState>(
                delegate(Core.VersionMgr.UpdateState param0)
                {
                    
                    return;
                    
                }
            );
        }
        
        if (flag == false)
        {
        // Target built from func only.
        System_Action_Core_VersionMgr_UpdateState_Event target = new System_Action_Core_VersionMgr_UpdateState_Event(func);
        System.Action<Core.VersionMgr.UpdateState> result = new System.Action<Core.VersionMgr.UpdateState>(target.Call);
        target.method = result.Method;
        
        return result;
        }
        else
        {
            // Self-bearing variant.
            System_Action_Core_VersionMgr_UpdateState_Event target = new System_Action_Core_VersionMgr_UpdateState_Event(func,self);
            System.Action<Core.VersionMgr.UpdateState> result = new System.Action<Core.VersionMgr.UpdateState>(target.CallWithSelf);
            target.method = result.Method;
            return result;
        }
        
        
        
    }
    
    public static System.Delegate System_Action_int_int(LuaInterface.LuaFunction func, LuaInterface.LuaTable self, bool flag)
    {
        if (func == null)
        {
            return new System.Action<int, int>(
                delegate(int param0, int param1)
                {
                    
                    return;
                    
                }
            );
        }
        
        if (flag == false)
        {
        // Target built from func only.
        System_Action_int_int_Event target = new System_Action_int_int_Event(func);
        System.Action<int, int> result = new System.Action<int, int>(target.Call);
        target.method = result.Method;
        
        return result;
        }
        else
        {
            // With flag, CallWithSelf is bound.
            System_Action_int_int_Event target = new System_Action_int_int_Event(func,self);
            System.Action<int, int> result = new System.Action<int, int>(target.CallWithSelf);
            target.method = result.Method;
            return result;
        }
        
        
        
    }
    
    public static System.Delegate System_Action_Core_VersionMgr_ErrorType_string(LuaInterface.LuaFunction func, LuaInterface.LuaTable self, bool flag)
    {
        if (func == null)
        {
            return new System.Action<Core.VersionMgr.ErrorType, string>(
                delegate(Core.VersionMgr.ErrorType param0, string param1)
                {
                    
                    return;
                    
                }
            );
        }
        
        if (flag == false)
        {
        // Target built from func only.
        System_Action_Core_VersionMgr_ErrorType_string_Event target = new System_Action_Core_VersionMgr_ErrorType_string_Event(func);
        System.Action<Core.VersionMgr.ErrorType, string> result = new System.Action<Core.VersionMgr.ErrorType, string>(target.Call);
        target.method = result.Method;
        
        return result;
        }
        else
        {
            // Self-bearing variant.
            System_Action_Core_VersionMgr_ErrorType_string_Event target = new System_Action_Core_VersionMgr_ErrorType_string_Event(func,self);
            System.Action<Core.VersionMgr.ErrorType, string> result = new System.Action<Core.VersionMgr.ErrorType, string>(target.CallWithSelf);
            target.method = result.Method;
            return result;
        }
        
        
        
    }
    
    public static System.Delegate System_Action_bool(LuaInterface.LuaFunction func, LuaInterface.LuaTable self, bool flag)
    {
        if (func == null)
        {
            return new System.Action<bool>(
                delegate(bool param0)
                {
                    
                    return;
                    
                }
            );
        }
        
        if (flag == false)
        {
        // Target built from func only.
        System_Action_bool_Event target = new System_Action_bool_Event(func);
        System.Action<bool> result = new System.Action<bool>(target.Call);
        target.method = result.Method;
        
        return result;
        }
        else
        {
            // With flag, self reaches the target.
            System_Action_bool_Event target = new System_Action_bool_Event(func,self);
            System.Action<bool> result = new System.Action<bool>(target.CallWithSelf);
            target.method = result.Method;
            return result;
        }
        
        
        
    }
    
    /// <summary>
    /// Builds the parameterless Engine.OnActionDelegate.
    /// </summary>
    public static System.Delegate Engine_OnActionDelegate(LuaInterface.LuaFunction func, LuaInterface.LuaTable self, bool flag)
    {
        if (func == null)
        {
            return new Engine.OnActionDelegate(
                delegate
                {
                    
                    return;
                    
                }
            );
        }
        
        if (flag == false)
        {
        // Target built from func only.
        Engine_OnActionDelegate_Event target = new Engine_OnActionDelegate_Event(func);
        Engine.OnActionDelegate result = new Engine.OnActionDelegate(target.Call);
        target.method = result.Method;
        
        return result;
        }
        else
        {
            // Self-bearing variant.
            Engine_OnActionDelegate_Event target = new Engine_OnActionDelegate_Event(func,self);
            Engine.OnActionDelegate result = new Engine.OnActionDelegate(target.CallWithSelf);
            target.method = result.Method;
            return result;
        }
        
        
        
    }
    
    public static System.Delegate Engine_LogCallBack(LuaInterface.LuaFunction func, LuaInterface.LuaTable self, bool flag)
    {
        if (func == null)
        {
            return new Engine.LogCallBack(
                delegate(string param0)
                {
                    
                    return;
                    
                }
            );
        }
        
        if (flag == false)
        {
        // Target built from func only.
        Engine_LogCallBack_Event target = new Engine_LogCallBack_Event(func);
        Engine.LogCallBack result = new Engine.LogCallBack(target.Call);
        target.method = result.Method;
        
        return result;
        }
        else
        {
            // With flag, CallWithSelf is bound.
            Engine_LogCallBack_Event target = new Engine_LogCallBack_Event(func,self);
            Engine.LogCallBack result = new Engine.LogCallBack(target.CallWithSelf);
            target.method = result.Method;
            return result;
        }
        
        
        
    }
    
    public static System.Delegate System_Action_float(LuaInterface.LuaFunction func, LuaInterface.LuaTable self, bool flag)
    {
        if (func == null)
        {
            return new System.Action<float>(
                delegate(float param0)
                {
                    
                    return;
                    
                }
            );
        }
        
        if (flag == false)
        {
        // Target built from func only.
        System_Action_float_Event target = new System_Action_float_Event(func);
        System.Action<float> result = new System.Action<float>(target.Call);
        target.method = result.Method;
        
        return result;
        }
        else
        {
            // Self-bearing variant.
            System_Action_float_Event target = new System_Action_float_Event(func,self);
            System.Action<float> result = new System.Action<float>(target.CallWithSelf);
            target.method = result.Method;
            return result;
        }
        
        
        
    }
    
    public static System.Delegate System_Action_UnityEngine_Object(LuaInterface.LuaFunction func, LuaInterface.LuaTable self, bool flag)
    {
        if (func == null)
        {
            return new System.Action<UnityEngine.Object>(
                delegate(UnityEngine.Object param0)
                {
                    
                    return;
                    
                }
            );
        }
        
        if (flag == false)
        {
        // Target built from func only.
        System_Action_UnityEngine_Object_Event target = new System_Action_UnityEngine_Object_Event(func);
        System.Action<UnityEngine.Object> result = new System.Action<UnityEngine.Object>(target.Call);
        target.method = result.Method;
        
        return result;
        }
        else
        {
            // With flag, self is passed on.
            System_Action_UnityEngine_Object_Event target = new System_Action_UnityEngine_Object_Event(func,self);
            System.Action<UnityEngine.Object> result = new System.Action<UnityEngine.Object>(target.CallWithSelf);
            target.method = result.Method;
            return result;
        }
        
        
        
    }
    
    /// <summary>
    /// Builds an Action&lt;UnityEngine.GameObject&gt;, a separate factory from the
    /// UnityEngine.Object one, with its own target type.
    /// </summary>
    public static System.Delegate System_Action_UnityEngine_GameObject(LuaInterface.LuaFunction func, LuaInterface.LuaTable self, bool flag)
    {
        if (func == null)
        {
            return new System.Action<UnityEngine.GameObject>(
                delegate(UnityEngine.GameObject param0)
                {
                    
                    return;
                    
                }
            );
        }
        
        if (flag == false)
        {
        // Target built from func only.
        System_Action_UnityEngine_GameObject_Event target = new System_Action_UnityEngine_GameObject_Event(func);
        System.Action<UnityEngine.GameObject> result = new System.Action<UnityEngine.GameObject>(target.Call);
        target.method = result.Method;
        
        return result;
        }
        else
        {
            // Self-bearing variant.
            System_Action_UnityEngine_GameObject_Event target = new System_Action_UnityEngine_GameObject_Event(func,self);
            System.Action<UnityEngine.GameObject> result = new System.Action<UnityEngine.GameObject>(target.CallWithSelf);
            target.method = result.Method;
            return result;
        }
        
        
        
    }
    
    /// <summary>
    /// Builds UICamera.GetKeyStateFunc, which maps a KeyCode to a bool.
    /// </summary>
    public static System.Delegate UICamera_GetKeyStateFunc(LuaInterface.LuaFunction func, LuaInterface.LuaTable self, bool flag)
    {
        if (func == null)
        {
            return new UICamera.GetKeyStateFunc(
                delegate(UnityEngine.KeyCode param0)
                {
                    return false;
                    
                }
            );
        }
        
        if (flag == false)
        {
        // Target built from func only; Call must produce the bool.
        UICamera_GetKeyStateFunc_Event target = new UICamera_GetKeyStateFunc_Event(func);
        UICamera.GetKeyStateFunc result = new UICamera.GetKeyStateFunc(target.Call);
        target.method = result.Method;
        
        return result;
        }
        else
        {
            // With flag, CallWithSelf produces the bool.
            UICamera_GetKeyStateFunc_Event target = new UICamera_GetKeyStateFunc_Event(func,self);
            UICamera.GetKeyStateFunc result = new UICamera.GetKeyStateFunc(target.CallWithSelf);
            target.method = result.Method;
            return result;
        }
        
        
        
    }
    
    /// <summary>
    /// Builds UICamera.GetAxisFunc, which maps a string name to a float.
    /// </summary>
    public static System.Delegate UICamera_GetAxisFunc(LuaInterface.LuaFunction func, LuaInterface.LuaTable self, bool flag)
    {
        if (func == null)
        {
            return new UICamera.GetAxisFunc(
                delegate(string param0)
                {
                    return 0f;
                    
                }
            );
        }
        
        if (flag == false)
        {
        // Target built from func only.
        UICamera_GetAxisFunc_Event target = new UICamera_GetAxisFunc_Event(func);
        UICamera.GetAxisFunc result = new UICamera.GetAxisFunc(target.Call);
        target.method = result.Method;
        
        return result;
        }
        else
        {
            // Self-bearing variant.
            UICamera_GetAxisFunc_Event target = new UICamera_GetAxisFunc_Event(func,self);
            UICamera.GetAxisFunc result = new UICamera.GetAxisFunc(target.CallWithSelf);
            target.method = result.Method;
            return result;
        }
        
        
        
    }
    
    /// <summary>
    /// Builds UICamera.GetAnyKeyFunc, which takes no arguments and returns a bool.
    /// </summary>
    public static System.Delegate UICamera_GetAnyKeyFunc(LuaInterface.LuaFunction func, LuaInterface.LuaTable self, bool flag)
    {
        if (func == null)
        {
            return new UICamera.GetAnyKeyFunc(
                delegate
                {
                    return false;
                    
                }
            );
        }
        
        if (flag == false)
        {
        // Target built from func only.
        UICamera_GetAnyKeyFunc_Event target = new UICamera_GetAnyKeyFunc_Event(func);
        UICamera.GetAnyKeyFunc result = new UICamera.GetAnyKeyFunc(target.Call);
        target.method = result.Method;
        
        return result;
        }
        else
        {
            // With flag, self is passed on.
            UICamera_GetAnyKeyFunc_Event target = new UICamera_GetAnyKeyFunc_Event(func,self);
            UICamera.GetAnyKeyFunc result = new UICamera.GetAnyKeyFunc(target.CallWithSelf);
            target.method = result.Method;
            return result;
        }
        
        
        
    }
    
    public static System.Delegate UICamera_OnScreenResize(LuaInterface.LuaFunction func, LuaInterface.LuaTable self, bool flag)
    {
        if (func == null)
        {
            return new UICamera.OnScreenResize(
                delegate
                {
                    
                    return;
                    
                }
            );
        }
        
        if (flag == false)
        {
        // Target built from func only.
        UICamera_OnScreenResize_Event target = new UICamera_OnScreenResize_Event(func);
        UICamera.OnScreenResize result = new UICamera.OnScreenResize(target.Call);
        target.method = result.Method;
        
        return result;
        }
        else
        {
            // Self-bearing variant.
            UICamera_OnScreenResize_Event target = new UICamera_OnScreenResize_Event(func,self);
            UICamera.OnScreenResize result = new UICamera.OnScreenResize(target.CallWithSelf);
            target.method = result.Method;
            return result;
        }
        
        
        
    }
    
    public static System.Delegate UICamera_OnCustomInput(LuaInterface.LuaFunction func, LuaInterface.LuaTable self, bool flag)
    {
        if (func == null)
        {
            return new UICamera.OnCustomInput(
                delegate
                {
                    
                    return;
                    
                }
            );
        }
        
        if (flag == false)
        {
        // Target built from func only.
        UICamera_OnCustomInput_Event target = new UICamera_OnCustomInput_Event(func);
        UICamera.OnCustomInput result = new UICamera.OnCustomInput(target.Call);
        target.method = result.Method;
        
        return result;
        }
        else
        {
            // With flag, CallWithSelf is bound.
            UICamera_OnCustomInput_Event target = new UICamera_OnCustomInput_Event(func,self);
            UICamera.OnCustomInput result = new UICamera.OnCustomInput(target.CallWithSelf);
            target.method = result.Method;
            return result;
        }
        
        
        
    }
    
    public static System.Delegate UICamera_OnSchemeChange(LuaInterface.LuaFunction func, LuaInterface.LuaTable self, bool flag)
    {
        if (func == null)
        {
            return new UICamera.OnSchemeChange(
                delegate
                {
                    
                    return;
                    
                }
            );
        }
        
        if (flag == false)
        {
        // Target built from func only.
        UICamera_OnSchemeChange_Event target = new UICamera_OnSchemeChange_Event(func);
        UICamera.OnSchemeChange result = new UICamera.OnSchemeChange(target.Call);
        target.method = result.Method;
        
        return result;
        }
        else
        {
            // Self-bearing variant.
            UICamera_OnSchemeChange_Event target = new UICamera_OnSchemeChange_Event(func,self);
            UICamera.OnSchemeChange result = new UICamera.OnSchemeChange(target.CallWithSelf);
            target.method = result.Method;
            return result;
        }
        
        
        
    }
    
    public static System.Delegate UICamera_VoidDelegate(LuaInterface.LuaFunction func, LuaInterface.LuaTable self, bool flag)
    {
        if (func == null)
        {
            return new UICamera.VoidDelegate(
                delegate(UnityEngine.GameObject param0)
                {
                    
                    return;
                    
                }
            );
        }
        
        if (flag == false)
        {
        // Target built from func only.
        UICamera_VoidDelegate_Event target = new UICamera_VoidDelegate_Event(func);
        UICamera.VoidDelegate result = new UICamera.VoidDelegate(target.Call);
        target.method = result.Method;
        
        return result;
        }
        else
        {
            // With flag, self is passed on.
            UICamera_VoidDelegate_Event target = new UICamera_VoidDelegate_Event(func,self);
            UICamera.VoidDelegate result = new UICamera.VoidDelegate(target.CallWithSelf);
            target.method = result.Method;
            return result;
        }
        
        
        
    }
    
    public static System.Delegate UICamera_BoolDelegate(LuaInterface.LuaFunction func, LuaInterface.LuaTable self, bool flag)
    {
        if (func == null)
        {
            return new UICamera.BoolDelegate(
                delegate(UnityEngine.GameObject param0, bool param1)
                {
                    
                    return;
                    
                }
            );
        }
        
        if (flag == false)
        {
        // Target built from func only.
        UICamera_BoolDelegate_Event target = new UICamera_BoolDelegate_Event(func);
        UICamera.BoolDelegate result = new UICamera.BoolDelegate(target.Call);
        target.method = result.Method;
        
        return result;
        }
        else
        {
            // Self-bearing variant.
            UICamera_BoolDelegate_Event target = new UICamera_BoolDelegate_Event(func,self);
            UICamera.BoolDelegate result = new UICamera.BoolDelegate(target.CallWithSelf);
            target.method = result.Method;
            return result;
        }
        
        
        
    }
    
    public static System.Delegate UICamera_FloatDelegate(LuaInterface.LuaFunction func, LuaInterface.LuaTable self, bool flag)
    {
        if (func == null)
        {
            return new UICamera.FloatDelegate(
                delegate(UnityEngine.GameObject param0, float param1)
                {
                    
                    return;
                    
                }
            );
        }
        
        if (flag == false)
        {
        // Target built from func only.
        UICamera_FloatDelegate_Event target = new UICamera_FloatDelegate_Event(func);
        UICamera.FloatDelegate result = new UICamera.FloatDelegate(target.Call);
        target.method = result.Method;
        
        return result;
        }
        else
        {
            // With flag, CallWithSelf is bound.
            UICamera_FloatDelegate_Event target = new UICamera_FloatDelegate_Event(func,self);
            UICamera.FloatDelegate result = new UICamera.FloatDelegate(target.CallWithSelf);
            target.method = result.Method;
            return result;
        }
        
        
        
    }
    
    public static System.Delegate UICamera_VectorDelegate(LuaInterface.LuaFunction func, LuaInterface.LuaTable self, bool flag)
    {
        if (func == null)
        {
            return new UICamera.VectorDelegate(
                delegate(UnityEngine.GameObject param0, UnityEngine.Vector2 param1)
                {
                    
                    return;
                    
                }
            );
        }
        
        if (flag == false)
        {
        // Target built from func only.
        UICamera_VectorDelegate_Event target = new UICamera_VectorDelegate_Event(func);
        UICamera.VectorDelegate result = new UICamera.VectorDelegate(target.Call);
        target.method = result.Method;
        
        return result;
        }
        else
        {
            // Self-bearing variant.
            UICamera_VectorDelegate_Event target = new UICamera_VectorDelegate_Event(func,self);
            UICamera.VectorDelegate result = new UICamera.VectorDelegate(target.CallWithSelf);
            target.method = result.Method;
            return result;
        }
        
        
        
    }
    
    public static System.Delegate UICamera_ObjectDelegate(LuaInterface.LuaFunction func, LuaInterface.LuaTable self, bool flag)
    {
        if (func == null)
        {
            return new UICamera.ObjectDelegate(
                delegate(UnityEngine.GameObject param0, UnityEngine.GameObject param1)
                {
                    
                    return;
                    
                }
            );
        }
        
        if (flag == false)
        {
        // Target built from func only.
        UICamera_ObjectDelegate_Event target = new UICamera_ObjectDelegate_Event(func);
        UICamera.ObjectDelegate result = new UICamera.ObjectDelegate(target.Call);
        target.method = result.Method;
        
        return result;
        }
        else
        {
            // With flag, self is passed on.
            UICamera_ObjectDelegate_Event target = new UICamera_ObjectDelegate_Event(func,self);
            UICamera.ObjectDelegate result = new UICamera.ObjectDelegate(target.CallWithSelf);
            target.method = result.Method;
            return result;
        }
        
        
        
    }
    
    public static System.Delegate UICamera_KeyCodeDelegate(LuaInterface.LuaFunction func, LuaInterface.LuaTable self, bool flag)
    {
        if (func == null)
        {
            return new UICamera.KeyCodeDelegate(
                delegate(UnityEngine.GameObject param0, UnityEngine.KeyCode param1)
                {
                    
                    return;
                    
                }
            );
        }
        
        if (flag == false)
        {
        // Target built from func only.
        UICamera_KeyCodeDelegate_Event target = new UICamera_KeyCodeDelegate_Event(func);
        UICamera.KeyCodeDelegate result = new UICamera.KeyCodeDelegate(target.Call);
        // As in every factory here, the bound method's MethodInfo is stored only after the
        // delegate exists.
        target.method = result.Method;
        
        return result;
        }
        else
        {
            // Self-bearing variant, bound to CallWithSelf.
            UICamera_KeyCodeDelegate_Event target = new UICamera_KeyCodeDelegate_Event(func,self);
            UICamera.KeyCodeDelegate result = new UICamera.KeyCodeDelegate(target.CallWithSelf);
            target.method = result.Method;
            // Returned as System.Delegate; the caller casts it to UICamera.KeyCodeDelegate.
            return result;
        }
        
        
        
    }
    
}
