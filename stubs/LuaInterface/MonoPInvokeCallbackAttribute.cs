// Stand-in for the ulua bridge: LuaInterface.MonoPInvokeCallbackAttribute (only the members the game calls).
using System;

namespace LuaInterface
{
	public sealed class MonoPInvokeCallbackAttribute : Attribute
	{
		public MonoPInvokeCallbackAttribute(Type t) { }
	}
}
