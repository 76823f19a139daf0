// Stand-in for the Unity engine: the attributes scripts carry (HideInInspector, Range, RequireComponent, AddComponentMenu).
using System;

namespace UnityEngine
{
	public sealed class HideInInspector : Attribute
	{
	}

	public sealed class RangeAttribute : Attribute
	{
		public RangeAttribute(float min, float max) { }
	}

	// AddComponent adds the required component first when it is missing.
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0;

		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
	}

	public sealed class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName) { }
	}
}
