/// <summary>
/// Exposes UIRect.AnchorPoint to Lua scripts through the ToLua runtime. Register declares the class
/// with its methods, a constructor, a tostring hook and five get/set properties; each static
/// callback then reads its arguments from the Lua stack, calls the matching AnchorPoint member and
/// pushes any result back. Every callback returns how many values it left on the Lua stack, and any
/// C# exception is caught and turned into a Lua error. Overloads are chosen by argument count plus
/// a type check, so a call that matches no shape raises a Lua error instead of guessing.
/// </summary>
public class UIRect_AnchorPointWrap
{
	public static void Register(LuaInterface.LuaState L)
	{
		// Opens the class table for AnchorPoint with System.Object as its base; every RegFunction
		// and RegVar call up to EndClass attaches to this table.
		L.BeginClass(typeof(UIRect.AnchorPoint), typeof(System.Object), null);
		L.RegFunction("Set", new LuaInterface.LuaCSFunction(Set));
		L.RegFunction("SetToNearest", new LuaInterface.LuaCSFunction(SetToNearest));
		L.RegFunction("SetHorizontal", new LuaInterface.LuaCSFunction(SetHorizontal));
		L.RegFunction("SetVertical", new LuaInterface.LuaCSFunction(SetVertical));
		L.RegFunction("GetSides", new LuaInterface.LuaCSFunction(GetSides));
		// Lua code builds instances with AnchorPoint.New(...), which is routed to the constructor
		// dispatcher below.
		L.RegFunction("New", new LuaInterface.LuaCSFunction(_CreateUIRect_AnchorPoint));
		// Makes Lua's tostring on an AnchorPoint use ToLua's generic op_ToString.
		L.RegFunction("__tostring", new LuaInterface.LuaCSFunction(LuaInterface.ToLua.op_ToString));
		// Each RegVar pairs a getter and a setter, so reading or assigning the field from Lua runs
		// the matching get_ or set_ callback.
		L.RegVar("target", new LuaInterface.LuaCSFunction(get_target), new LuaInterface.LuaCSFunction(set_target));
		L.RegVar("relative", new LuaInterface.LuaCSFunction(get_relative), new LuaInterface.LuaCSFunction(set_relative));
		L.RegVar("absolute", new LuaInterface.LuaCSFunction(get_absolute), new LuaInterface.LuaCSFunction(set_absolute));
		L.RegVar("rect", new LuaInterface.LuaCSFunction(get_rect), new LuaInterface.LuaCSFunction(set_rect));
		L.RegVar("targetCam", new LuaInterface.LuaCSFunction(get_targetCam), new LuaInterface.LuaCSFunction(set_targetCam));
		L.EndClass();
	}

