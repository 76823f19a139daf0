// Stand-in for the Unity engine: UnityEngine.Object (identity, fake null after destruction, Destroy, Instantiate with deep copy).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("NGUI")]

namespace UnityEngine
{
	public class Object
	{
		static int s_nextId;
		int m_id = ++s_nextId;
		internal string m_name = "";
		internal bool destroyed;

		public string name
		{
			get { GameObject go = Owner; return go != null ? go.m_name : m_name; }
			set { GameObject go = Owner; if (go != null) go.m_name = value; else m_name = value; }
		}

		GameObject Owner { get { Component c = this as Component; return c != null ? c.m_gameObject : null; } }

		public int GetInstanceID() { return m_id; }

		public override string ToString() { return destroyed ? "null" : name + " (" + GetType().FullName + ")"; }

		// Destroys at once; GameObject and Component send OnDisable/OnDestroy first.
		internal virtual void DestroyNow() { destroyed = true; }

		public static void Destroy(Object obj)
		{
			if (obj != null)
				PlayerLoop.s_pendingDestroy.Add(obj);
		}

		public static void DestroyImmediate(Object obj)
		{
			if (obj != null)
				obj.DestroyNow();
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? target.Owner;
			// Unity applies this only to root objects and warns otherwise, but this stub marks the
			// root of whatever hierarchy the target is in.
			if (go != null)
				go.transform.root.gameObject.keepOnLoad = true;
		}

		// Copies a GameObject's hierarchy into the scene, with the
		// serialized fields of every component; references into the copied hierarchy point at the copies.
		public static Object Instantiate(Object original)
		{
			if (original == null)
				throw new ArgumentException("The Object you want to instantiate is null.");
			var map = new Dictionary<Object, Object>();
			// Unity can instantiate any Object, such as a component or a material, but this stub
			// takes only a GameObject, and anything else fails this cast.
			GameObject source = (GameObject)original;
			GameObject root = CloneTree(source, null, map);
			foreach (KeyValuePair<Object, Object> pair in map)
			{
				Behaviour b = pair.Key as Behaviour;
				if (b != null)
					((Behaviour)pair.Value).m_enabled = b.m_enabled;
				if (pair.Key is Component && !(pair.Key is Transform))
					CopyFields(pair.Key, pair.Value, map, 0);
			}
			root.transform.m_localPosition = source.transform.position;
			root.transform.m_localRotation = source.transform.rotation;
			root.m_name = source.m_name + "(Clone)";
			root.isAsset = false;
			if (root.activeInHierarchy)
				root.Activate();
			return root;
		}

		static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject go = new GameObject(src.m_name, parent == null);
			go.m_active = src.m_active;
			go.layer = src.layer;
			Transform t = go.transform, s = src.transform;
			t.m_localPosition = s.m_localPosition;
			t.m_localRotation = s.m_localRotation;
			t.m_localScale = s.m_localScale;
			if (parent != null)
			{
				t.m_parent = parent;
				parent.m_children.Add(t);
			}
			map[src] = go;
			map[s] = t;
			foreach (Component c in src.m_components)
				if (!(c is Transform) && !c.destroyed)
					map[c] = go.Create(c.GetType());
			foreach (Transform child in s.m_children)
				CloneTree(child.gameObject, t, map);
			return go;
		}

		// Unity serializes public and [SerializeField] fields of scripts; the stand-ins keep engine state in
		// fields of any visibility, so theirs are copied unless marked [NonSerialized].
		static void CopyFields(object src, object dst, Dictionary<Object, Object> map, int depth)
		{
			for (Type t = src.GetType(); t != null && t != typeof(Object) && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				string asm = t.Assembly.GetName().Name;
				bool standIn = asm == "UnityEngine" || asm == "NGUI";
				foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
				{
					if (f.IsDefined(typeof(NonSerializedAttribute), false) || typeof(Delegate).IsAssignableFrom(f.FieldType))
						continue;
					if (f.IsPublic || standIn || f.IsDefined(typeof(SerializeField), true))
						f.SetValue(dst, CopyValue(f.GetValue(src), map, depth));
				}
			}
		}

		static object CopyValue(object v, Dictionary<Object, Object> map, int depth)
		{
			if (v == null)
				return null;
			Object o = v as Object;
			if (o != null)
			{
				Object mapped;
				return map.TryGetValue(o, out mapped) ? mapped : o;
			}
			Type t = v.GetType();
			if (t.IsValueType || v is string || depth > 7)
				return v;
			Array a = v as Array;
			if (a != null)
			{
				Array copy = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++)
					copy.SetValue(CopyValue(a.GetValue(i), map, depth + 1), i);
				return copy;
			}
			if (v is IList && t.IsGenericType)
			{
				IList copy = (IList)Activator.CreateInstance(t);
				foreach (object e in (IList)v)
					copy.Add(CopyValue(e, map, depth + 1));
				return copy;
			}
			if (t.IsDefined(typeof(SerializableAttribute), false) && t.Assembly != typeof(object).Assembly)
			{
				object copy = RuntimeHelpers.GetUninitializedObject(t);
				CopyFields(v, copy, map, depth + 1);
				return copy;
			}
			// A reference to any other class is handed to the copy unchanged, whereas Unity does
			// not serialize fields of such types and would not carry the reference over.
			return v;
		}

		static bool IsNull(Object o)
		{
			return (object)o == null || o.destroyed;
		}

		public static implicit operator bool(Object exists)
		{
			return !IsNull(exists);
		}

		public static bool operator ==(Object x, Object y)
		{
			bool xNull = IsNull(x), yNull = IsNull(y);
			return xNull || yNull ? xNull && yNull : ReferenceEquals(x, y);
		}

		public static bool operator !=(Object x, Object y)
		{
			return !(x == y);
		}
	}

	// Marks a private field of a script as serialized, so Instantiate copies it.
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute
	{
	}
}
