// Stand-in for the ulua bridge: LuaInterface.ObjectTranslator, CLR objects as Lua userdata and values both ways.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;
using UnityEngine;

namespace LuaInterface
{
	/// <summary>
	/// A CLR object crosses as a userdata holding its id in objects; the same object always gets the
	/// same userdata while Lua holds it. Each CLR type has a metatable whose own metatable is its base
	/// type's, so members fall back to the base; fields sit in its ".get"/".set" tables.
	/// </summary>
	public class ObjectTranslator
	{
		const string Bridge = @"
local rawget, rawset, getmetatable, type, error, tostring = rawget, rawset, getmetatable, type, error, tostring
local function index(t, k)
	local m = getmetatable(t)
	while m do
		local v = rawget(m, k)
		if v ~= nil then return v end
		v = rawget(m, '.get')[k]
		if v then return v(t) end
		v = type(k) == 'number' and rawget(m, '.geti')
		if v then return v(t, k) end
		m = getmetatable(m)
	end
end
local function newindex(t, k, v)
	local m = getmetatable(t)
	while m do
		local s = rawget(m, '.set')[k]
		if s then return s(t, k, v) end
		m = getmetatable(m)
	end
	if type(t) ~= 'table' then error('field or property ' .. tostring(k) .. ' does not exist', 2) end
	rawset(t, k, v)
end
return index, newindex, setmetatable({}, { __mode = 'v' })";

		const int REG = LuaDLL.LUA_REGISTRYINDEX;
		public readonly Dictionary<int, object> objects = new Dictionary<int, object>();
		readonly Dictionary<object, int> backMap = new Dictionary<object, int>(ReferenceEqualityComparer.Instance);
		readonly Dictionary<Type, int> metatables = new Dictionary<Type, int>();
		/// <summary>
		/// Unity's value types that cross as tables, with their float fields.
		/// </summary>
		static readonly Dictionary<Type, string> valueFields = new Dictionary<Type, string>
		{
			{ typeof(Vector2), "xy" }, { typeof(Vector3), "xyz" }, { typeof(Vector4), "xyzw" },
			{ typeof(Quaternion), "xyzw" }, { typeof(Color), "rgba" },
		};
		readonly LuaState state;
		int nextId;
		int cacheRef, indexRef, newIndexRef, gcRef, eqRef, toStringRef;

		public ObjectTranslator(LuaState state)
		{
			this.state = state;
			IntPtr L = state.L;
			LuaDLL.luaL_loadbuffer(L, Encoding.UTF8.GetBytes(Bridge), "bridge");
			LuaDLL.lua_pcall(L, 0, 3, 0);
			cacheRef = LuaDLL.luaL_ref(L, REG);
			newIndexRef = LuaDLL.luaL_ref(L, REG);
			indexRef = LuaDLL.luaL_ref(L, REG);
			gcRef = Ref(L, Collect);
			eqRef = Ref(L, Equal);
			toStringRef = Ref(L, ToText);
			PushMetatable(L, typeof(Array));
			LuaDLL.lua_pushstring(L, ".geti");
			LuaDLL.lua_pushstdcallcfunction(L, ArrayItem);
			LuaDLL.lua_rawset(L, -3);
			LuaDLL.lua_pushstring(L, ".get");
			LuaDLL.lua_rawget(L, -2);
			LuaDLL.lua_pushstring(L, "Length");
			LuaDLL.lua_pushstdcallcfunction(L, ArrayLength);
			LuaDLL.lua_rawset(L, -3);
			LuaDLL.lua_settop(L, 0);
		}

		static int Ref(IntPtr L, LuaCSFunction f)
		{
			LuaDLL.lua_pushstdcallcfunction(L, f);
			return LuaDLL.luaL_ref(L, REG);
		}

		static void SetRef(IntPtr L, string key, int reference)
		{
			LuaDLL.lua_pushstring(L, key);
			LuaDLL.lua_rawgeti(L, REG, reference);
			LuaDLL.lua_rawset(L, -3);
		}

