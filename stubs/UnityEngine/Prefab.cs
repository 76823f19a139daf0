// Stand-in for the Unity engine's prefab and scene files: the plain text format of DESIGN.md, read into asset GameObjects.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	// One object a line, two spaces of indent a level: "Name: Type, Type" ('#' starts a comment line).
	// Then "Path/To/Object.Type.member = value" sets a field of that component.
	// A path starts at a root or below the first root.
	// Values: true/false, numbers, text, comma-separated numbers for
	// vectors, colours and plain classes, comma-separated items for arrays and lists, and for object references a path in the same
	// file (its GameObject, or its component of the member's type). A Material member takes a name: a material of that name, one
	// material a name in one file.
	internal static class Prefab
	{
		static readonly Dictionary<string, Type> s_types = new Dictionary<string, Type>();
		static readonly Dictionary<string, Material> s_materials = new Dictionary<string, Material>();
		const BindingFlags Members = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

		internal static List<GameObject> Parse(string text, string fileName)
		{
			var roots = new List<string>();
			var result = new List<GameObject>();
			var paths = new Dictionary<string, GameObject>();
			var stack = new List<string>();
			var parents = new List<GameObject>();
			s_materials.Clear();
			foreach (string raw in text.Split('\n'))
			{
				string line = raw.TrimEnd('\r', ' ', '\t');
				if (line.Trim().Length == 0 || line.TrimStart().StartsWith("#"))
					continue;
				int eq = line.IndexOf(" = ");
				if (eq >= 0)
				{
					Assign(line.Substring(0, eq).Trim(), line.Substring(eq + 3), roots, paths, fileName);
					continue;
				}
				int depth = Math.Min((line.Length - line.TrimStart(' ').Length) / 2, stack.Count);
				int colon = line.IndexOf(':');
				string name = (colon < 0 ? line : line.Substring(0, colon)).Trim();
				GameObject go = new GameObject(name, true);
				stack.RemoveRange(depth, stack.Count - depth);
				parents.RemoveRange(depth, parents.Count - depth);
				string path = depth == 0 ? name : stack[depth - 1] + "/" + name;
				if (depth > 0)
					go.transform.SetParent(parents[depth - 1].transform, false);
				else
				{
					roots.Add(path);
					result.Add(go);
				}
				stack.Add(path);
				parents.Add(go);
				if (!paths.ContainsKey(path))
					paths[path] = go;
				if (colon < 0)
					continue;
				foreach (string typeName in line.Substring(colon + 1).Split(','))
				{
					if (typeName.Trim().Length == 0)
						continue;
					Type t = FindType(typeName.Trim());
					if (t == null)
						Debug.LogError(fileName + ": no component type " + typeName.Trim());
					else if (t != typeof(Transform))
						go.AddComponent(t);
				}
			}
			return result;
		}

		static GameObject Find(string path, List<string> roots, Dictionary<string, GameObject> paths)
		{
			GameObject go;
			if (paths.TryGetValue(path, out go) || roots.Count > 0 && paths.TryGetValue(roots[0] + "/" + path, out go))
				return go;
			return null;
		}

		// "Path.Type.member": the object path ends at the first '.' after which a known type follows.
		static void Assign(string left, string value, List<string> roots, Dictionary<string, GameObject> paths, string fileName)
		{
			int dot = left.LastIndexOf('.');
			for (int i = left.IndexOf('.'); i >= 0 && i < dot; i = left.IndexOf('.', i + 1))
			{
				GameObject go = Find(left.Substring(0, i), roots, paths);
				string typeName = left.Substring(i + 1, dot - i - 1);
				Type t = FindType(typeName);
				if (go == null || t == null)
					continue;
				Component target = go.GetComponent(t);
				string member = left.Substring(dot + 1);
				if (target == null)
					break;
				try
				{
					SetMember(target, member, value, s => Find(s, roots, paths));
					return;
				}
				catch (Exception e)
				{
					Debug.LogError(fileName + ": " + left + " = " + value + ": " + e.Message);
					return;
				}
			}
			Debug.LogError(fileName + ": nothing to set for " + left);
		}

		static void SetMember(object target, string member, string value, Func<string, GameObject> find)
		{
			for (Type t = target.GetType(); t != null; t = t.BaseType)
			{
				FieldInfo f = t.GetField(member, Members);
				if (f != null)
				{
					f.SetValue(target, Convert(value, f.FieldType, find));
					return;
				}
			}
			throw new MissingMemberException(target.GetType().Name, member);
		}

		static object Convert(string value, Type type, Func<string, GameObject> find)
		{
			value = value.Trim();
			if (type == typeof(string))
				return value;
			if (type == typeof(bool))
				return value == "true";
			if (type.IsPrimitive)
				return System.Convert.ChangeType(double.Parse(value, CultureInfo.InvariantCulture), type, CultureInfo.InvariantCulture);
			string[] parts = value.Split(',');
			if (type.IsArray)
			{
				Array a = Array.CreateInstance(type.GetElementType(), parts.Length);
				for (int i = 0; i < parts.Length; i++)
					a.SetValue(Convert(parts[i], type.GetElementType(), find), i);
				return a;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList list = (IList)Activator.CreateInstance(type);
				foreach (string part in parts)
					list.Add(Convert(part, type.GetGenericArguments()[0], find));
				return list;
			}
			// A value type or a plain serializable class: its public fields in order.
			if (type.IsValueType || !typeof(Object).IsAssignableFrom(type) && type.GetConstructor(Type.EmptyTypes) != null)
			{
				object box = Activator.CreateInstance(type);
				FieldInfo[] fields = type.GetFields(BindingFlags.Instance | BindingFlags.Public).Where(f => f.FieldType.IsPrimitive || f.FieldType == typeof(string)).ToArray();
				for (int i = 0; i < parts.Length && i < fields.Length; i++)
					fields[i].SetValue(box, Convert(parts[i], fields[i].FieldType, find));
				return box;
			}
			if (type == typeof(Material))
			{
				Material mat;
				if (!s_materials.TryGetValue(value, out mat))
					s_materials[value] = mat = new Material((Shader)null) { name = value };
				return mat;
			}
			if (typeof(Object).IsAssignableFrom(type))
			{
				GameObject go = find(value);
				return typeof(Component).IsAssignableFrom(type) ? go.GetComponent(type) : go;
			}
			throw new NotSupportedException("no value of type " + type.Name);
		}

		// A component type by full or plain name, in the assemblies that build on the engine.
		internal static Type FindType(string name)
		{
			Type found;
			if (s_types.TryGetValue(name, out found))
				return found;
			foreach (Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
			{
				if (asm != typeof(Component).Assembly && !asm.GetReferencedAssemblies().Any(r => r.Name == "UnityEngine"))
					continue;
				Type[] types;
				try
				{
					types = asm.GetTypes();
				}
				catch (ReflectionTypeLoadException e)
				{
					types = e.Types.Where(t => t != null).ToArray();
				}
				found = types.FirstOrDefault(t => (t.FullName == name || t.Name == name) && typeof(Component).IsAssignableFrom(t) && !t.IsAbstract);
				if (found != null)
					return s_types[name] = found;
			}
			return null;
		}
	}
}
