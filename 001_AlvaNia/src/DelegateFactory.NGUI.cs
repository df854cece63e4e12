/*
 * Turns a Lua function into a typed C# delegate for callback types declared by NGUI classes and by
 * the project's own scroll-view and centering components, so Lua code can be handed to those
 * components as ordinary .NET delegates. Every factory method follows the same three-way choice. A
 * null function yields an inert delegate that does nothing or returns its type's default. A false
 * flag binds the wrapper's Call method, while a true flag gives the wrapper the self table and
 * binds CallWithSelf. After binding, the wrapper's method field receives the MethodInfo of the
 * bound method, and the result is typed only as Delegate, so callers cast it to the expected
 * delegate type.
 */
using System;
using UnityEngine;

public static partial class DelegateFactory
{
    /// <summary>
    /// Wraps a Lua function as a UICamera.MoveDelegate, which takes one Vector2. The flag alone,
    /// not whether self is null, picks Call or CallWithSelf; for example, flag true with self null
    /// still binds CallWithSelf and hands the wrapper a null table.
    /// </summary>
    public static Delegate UICamera_MoveDelegate ( LuaInterface.LuaFunction func, LuaInterface.LuaTable self, bool flag )
    {
        // A null func is not an error: the caller still receives a callable delegate, so invoking
        // the result never throws for a missing function, and self and flag go unused on this
        // path.
        if ( func == null )
        {
            // The anonymous method ignores its Vector2, so any movement reported to it is
            // discarded.
            UICamera.MoveDelegate dg = delegate ( Vector2 param0 ) {};
            return dg;
        }

        if ( !flag )
        {
            // Every call builds a fresh wrapper, so two factory calls with the same func return
            // delegates that are not equal; removing a handler with -= needs the exact instance
            // that was added.
            UICamera_MoveDelegate_Event target = new UICamera_MoveDelegate_Event ( func );
            UICamera.MoveDelegate d = new UICamera.MoveDelegate ( target.Call );
            // d.Method is the MethodInfo of the wrapper's Call, not anything about the Lua
            // function, and it can only be read once d exists, which fixes the order of these
            // three lines.
            target.method = d.Method;
            return d;
        }
        else
        {
            // Only this constructor receives self, and only here is CallWithSelf bound, so a
            // wrapper built here and one built in the branch above differ in both their inputs and
            // their target method.
            UICamera_MoveDelegate_Event target = new UICamera_MoveDelegate_Event ( func, self );
            UICamera.MoveDelegate d = new UICamera.MoveDelegate ( target.CallWithSelf );
            target.method = d.Method;
            return d;
        }
    }
    /// <summary>
    /// Produces a UICamera.GetTouchCountCallback, a parameterless delegate that returns an int.
    /// </summary>
    public static Delegate UICamera_GetTouchCountCallback ( LuaInterface.LuaFunction func, LuaInterface.LuaTable self, bool flag )
    {
        if ( func == null )
        {
            // With no function, the fallback returns default(Int32), which is 0, on every call.
            UICamera.GetTouchCountCallback dg = delegate ()
            {
                return default(System.Int32);
            };
            return dg;
        }

        if ( !flag )
        {
            // Only func reaches this wrapper; any self table passed in is not handed to it on this
            // path.
            UICamera_GetTouchCountCallback_Event target = new UICamera_GetTouchCountCallback_Event ( func );
            UICamera.GetTouchCountCallback d = new UICamera.GetTouchCountCallback ( target.Call );
            target.method = d.Method;
            return d;
        }
        else
        {
            // In the self branch the recorded MethodInfo is that of CallWithSelf, so code reading
            // target.method can tell which of the two paths was chosen.
            UICamera_GetTouchCountCallback_Event target = new UICamera_GetTouchCountCallback_Event ( func, self );
            UICamera.GetTouchCountCallback d = new UICamera.GetTouchCountCallback ( target.CallWithSelf );
            target.method = d.Method;
            return d;
        }
    }
    /// <summary>
    /// Produces a UICamera.GetTouchCallback, which maps an int argument to a UICamera.MouseOrTouch.
    /// </summary>
    public static Delegate UICamera_GetTouchCallback ( LuaInterface.LuaFunction func, LuaInterface.LuaTable self, bool flag )
    {
        if ( func == null )
        {
            UICamera.GetTouchCallback dg = delegate ( System.Int32 param0 )
            {
                // Any index, including negative or out-of-range values, gets
                // default(UICamera.MouseOrTouch) back; the fallback never inspects its argument.
                return default(UICamera.MouseOrTouch);
            };
            return dg;
        }

        if ( !flag )
        {
            UICamera_GetTouchCallback_Event target = new UICamera_GetTouchCallback_Event ( func );
            UICamera.GetTouchCallback d = new UICamera.GetTouchCallback ( target.Call );
            target.method = d.Method;
            return d;
        }
        else
        {
            UICamera_GetTouchCallback_Event target = new UICamera_GetTouchCallback_Event ( func, self );
            UICamera.GetTouchCallback d = new UICamera.GetTouchCallback ( target.CallWithSelf );
            target.method = d.Method;
            return d;
        }
    }
    /// <summary>
    /// Produces a Localization.LoadFunction that takes one string; its return type is a reference
    /// type, as the fallback's null return shows.
    /// </summary>
    public static Delegate Localization_LoadFunction ( LuaInterface.LuaFunction func, LuaInterface.LuaTable self, bool flag )
    {
        if ( func == null )
        {
            Localization.LoadFunction dg = delegate ( System.String param0 )
            {
                // The fallback returns null for every string, including null or empty ones, so
                // callers must handle a null result.
                return null;
            };
            return dg;
        }

        if ( !flag )
        {
            Localization_LoadFunction_Event target = new Localization_LoadFunction_Event ( func );
            Localization.LoadFunction d = new Localization.LoadFunction ( target.Call );
            // The same object is both the delegate's target and the holder of its MethodInfo, so
            // after this line target.method and d.Method refer to one method.
            target.method = d.Method;
            return d;
        }
        else
        {
            Localization_LoadFunction_Event target = new Localization_LoadFunction_Event ( func, self );
            Localization.LoadFunction d = new Localization.LoadFunction ( target.CallWithSelf );
            target.method = d.Method;
            return d;
        }
    }
    /// <summary>
    /// Produces a Localization.OnLocalizeNotification, a parameterless void delegate; with a null
    /// func the result has an empty body, so subscribing it changes nothing observable.
    /// </summary>
    public static Delegate Localization_OnLocalizeNotification ( LuaInterface.LuaFunction func, LuaInterface.LuaTable self, bool flag )
    {
        if ( func == null )
        {
            Localization.OnLocalizeNotification dg = delegate ()
            {
            };
            return dg;
        }

        if ( !flag )
        {
            Localization_OnLocalizeNotification_Event target = new Localization_OnLocalizeNotification_Event ( func );
            Localization.OnLocalizeNotification d = new Localization.OnLocalizeNotification ( target.Call );
            target.method = d.Method;
            return d;
        }
        else
        {
            Localization_OnLocalizeNotification_Event target = new Localization_OnLocalizeNotification_Event ( func, self );
            Localization.OnLocalizeNotification d = new Localization.OnLocalizeNotification ( target.CallWithSelf );
            target.method = d.Method;
            return d;
        }
    }
    /// <summary>
    /// Produces a UIWidget.OnDimensionsChanged, which takes no arguments and returns nothing.
    /// </summary>
    public static Delegate UIWidget_OnDimensionsChanged ( LuaInterface.LuaFunction func, LuaInterface.LuaTable self, bool flag )
    {
        if ( func == null )
        {
            UIWidget.OnDimensionsChanged dg = delegate ()
            {
            };
            return dg;
        }

        if ( !flag )
        {
            UIWidget_OnDimensionsChanged_Event target = new UIWidget_OnDimensionsChanged_Event ( func );
            UIWidget.OnDimensionsChanged d = new UIWidget.OnDimensionsChanged ( target.Call );
            target.method = d.Method;
            return d;
        }
        else
        {
            UIWidget_OnDimensionsChanged_Event target = new UIWidget_OnDimensionsChanged_Event ( func, self );
            UIWidget.OnDimensionsChanged d = new UIWidget.OnDimensionsChanged ( target.CallWithSelf );
            target.method = d.Method;
            return d;
        }
    }
    /// <summary>
    /// Produces a UIWidget.OnPostFillCallback, the widest signature here: a widget, an int, and
    /// three BetterList buffers of Vector3, Vector2 and Color32.
    /// </summary>
    public static Delegate UIWidget_OnPostFillCallback ( LuaInterface.LuaFunction func, LuaInterface.LuaTable self, bool flag )
    {
        if ( func == null )
        {
            // The empty fallback leaves all three BetterList buffers exactly as it received them,
            // adding, removing or changing no element.
            UIWidget.OnPostFillCallback dg = delegate ( UIWidget param0, System.Int32 param1, BetterList<UnityEngine.Vector3> param2, BetterList<UnityEngine.Vector2> param3, BetterList<UnityEngine.Color32> param4 )
            {
            };
            return dg;
        }

        if ( !flag )
        {
            // The wrapper's Call must accept the five OnPostFillCallback parameters in the same
            // order, or this delegate construction does not compile.
            UIWidget_OnPostFillCallback_Event target = new UIWidget_OnPostFillCallback_Event ( func );
            UIWidget.OnPostFillCallback d = new UIWidget.OnPostFillCallback ( target.Call );
            target.method = d.Method;
            return d;
        }
        else
        {
            UIWidget_OnPostFillCallback_Event target = new UIWidget_OnPostFillCallback_Event ( func, self );
            UIWidget.OnPostFillCallback d = new UIWidget.OnPostFillCallback ( target.CallWithSelf );
            target.method = d.Method;
            return d;
        }
    }
    /// <summary>
    /// Produces a UIDrawCall.OnRenderCallback whose only argument is a Material; the null fallback
    /// ignores it, so the material is left unchanged.
    /// </summary>
    public static Delegate UIDrawCall_OnRenderCallback ( LuaInterface.LuaFunction func, LuaInterface.LuaTable self, bool flag )
    {
        if ( func == null )
        {
            UIDrawCall.OnRenderCallback dg = delegate ( Material param0 )
            {
            };
            return dg;
        }

        if ( !flag )
        {
            UIDrawCall_OnRenderCallback_Event target = new UIDrawCall_OnRenderCallback_Event ( func );
            UIDrawCall.OnRenderCallback d = new UIDrawCall.OnRenderCallback ( target.Call );
            target.method = d.Method;
            return d;
        }
        else
        {
            UIDrawCall_OnRenderCallback_Event target = new UIDrawCall_OnRenderCallback_Event ( func, self );
            UIDrawCall.OnRenderCallback d = new UIDrawCall.OnRenderCallback ( target.CallWithSelf );
            target.method = d.Method;
            return d;
        }
    }
    /// <summary>
    /// Produces a UIWidget.HitCheck, which maps a Vector3 to a bool.
    /// </summary>
    public static Delegate UIWidget_HitCheck ( LuaInterface.LuaFunction func, LuaInterface.LuaTable self, bool flag )
    {
        if ( func == null )
        {
            UIWidget.HitCheck dg = delegate ( Vector3 param0 )
            {
                // default(Boolean) is false, so with no Lua function every position, whatever its
                // coordinates, gets a false result.
                return default(System.Boolean);
            };
            return dg;
        }

        if ( !flag )
        {
            UIWidget_HitCheck_Event target = new UIWidget_HitCheck_Event ( func );
            UIWidget.HitCheck d = new UIWidget.HitCheck ( target.Call );
            target.method = d.Method;
            return d;
        }
        else
        {
            UIWidget_HitCheck_Event target = new UIWidget_HitCheck_Event ( func, self );
            // CallWithSelf must likewise return bool to fit HitCheck; the value it returns is what
            // the invoking component receives.
            UIWidget.HitCheck d = new UIWidget.HitCheck ( target.CallWithSelf );
            target.method = d.Method;
            return d;
        }
    }
    /// <summary>
    /// Produces a UIToggle.Validate, a delegate from bool to bool.
    /// </summary>
    public static Delegate UIToggle_Validate ( LuaInterface.LuaFunction func, LuaInterface.LuaTable self, bool flag )
    {
        if ( func == null )
        {
            UIToggle.Validate dg = delegate ( System.Boolean param0 )
            {
                // The fallback returns false whether it receives true or false, so its answer
                // never depends on its input.
                return default(System.Boolean);
            };
            return dg;
        }

        if ( !flag )
        {
            UIToggle_Validate_Event target = new UIToggle_Validate_Event ( func );
            UIToggle.Validate d = new UIToggle.Validate ( target.Call );
            target.method = d.Method;
            return d;
        }
        else
        {
            UIToggle_Validate_Event target = new UIToggle_Validate_Event ( func, self );
            UIToggle.Validate d = new UIToggle.Validate ( target.CallWithSelf );
            target.method = d.Method;
            return d;
        }
    }
    /// <summary>
    /// Produces a UIProgressBar.OnDragFinished; it is parameterless and void, so the null fallback
    /// is an empty body.
    /// </summary>
    public static Delegate UIProgressBar_OnDragFinished ( LuaInterface.LuaFunction func, LuaInterface.LuaTable self, bool flag )
    {
        if ( func == null )
        {
            UIProgressBar.OnDragFinished dg = delegate ()
            {
            };
            return dg;
        }

        if ( !flag )
        {
            UIProgressBar_OnDragFinished_Event target = new UIProgressBar_OnDragFinished_Event ( func );
            UIProgressBar.OnDragFinished d = new UIProgressBar.OnDragFinished ( target.Call );
            target.method = d.Method;
            return d;
        }
        else
        {
            UIProgressBar_OnDragFinished_Event target = new UIProgressBar_OnDragFinished_Event ( func, self );
            UIProgressBar.OnDragFinished d = new UIProgressBar.OnDragFinished ( target.CallWithSelf );
            target.method = d.Method;
            return d;
        }
    }
    /// <summary>
    /// Produces a UIGrid.OnReposition, parameterless and void; its structure matches
    /// UITable_OnReposition below, but the two delegate types are distinct and cannot be assigned
    /// to each other.
    /// </summary>
    public static Delegate UIGrid_OnReposition ( LuaInterface.LuaFunction func, LuaInterface.LuaTable self, bool flag )
    {
        if ( func == null )
        {
            UIGrid.OnReposition dg = delegate ()
            {
            };
            return dg;
        }

        if ( !flag )
        {
            UIGrid_OnReposition_Event target = new UIGrid_OnReposition_Event ( func );
            UIGrid.OnReposition d = new UIGrid.OnReposition ( target.Call );
            target.method = d.Method;
            // Returning d as Delegate loses its static type; a caller's cast must name
            // UIGrid.OnReposition exactly, or an InvalidCastException results.
            return d;
        }
        else
        {
            UIGrid_OnReposition_Event target = new UIGrid_OnReposition_Event ( func, self );
            UIGrid.OnReposition d = new UIGrid.OnReposition ( target.CallWithSelf );
            target.method = d.Method;
            return d;
        }
    }
    /// <summary>
    /// Produces a System.Comparison&lt;Transform&gt; for ordering Transforms, typed with the
    /// generic base-library delegate rather than one declared by a UI class.
    /// </summary>
    public static Delegate System_Comparison_UnityEngine_Transform ( LuaInterface.LuaFunction func, LuaInterface.LuaTable self, bool flag )
    {
        if ( func == null )
        {
            Comparison<Transform> dg = delegate ( Transform param0, Transform param1 )
            {
                // Returning 0 reports every pair as equal; for example, comparing transforms a and
                // b gives 0 both ways, so a sort using this fallback gives no guarantee about the
                // resulting order.
                return default(System.Int32);
            };
            return dg;
        }

        if ( !flag )
        {
            System_Comparison_UnityEngine_Transform_Event target = new System_Comparison_UnityEngine_Transform_Event ( func );
            // Comparison<Transform> is built from target.Call just like the UI delegates, so the
            // wrapper's Call must take two Transforms and return an int.
            Comparison<Transform> d = new Comparison<Transform> ( target.Call );
            target.method = d.Method;
            return d;
        }
        else
        {
            System_Comparison_UnityEngine_Transform_Event target = new System_Comparison_UnityEngine_Transform_Event ( func, self );
            Comparison<Transform> d = new Comparison<Transform> ( target.CallWithSelf );
            target.method = d.Method;
            return d;
        }
    }
    /// <summary>
    /// Produces a UIInput.OnValidate, which takes a string, an int and a char, and returns a char.
    /// </summary>
    public static Delegate UIInput_OnValidate ( LuaInterface.LuaFunction func, LuaInterface.LuaTable self, bool flag )
    {
        if ( func == null )
        {
            UIInput.OnValidate dg = delegate ( System.String param0, System.Int32 param1, System.Char param2 )
            {
                // default(Char) is '\0', returned for every input, so the fallback never echoes
                // back the char it was given.
                return default(System.Char);
            };
            return dg;
        }

        if ( !flag )
        {
            UIInput_OnValidate_Event target = new UIInput_OnValidate_Event ( func );
            UIInput.OnValidate d = new UIInput.OnValidate ( target.Call );
            target.method = d.Method;
            return d;
        }
        else
        {
            UIInput_OnValidate_Event target = new UIInput_OnValidate_Event ( func, self );
            UIInput.OnValidate d = new UIInput.OnValidate ( target.CallWithSelf );
            target.method = d.Method;
            return d;
        }
    }
    /// <summary>
    /// Produces a UIScrollView.OnDragNotification, a parameterless void delegate with the same
    /// null, unflagged and flagged paths.
    /// </summary>
    public static Delegate UIScrollView_OnDragNotification ( LuaInterface.LuaFunction func, LuaInterface.LuaTable self, bool flag )
    {
        if ( func == null )
        {
            UIScrollView.OnDragNotification dg = delegate ()
            {
            };
            return dg;
        }

        if ( !flag )
        {
            UIScrollView_OnDragNotification_Event target = new UIScrollView_OnDragNotification_Event ( func );
            UIScrollView.OnDragNotification d = new UIScrollView.OnDragNotification ( target.Call );
            target.method = d.Method;
            return d;
        }
        else
        {
            UIScrollView_OnDragNotification_Event target = new UIScrollView_OnDragNotification_Event ( func, self );
            UIScrollView.OnDragNotification d = new UIScrollView.OnDragNotification ( target.CallWithSelf );
            target.method = d.Method;
            return d;
        }
    }
    /// <summary>
    /// Produces a UITable.OnReposition; it is identical in form to the UIGrid factory above and
    /// differs only in the delegate and wrapper types.
    /// </summary>
    public static Delegate UITable_OnReposition ( LuaInterface.LuaFunction func, LuaInterface.LuaTable self, bool flag )
    {
        if ( func == null )
        {
            UITable.OnReposition dg = delegate ()
            {
            };
            return dg;
        }

        if ( !flag )
        {
            UITable_OnReposition_Event target = new UITable_OnReposition_Event ( func );
            UITable.OnReposition d = new UITable.OnReposition ( target.Call );
            target.method = d.Method;
            return d;
        }
        else
        {
            UITable_OnReposition_Event target = new UITable_OnReposition_Event ( func, self );
            UITable.OnReposition d = new UITable.OnReposition ( target.CallWithSelf );
            target.method = d.Method;
            return d;
        }
    }
    /// <summary>
    /// Produces a UIPanel.OnGeometryUpdated, parameterless and void.
    /// </summary>
    public static Delegate UIPanel_OnGeometryUpdated ( LuaInterface.LuaFunction func, LuaInterface.LuaTable self, bool flag )
    {
        if ( func == null )
        {
            UIPanel.OnGeometryUpdated dg = delegate ()
            {
            };
            return dg;
        }

        if ( !flag )
        {
            UIPanel_OnGeometryUpdated_Event target = new UIPanel_OnGeometryUpdated_Event ( func );
            UIPanel.OnGeometryUpdated d = new UIPanel.OnGeometryUpdated ( target.Call );
            target.method = d.Method;
            return d;
        }
        else
        {
            UIPanel_OnGeometryUpdated_Event target = new UIPanel_OnGeometryUpdated_Event ( func, self );
            UIPanel.OnGeometryUpdated d = new UIPanel.OnGeometryUpdated ( target.CallWithSelf );
            target.method = d.Method;
            return d;
        }
    }
    /// <summary>
    /// Produces a UIPanel.OnClippingMoved, which receives a UIPanel as its only argument.
    /// </summary>
    public static Delegate UIPanel_OnClippingMoved ( LuaInterface.LuaFunction func, LuaInterface.LuaTable self, bool flag )
    {
        if ( func == null )
        {
            // The fallback ignores the panel it is given, including a null one.
            UIPanel.OnClippingMoved dg = delegate ( UIPanel param0 )
            {
            };
            return dg;
        }

        if ( !flag )
        {
            UIPanel_OnClippingMoved_Event target = new UIPanel_OnClippingMoved_Event ( func );
            UIPanel.OnClippingMoved d = new UIPanel.OnClippingMoved ( target.Call );
            target.method = d.Method;
            return d;
        }
        else
        {
            UIPanel_OnClippingMoved_Event target = new UIPanel_OnClippingMoved_Event ( func, self );
            UIPanel.OnClippingMoved d = new UIPanel.OnClippingMoved ( target.CallWithSelf );
            target.method = d.Method;
            return d;
        }
    }
    /// <summary>
    /// Produces a SpringPanel.OnFinished, parameterless and void.
    /// </summary>
    public static Delegate SpringPanel_OnFinished ( LuaInterface.LuaFunction func, LuaInterface.LuaTable self, bool flag )
    {
        if ( func == null )
        {
            SpringPanel.OnFinished dg = delegate ()
            {
            };
            return dg;
        }

        if ( !flag )
        {
            SpringPanel_OnFinished_Event target = new SpringPanel_OnFinished_Event ( func );
            SpringPanel.OnFinished d = new SpringPanel.OnFinished ( target.Call );
            target.method = d.Method;
            return d;
        }
        else
        {
            // The wrapper type used here belongs to SpringPanel.OnFinished alone; other
            // parameterless delegates in this class each use their own wrapper type.
            SpringPanel_OnFinished_Event target = new SpringPanel_OnFinished_Event ( func, self );
            SpringPanel.OnFinished d = new SpringPanel.OnFinished ( target.CallWithSelf );
            target.method = d.Method;
            return d;
        }
    }
    /// <summary>
    /// Produces a UICenterOnChild.OnCenterCallback that takes a GameObject.
    /// </summary>
    public static Delegate UICenterOnChild_OnCenterCallback ( LuaInterface.LuaFunction func, LuaInterface.LuaTable self, bool flag )
    {
        if ( func == null )
        {
            // The empty fallback never touches its GameObject argument, so passing a null or
            // destroyed object to it causes no error.
            UICenterOnChild.OnCenterCallback dg = delegate ( GameObject param0 )
            {
            };
            return dg;
        }

        if ( !flag )
        {
            UICenterOnChild_OnCenterCallback_Event target = new UICenterOnChild_OnCenterCallback_Event ( func );
            UICenterOnChild.OnCenterCallback d = new UICenterOnChild.OnCenterCallback ( target.Call );
            target.method = d.Method;
            return d;
        }
        else
        {
            UICenterOnChild_OnCenterCallback_Event target = new UICenterOnChild_OnCenterCallback_Event ( func, self );
            UICenterOnChild.OnCenterCallback d = new UICenterOnChild.OnCenterCallback ( target.CallWithSelf );
            target.method = d.Method;
            return d;
        }
    }
    /// <summary>
    /// Produces MyUICenterOnChild.OnFinishedCallback, which takes a string; it is a separate
    /// delegate type from UICenterOnChild.OnCenterCallback above, whose argument is a GameObject.
    /// </summary>
    public static Delegate MyUICenterOnChild_OnFinishedCallback ( LuaInterface.LuaFunction func, LuaInterface.LuaTable self, bool flag )
    {
        if ( func == null )
        {
            MyUICenterOnChild.OnFinishedCallback dg = delegate ( System.String param0 )
            {
            };
            return dg;
        }

        if ( !flag )
        {
            MyUICenterOnChild_OnFinishedCallback_Event target = new MyUICenterOnChild_OnFinishedCallback_Event ( func );
            // The delegate passes the string it receives to Call unchanged; any handling of a null
            // string is up to the wrapper.
            MyUICenterOnChild.OnFinishedCallback d = new MyUICenterOnChild.OnFinishedCallback ( target.Call );
            target.method = d.Method;
            return d;
        }
        else
        {
            MyUICenterOnChild_OnFinishedCallback_Event target = new MyUICenterOnChild_OnFinishedCallback_Event ( func, self );
            MyUICenterOnChild.OnFinishedCallback d = new MyUICenterOnChild.OnFinishedCallback ( target.CallWithSelf );
            target.method = d.Method;
            return d;
        }
    }
    /// <summary>
    /// Produces UIScrollViewEx.ScrollViewDataChangeUpdate, which takes a GameObject and two ints;
    /// UIScrollGrid and UIScrollViewExEx declare delegates with the same name and parameters, and
    /// each needs its own factory because the types differ.
    /// </summary>
    public static Delegate UIScrollViewEx_ScrollViewDataChangeUpdate ( LuaInterface.LuaFunction func, LuaInterface.LuaTable self, bool flag )
    {
        if ( func == null )
        {
            // The fallback discards the GameObject and both int values without reading them.
            UIScrollViewEx.ScrollViewDataChangeUpdate dg = delegate ( GameObject param0, System.Int32 param1, System.Int32 param2 )
            {
            };
            return dg;
        }

        if ( !flag )
        {
            UIScrollViewEx_ScrollViewDataChangeUpdate_Event target = new UIScrollViewEx_ScrollViewDataChangeUpdate_Event ( func );
            UIScrollViewEx.ScrollViewDataChangeUpdate d = new UIScrollViewEx.ScrollViewDataChangeUpdate ( target.Call );
            target.method = d.Method;
            return d;
        }
        else
        {
            UIScrollViewEx_ScrollViewDataChangeUpdate_Event target = new UIScrollViewEx_ScrollViewDataChangeUpdate_Event ( func, self );
            UIScrollViewEx.ScrollViewDataChangeUpdate d = new UIScrollViewEx.ScrollViewDataChangeUpdate ( target.CallWithSelf );
            target.method = d.Method;
            return d;
        }
    }
    /// <summary>
    /// Produces UIScrollViewEx.ScrollViewItemCreateDelForLua, whose argument is a Transform array.
    /// </summary>
    public static Delegate UIScrollViewEx_ScrollViewItemCreateDelForLua ( LuaInterface.LuaFunction func, LuaInterface.LuaTable self, bool flag )
    {
        if ( func == null )
        {
            // The fallback leaves the array and its elements untouched, whether the array is null,
            // empty or filled.
            UIScrollViewEx.ScrollViewItemCreateDelForLua dg = delegate ( Transform[] param0 )
            {
            };
            return dg;
        }

        if ( !flag )
        {
            UIScrollViewEx_ScrollViewItemCreateDelForLua_Event target = new UIScrollViewEx_ScrollViewItemCreateDelForLua_Event ( func );
            UIScrollViewEx.ScrollViewItemCreateDelForLua d = new UIScrollViewEx.ScrollViewItemCreateDelForLua ( target.Call );
            target.method = d.Method;
            return d;
        }
        else
        {
            UIScrollViewEx_ScrollViewItemCreateDelForLua_Event target = new UIScrollViewEx_ScrollViewItemCreateDelForLua_Event ( func, self );
            UIScrollViewEx.ScrollViewItemCreateDelForLua d = new UIScrollViewEx.ScrollViewItemCreateDelForLua ( target.CallWithSelf );
            target.method = d.Method;
            return d;
        }
    }
    /// <summary>
    /// Produces UIScrollGrid.ScrollViewDataChangeUpdate; it has the same parameter list as the
    /// UIScrollViewEx version, but a delegate of one type cannot be used where the other is
    /// expected, so the matching factory must be chosen.
    /// </summary>
    public static Delegate UIScrollGrid_ScrollViewDataChangeUpdate ( LuaInterface.LuaFunction func, LuaInterface.LuaTable self, bool flag )
    {
        if ( func == null )
        {
            UIScrollGrid.ScrollViewDataChangeUpdate dg = delegate ( GameObject param0, System.Int32 param1, System.Int32 param2 )
            {
            };
            return dg;
        }

        if ( !flag )
        {
            UIScrollGrid_ScrollViewDataChangeUpdate_Event target = new UIScrollGrid_ScrollViewDataChangeUpdate_Event ( func );
            UIScrollGrid.ScrollViewDataChangeUpdate d = new UIScrollGrid.ScrollViewDataChangeUpdate ( target.Call );
            target.method = d.Method;
            return d;
        }
        else
        {
            UIScrollGrid_ScrollViewDataChangeUpdate_Event target = new UIScrollGrid_ScrollViewDataChangeUpdate_Event ( func, self );
            UIScrollGrid.ScrollViewDataChangeUpdate d = new UIScrollGrid.ScrollViewDataChangeUpdate ( target.CallWithSelf );
            target.method = d.Method;
            return d;
        }
    }
    /// <summary>
    /// Produces UIScrollGrid.ScrollViewItemCreateDelForLua, which takes a Transform array.
    /// </summary>
    public static Delegate UIScrollGrid_ScrollViewItemCreateDelForLua ( LuaInterface.LuaFunction func, LuaInterface.LuaTable self, bool flag )
    {
        if ( func == null )
        {
            UIScrollGrid.ScrollViewItemCreateDelForLua dg = delegate ( Transform[] param0 )
            {
            };
            return dg;
        }

        if ( !flag )
        {
            UIScrollGrid_ScrollViewItemCreateDelForLua_Event target = new UIScrollGrid_ScrollViewItemCreateDelForLua_Event ( func );
            UIScrollGrid.ScrollViewItemCreateDelForLua d = new UIScrollGrid.ScrollViewItemCreateDelForLua ( target.Call );
            target.method = d.Method;
            return d;
        }
        else
        {
            UIScrollGrid_ScrollViewItemCreateDelForLua_Event target = new UIScrollGrid_ScrollViewItemCreateDelForLua_Event ( func, self );
            UIScrollGrid.ScrollViewItemCreateDelForLua d = new UIScrollGrid.ScrollViewItemCreateDelForLua ( target.CallWithSelf );
            target.method = d.Method;
            return d;
        }
    }
    /// <summary>
    /// Produces UIScrollGrid.ScrollViewDataChangeUpdateEx, which takes a Transform array and an int
    /// array together.
    /// </summary>
    public static Delegate UIScrollGrid_ScrollViewDataChangeUpdateEx ( LuaInterface.LuaFunction func, LuaInterface.LuaTable self, bool flag )
    {
        if ( func == null )
        {
            // The fallback reads neither array, so mismatched lengths between the Transform and
            // int arrays cause no error here.
            UIScrollGrid.ScrollViewDataChangeUpdateEx dg = delegate ( Transform[] param0, System.Int32[] param1 )
            {
            };
            return dg;
        }

        if ( !flag )
        {
            // Both arrays are reference types passed as the caller's own objects, so any change
            // the wrapper makes to their elements is visible to the invoking component.
            UIScrollGrid_ScrollViewDataChangeUpdateEx_Event target = new UIScrollGrid_ScrollViewDataChangeUpdateEx_Event ( func );
            UIScrollGrid.ScrollViewDataChangeUpdateEx d = new UIScrollGrid.ScrollViewDataChangeUpdateEx ( target.Call );
            target.method = d.Method;
            return d;
        }
        else
        {
            UIScrollGrid_ScrollViewDataChangeUpdateEx_Event target = new UIScrollGrid_ScrollViewDataChangeUpdateEx_Event ( func, self );
            UIScrollGrid.ScrollViewDataChangeUpdateEx d = new UIScrollGrid.ScrollViewDataChangeUpdateEx ( target.CallWithSelf );
            target.method = d.Method;
            return d;
        }
    }
    /// <summary>
    /// Produces UIScrollViewExEx.ScrollViewDataChangeUpdate, a GameObject plus two ints, built the
    /// same way as the other two data-change factories.
    /// </summary>
    public static Delegate UIScrollViewExEx_ScrollViewDataChangeUpdate ( LuaInterface.LuaFunction func, LuaInterface.LuaTable self, bool flag )
    {
        if ( func == null )
        {
            UIScrollViewExEx.ScrollViewDataChangeUpdate dg = delegate ( GameObject param0, System.Int32 param1, System.Int32 param2 )
            {
            };
            return dg;
        }

        if ( !flag )
        {
            UIScrollViewExEx_ScrollViewDataChangeUpdate_Event target = new UIScrollViewExEx_ScrollViewDataChangeUpdate_Event ( func );
            UIScrollViewExEx.ScrollViewDataChangeUpdate d = new UIScrollViewExEx.ScrollViewDataChangeUpdate ( target.Call );
            target.method = d.Method;
            return d;
        }
        else
        {
            UIScrollViewExEx_ScrollViewDataChangeUpdate_Event target = new UIScrollViewExEx_ScrollViewDataChangeUpdate_Event ( func, self );
            UIScrollViewExEx.ScrollViewDataChangeUpdate d = new UIScrollViewExEx.ScrollViewDataChangeUpdate ( target.CallWithSelf );
            target.method = d.Method;
            return d;
        }
    }
    /// <summary>
    /// Produces UIScrollViewExEx.ScrollViewItemCreateDelForLua, the last factory here, which takes
    /// a Transform array.
    /// </summary>
    public static Delegate UIScrollViewExEx_ScrollViewItemCreateDelForLua ( LuaInterface.LuaFunction func, LuaInterface.LuaTable self, bool flag )
    {
        if ( func == null )
        {
            UIScrollViewExEx.ScrollViewItemCreateDelForLua dg = delegate ( Transform[] param0 )
            {
            };
            return dg;
        }

        if ( !flag )
        {
            UIScrollViewExEx_ScrollViewItemCreateDelForLua_Event target = new UIScrollViewExEx_ScrollViewItemCreateDelForLua_Event ( func );
            UIScrollViewExEx.ScrollViewItemCreateDelForLua d = new UIScrollViewExEx.ScrollViewItemCreateDelForLua ( target.Call );
            target.method = d.Method;
            return d;
        }
        else
        {
            // As in every flagged branch, the returned delegate references its wrapper, so the
            // wrapper object stays reachable for as long as the delegate itself is referenced.
            UIScrollViewExEx_ScrollViewItemCreateDelForLua_Event target = new UIScrollViewExEx_ScrollViewItemCreateDelForLua_Event ( func, self );
            UIScrollViewExEx.ScrollViewItemCreateDelForLua d = new UIScrollViewExEx.ScrollViewItemCreateDelForLua ( target.CallWithSelf );
            target.method = d.Method;
            return d;
        }
    }
}