		/// <summary>
		/// Pushes the metatable of type t, made on first use with the base type's as its fallback.
		/// </summary>
		public void PushMetatable(IntPtr L, Type t)
		{
			int reference;
			if (metatables.TryGetValue(t, out reference))
			{
				LuaDLL.lua_rawgeti(L, REG, reference);
				return;
			}
			LuaDLL.lua_createtable(L, 0, 8);
			LuaDLL.lua_pushstring(L, ".clr");
			LuaDLL.lua_pushboolean(L, true);
			LuaDLL.lua_rawset(L, -3);
			foreach (string key in new[] { ".get", ".set" })
			{
				LuaDLL.lua_pushstring(L, key);
				LuaDLL.lua_createtable(L, 0, 0);
				LuaDLL.lua_rawset(L, -3);
			}
			SetRef(L, "__index", indexRef);
			SetRef(L, "__newindex", newIndexRef);
			SetRef(L, "__gc", gcRef);
			SetRef(L, "__tostring", toStringRef);
			if (t.BaseType == null)
			{
				SetRef(L, "__eq", eqRef);
			}
			else
			{
				// Lua only calls __eq when both sides hold the very same function, so it is shared.
				PushMetatable(L, t.BaseType);
				LuaDLL.lua_pushstring(L, "__eq");
				LuaDLL.lua_pushstring(L, "__eq");
				LuaDLL.lua_rawget(L, -3);
				LuaDLL.lua_rawset(L, -4);
				LuaDLL.lua_setmetatable(L, -2);
			}
			LuaDLL.lua_pushvalue(L, -1);
			metatables[t] = LuaDLL.luaL_ref(L, REG);
		}

		public void PushObject(IntPtr L, object o)
		{
			if (o == null)
			{
				LuaDLL.lua_pushnil(L);
				return;
			}
			int id;
			if (backMap.TryGetValue(o, out id))
			{
				LuaDLL.lua_rawgeti(L, REG, cacheRef);
				LuaDLL.lua_rawgeti(L, -1, id);
				LuaDLL.lua_remove(L, -2);
				if (LuaDLL.lua_type(L, -1) == LuaTypes.LUA_TUSERDATA)
				{
					return;
				}
				LuaDLL.lua_pop(L, 1);
			}
			else
			{
				id = ++nextId;
				objects[id] = o;
				backMap[o] = id;
			}
			Marshal.WriteInt32(LuaDLL.lua_newuserdata(L, (UIntPtr)4), id);
			PushMetatable(L, o.GetType());
			LuaDLL.lua_setmetatable(L, -2);
			LuaDLL.lua_rawgeti(L, REG, cacheRef);
			LuaDLL.lua_pushvalue(L, -2);
			LuaDLL.lua_rawseti(L, -2, id);
			LuaDLL.lua_pop(L, 1);
		}

		public object GetObject(IntPtr L, int index)
		{
			object o;
			objects.TryGetValue(LuaDLL.luanet_rawnetobj(L, index), out o);
			return o;
		}

		/// <summary>
		/// Pushes a value by its runtime type: numbers, strings, booleans and Lua references as
		/// themselves, vectors, quaternions and colours as tables of their fields, a destroyed Unity object as nil,
		/// anything else as userdata.
		/// </summary>
		public void PushVar(IntPtr L, object o)
		{
			switch (o)
			{
				case null: LuaDLL.lua_pushnil(L); break;
				case string s: LuaDLL.lua_pushstring(L, s); break;
				case bool b: LuaDLL.lua_pushboolean(L, b); break;
				case char c: LuaDLL.lua_pushnumber(L, c); break;
				case IntPtr p: LuaDLL.lua_pushlightuserdata(L, p); break;
				case LuaBase r: r.Push(L); break;
				case UnityEngine.Object u: PushObject(L, u == null ? null : u); break;
				default:
					string names;
					if (valueFields.TryGetValue(o.GetType(), out names))
					{
						LuaDLL.lua_createtable(L, 0, names.Length);
						foreach (char name in names)
						{
							LuaDLL.lua_pushstring(L, name.ToString());
							LuaDLL.lua_pushnumber(L, (float)o.GetType().GetField(name.ToString()).GetValue(o));
							LuaDLL.lua_rawset(L, -3);
						}
					}
					else if (o.GetType().IsPrimitive)
					{
						LuaDLL.lua_pushnumber(L, Convert.ToDouble(o));
					}
					else
					{
						PushObject(L, o);
					}
					break;
			}
		}