	/// <summary>
	/// Marks the method as a callback that native Lua code can invoke, which ahead-of-time compiled
	/// platforms need for reverse calls.
	/// </summary>
	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int _CreateUIRect_AnchorPoint(System.IntPtr L)
	{
		try
		{
			// The argument count picks the constructor overload: zero arguments uses the default
			// constructor, and one number uses the float overload.
			int count = LuaInterface.LuaDLL.lua_gettop(L);

			if (count == 0)
			{
				UIRect.AnchorPoint obj = new UIRect.AnchorPoint();
				LuaInterface.ToLua.PushObject(L, obj);
				return 1;
			}
			else if (count == 1 && LuaInterface.TypeChecker.CheckTypes(L, 1, typeof(System.Single)))
			{
				// Lua numbers arrive as doubles and are narrowed to float here, so a value such as
				// 0.5 becomes 0.5f.
				float arg0 = (float)LuaInterface.LuaDLL.luaL_checknumber(L, 1);
				UIRect.AnchorPoint obj = new UIRect.AnchorPoint(arg0);
				LuaInterface.ToLua.PushObject(L, obj);
				return 1;
			}
			// Reached for any other shape, for example New("a") or New(1, 2), and raises a Lua
			// error naming the constructor.
			return LuaInterface.LuaDLL.luaL_throw(L, "invalid arguments to ctor method: UIRect.AnchorPoint.New");
		}
		catch (System.Exception e)
		{
			// Converting the exception into a Lua error stops it from unwinding through the native
			// Lua frames.
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int Set(System.IntPtr L)
	{
		try
		{
			int count = LuaInterface.LuaDLL.lua_gettop(L);

			// With a colon call, self is at index 1. Three slots select Set(float, float), and
			// four slots with a Transform second select Set(Transform, float, float).
			if (count == 3 && LuaInterface.TypeChecker.CheckTypes(L, 1, typeof(UIRect.AnchorPoint), typeof(System.Single), typeof(System.Single)))
			{
				UIRect.AnchorPoint obj = (UIRect.AnchorPoint)LuaInterface.ToLua.ToObject(L, 1);
				// lua_tonumber does no checking of its own; it depends on CheckTypes having
				// already confirmed these slots are numbers.
				float arg0 = (float)LuaInterface.LuaDLL.lua_tonumber(L, 2);
				float arg1 = (float)LuaInterface.LuaDLL.lua_tonumber(L, 3);
				obj.Set(arg0, arg1);
				// Returns 0 because Set pushes no result back to Lua.
				return 0;
			}
			else if (count == 4 && LuaInterface.TypeChecker.CheckTypes(L, 1, typeof(UIRect.AnchorPoint), typeof(UnityEngine.Transform), typeof(System.Single), typeof(System.Single)))
			{
				UIRect.AnchorPoint obj = (UIRect.AnchorPoint)LuaInterface.ToLua.ToObject(L, 1);
				UnityEngine.Transform arg0 = (UnityEngine.Transform)LuaInterface.ToLua.ToObject(L, 2);
				float arg1 = (float)LuaInterface.LuaDLL.lua_tonumber(L, 3);
				float arg2 = (float)LuaInterface.LuaDLL.lua_tonumber(L, 4);
				obj.Set(arg0, arg1, arg2);
				return 0;
			}
			return LuaInterface.LuaDLL.luaL_throw(L, "invalid arguments to method: UIRect.AnchorPoint.Set");
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int SetToNearest(System.IntPtr L)
	{
		try
		{
			int count = LuaInterface.LuaDLL.lua_gettop(L);

			// Four slots pass three floats and seven slots pass six floats; any other count, such
			// as five, falls through to the error below.
			if (count == 4 && LuaInterface.TypeChecker.CheckTypes(L, 1, typeof(UIRect.AnchorPoint), typeof(System.Single), typeof(System.Single), typeof(System.Single)))
			{
				UIRect.AnchorPoint obj = (UIRect.AnchorPoint)LuaInterface.ToLua.ToObject(L, 1);
				float arg0 = (float)LuaInterface.LuaDLL.lua_tonumber(L, 2);
				float arg1 = (float)LuaInterface.LuaDLL.lua_tonumber(L, 3);
				float arg2 = (float)LuaInterface.LuaDLL.lua_tonumber(L, 4);
				obj.SetToNearest(arg0, arg1, arg2);
				return 0;
			}
			else if (count == 7 && LuaInterface.TypeChecker.CheckTypes(L, 1, typeof(UIRect.AnchorPoint), typeof(System.Single), typeof(System.Single), typeof(System.Single), typeof(System.Single), typeof(System.Single), typeof(System.Single)))
			{
				UIRect.AnchorPoint obj = (UIRect.AnchorPoint)LuaInterface.ToLua.ToObject(L, 1);
				float arg0 = (float)LuaInterface.LuaDLL.lua_tonumber(L, 2);
				float arg1 = (float)LuaInterface.LuaDLL.lua_tonumber(L, 3);
				float arg2 = (float)LuaInterface.LuaDLL.lua_tonumber(L, 4);
				float arg3 = (float)LuaInterface.LuaDLL.lua_tonumber(L, 5);
				float arg4 = (float)LuaInterface.LuaDLL.lua_tonumber(L, 6);
				float arg5 = (float)LuaInterface.LuaDLL.lua_tonumber(L, 7);
				obj.SetToNearest(arg0, arg1, arg2, arg3, arg4, arg5);
				return 0;
			}
			return LuaInterface.LuaDLL.luaL_throw(L, "invalid arguments to method: UIRect.AnchorPoint.SetToNearest");
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int SetHorizontal(System.IntPtr L)
	{
		try
		{
			// Unlike Set, there is one shape only, so the argument count must be exactly 3 (self,
			// Transform, number), and each Check call raises a Lua error on a wrong type.
			LuaInterface.ToLua.CheckArgsCount(L, 3);
			UIRect.AnchorPoint obj = (UIRect.AnchorPoint)LuaInterface.ToLua.CheckObject(L, 1, typeof(UIRect.AnchorPoint));
			// CheckUnityObject is used here because Transform is a UnityEngine object.
			UnityEngine.Transform arg0 = (UnityEngine.Transform)LuaInterface.ToLua.CheckUnityObject(L, 2, typeof(UnityEngine.Transform));
			float arg1 = (float)LuaInterface.LuaDLL.luaL_checknumber(L, 3);
			obj.SetHorizontal(arg0, arg1);
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int SetVertical(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 3);
			UIRect.AnchorPoint obj = (UIRect.AnchorPoint)LuaInterface.ToLua.CheckObject(L, 1, typeof(UIRect.AnchorPoint));
			UnityEngine.Transform arg0 = (UnityEngine.Transform)LuaInterface.ToLua.CheckUnityObject(L, 2, typeof(UnityEngine.Transform));
			float arg1 = (float)LuaInterface.LuaDLL.luaL_checknumber(L, 3);
			obj.SetVertical(arg0, arg1);
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int GetSides(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			UIRect.AnchorPoint obj = (UIRect.AnchorPoint)LuaInterface.ToLua.CheckObject(L, 1, typeof(UIRect.AnchorPoint));
			UnityEngine.Transform arg0 = (UnityEngine.Transform)LuaInterface.ToLua.CheckUnityObject(L, 2, typeof(UnityEngine.Transform));
			// The Vector3 array is pushed as a single Lua value, which is why the callback returns
			// 1.
			UnityEngine.Vector3[] o = obj.GetSides(arg0);
			LuaInterface.ToLua.Push(L, o);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_target(System.IntPtr L)
	{
		// obj is declared outside the try so that the catch can tell a nil receiver apart from a
		// failure inside the member access.
		object obj = null;

		try
		{
			obj = LuaInterface.ToLua.ToObject(L, 1);
			// If index 1 holds another type, the cast throws while obj is non-null, so the
			// exception's own message is reported rather than the nil message.
			UIRect.AnchorPoint target = (UIRect.AnchorPoint)obj;
			UnityEngine.Transform ret = target.target;
			LuaInterface.ToLua.Push(L, ret);
			return 1;
		}
		catch (System.Exception e)
		{
			// When ToObject yields null, reading target throws and the error is reported as
			// indexing a nil value, which mirrors Lua's own wording.
			return LuaInterface.LuaDLL.toluaL_exception(L, e, obj == null ? "attempt to index target on a nil value" : e.Message);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_relative(System.IntPtr L)
	{
		object obj = null;

		try
		{
			obj = LuaInterface.ToLua.ToObject(L, 1);
			UIRect.AnchorPoint target = (UIRect.AnchorPoint)obj;
			// relative is a float and is returned to Lua as a number.
			float ret = target.relative;
			LuaInterface.LuaDLL.lua_pushnumber(L, ret);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, obj == null ? "attempt to index relative on a nil value" : e.Message);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_absolute(System.IntPtr L)
	{
		object obj = null;

		try
		{
			obj = LuaInterface.ToLua.ToObject(L, 1);
			UIRect.AnchorPoint target = (UIRect.AnchorPoint)obj;
			// absolute is an int and is pushed with lua_pushinteger, so Lua receives an integer
			// value.
			int ret = target.absolute;
			LuaInterface.LuaDLL.lua_pushinteger(L, ret);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, obj == null ? "attempt to index absolute on a nil value" : e.Message);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_rect(System.IntPtr L)
	{
		object obj = null;

		try
		{
			obj = LuaInterface.ToLua.ToObject(L, 1);
			UIRect.AnchorPoint target = (UIRect.AnchorPoint)obj;
			// The owning UIRect is pushed as a Unity object reference.
			UIRect ret = target.rect;
			LuaInterface.ToLua.Push(L, ret);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, obj == null ? "attempt to index rect on a nil value" : e.Message);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_targetCam(System.IntPtr L)
	{
		object obj = null;

		try
		{
			obj = LuaInterface.ToLua.ToObject(L, 1);
			UIRect.AnchorPoint target = (UIRect.AnchorPoint)obj;
			// The Camera is pushed in the same way as the other Unity object fields.
			UnityEngine.Camera ret = target.targetCam;
			LuaInterface.ToLua.Push(L, ret);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, obj == null ? "attempt to index targetCam on a nil value" : e.Message);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int set_target(System.IntPtr L)
	{
		object obj = null;

		try
		{
			obj = LuaInterface.ToLua.ToObject(L, 1);
			UIRect.AnchorPoint target = (UIRect.AnchorPoint)obj;
			// The new value is checked as a Transform at index 2, and a wrong type raises a Lua
			// error before anything is assigned.
			UnityEngine.Transform arg0 = (UnityEngine.Transform)LuaInterface.ToLua.CheckUnityObject(L, 2, typeof(UnityEngine.Transform));
			target.target = arg0;
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, obj == null ? "attempt to index target on a nil value" : e.Message);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int set_relative(System.IntPtr L)
	{
		object obj = null;

		try
		{
			obj = LuaInterface.ToLua.ToObject(L, 1);
			UIRect.AnchorPoint target = (UIRect.AnchorPoint)obj;
			// luaL_checknumber raises a Lua error when the value is not a number, so relative is
			// never assigned from a bad argument.
			float arg0 = (float)LuaInterface.LuaDLL.luaL_checknumber(L, 2);
			target.relative = arg0;
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, obj == null ? "attempt to index relative on a nil value" : e.Message);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int set_absolute(System.IntPtr L)
	{
		object obj = null;

		try
		{
			obj = LuaInterface.ToLua.ToObject(L, 1);
			UIRect.AnchorPoint target = (UIRect.AnchorPoint)obj;
			// The double from Lua is cast to int, which truncates toward zero: 2.7 becomes 2 and
			// -2.7 becomes -2.
			int arg0 = (int)LuaInterface.LuaDLL.luaL_checknumber(L, 2);
			target.absolute = arg0;
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, obj == null ? "attempt to index absolute on a nil value" : e.Message);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int set_rect(System.IntPtr L)
	{
		object obj = null;

		try
		{
			obj = LuaInterface.ToLua.ToObject(L, 1);
			UIRect.AnchorPoint target = (UIRect.AnchorPoint)obj;
			// The argument must be a UIRect, which is checked as a UnityEngine object before it is
			// assigned.
			UIRect arg0 = (UIRect)LuaInterface.ToLua.CheckUnityObject(L, 2, typeof(UIRect));
			target.rect = arg0;
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, obj == null ? "attempt to index rect on a nil value" : e.Message);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int set_targetCam(System.IntPtr L)
	{
		object obj = null;

		try
		{
			obj = LuaInterface.ToLua.ToObject(L, 1);
			UIRect.AnchorPoint target = (UIRect.AnchorPoint)obj;
			// The argument must be a Camera at index 2; the setter returns 0 because an assignment
			// pushes nothing back to Lua.
			UnityEngine.Camera arg0 = (UnityEngine.Camera)LuaInterface.ToLua.CheckUnityObject(L, 2, typeof(UnityEngine.Camera));
			target.targetCam = arg0;
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, obj == null ? "attempt to index targetCam on a nil value" : e.Message);
		}
	}
}