		/// <summary>
		/// Reads a table with the named fields of a vector, quaternion or colour (t), or null for
		/// anything else; a missing field is 0, a missing alpha 1.
		/// </summary>
		public object GetValue(IntPtr L, int index, Type t)
		{
			if (LuaDLL.lua_type(L, index) != LuaTypes.LUA_TTABLE)
			{
				return null;
			}
			object v = Activator.CreateInstance(t);
			foreach (char name in valueFields[t])
			{
				LuaDLL.lua_pushstring(L, name.ToString());
				LuaDLL.lua_rawget(L, index < 0 ? index - 1 : index);
				bool isNumber = LuaDLL.lua_type(L, -1) == LuaTypes.LUA_TNUMBER;
				t.GetField(name.ToString()).SetValue(v, isNumber ? (float)LuaDLL.lua_tonumber(L, -1) : name == 'a' ? 1f : 0f);
				LuaDLL.lua_pop(L, 1);
			}
			return v;
		}

		/// <summary>
		/// Reads any Lua value: a number as double, a table or function as a reference to it.
		/// </summary>
		public object GetVar(IntPtr L, int index)
		{
			switch (LuaDLL.lua_type(L, index))
			{
				case LuaTypes.LUA_TNUMBER: return LuaDLL.lua_tonumber(L, index);
				case LuaTypes.LUA_TSTRING: return LuaDLL.lua_tostring(L, index);
				case LuaTypes.LUA_TBOOLEAN: return LuaDLL.lua_toboolean(L, index);
				case LuaTypes.LUA_TTABLE: return getTable(L, index);
				case LuaTypes.LUA_TFUNCTION: return GetFunction(L, index);
				case LuaTypes.LUA_TUSERDATA: return GetObject(L, index);
				case LuaTypes.LUA_TLIGHTUSERDATA: return LuaDLL.lua_touserdata(L, index);
				default: return null;
			}
		}

		public LuaTable getTable(IntPtr luaState, int index)
		{
			LuaDLL.lua_pushvalue(luaState, index);
			return new LuaTable(LuaDLL.luaL_ref(luaState, REG), state);
		}

		public LuaFunction GetFunction(IntPtr L, int index)
		{
			LuaDLL.lua_pushvalue(L, index);
			return new LuaFunction(LuaDLL.luaL_ref(L, REG), state);
		}

		/// <summary>
		/// Takes the values above oldTop off the stack.
		/// </summary>
		public object[] PopValues(IntPtr L, int oldTop)
		{
			object[] values = new object[LuaDLL.lua_gettop(L) - oldTop];
			for (int i = 0; i < values.Length; i++)
			{
				values[i] = GetVar(L, oldTop + i + 1);
			}
			LuaDLL.lua_settop(L, oldTop);
			return values;
		}

		/// <summary>
		/// __gc: the object is forgotten unless a newer userdata for it was made meanwhile.
		/// </summary>
		int Collect(IntPtr L)
		{
			int id = LuaDLL.luanet_rawnetobj(L, 1);
			LuaDLL.lua_rawgeti(L, REG, cacheRef);
			LuaDLL.lua_rawgeti(L, -1, id);
			object o;
			if (LuaDLL.lua_type(L, -1) == LuaTypes.LUA_TNIL && objects.TryGetValue(id, out o))
			{
				objects.Remove(id);
				backMap.Remove(o);
			}
			return 0;
		}

		int Equal(IntPtr L)
		{
			object a = GetObject(L, 1);
			object b = GetObject(L, 2);
			LuaDLL.lua_pushboolean(L, a is UnityEngine.Object ? (UnityEngine.Object)a == (b as UnityEngine.Object) : Equals(a, b));
			return 1;
		}

		int ToText(IntPtr L)
		{
			object o = GetObject(L, 1);
			LuaDLL.lua_pushstring(L, o == null ? "null" : o.ToString());
			return 1;
		}

		int ArrayItem(IntPtr L)
		{
			PushVar(L, ((Array)GetObject(L, 1)).GetValue((int)LuaDLL.lua_tonumber(L, 2)));
			return 1;
		}

		int ArrayLength(IntPtr L)
		{
			LuaDLL.lua_pushnumber(L, ((Array)GetObject(L, 1)).Length);
			return 1;
		}
	}
}
