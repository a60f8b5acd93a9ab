// Stand-in for the game engine's object copying behind Instantiate (not the real engine): copies a
// GameObject hierarchy with the serialisable fields of its components.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	static class Cloner
	{
		internal static Object Clone(Object original, Transform parent)
		{
			if (original is null || original.destroyed) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject source = original as GameObject ?? (original as Component)?.gameObject;
			if (source is null)
			{
				// An asset such as a TextAsset: a shallow copy.
				Object asset = original.ShallowCopy();
				asset.destroyQueued = false;
				asset.name = original.name + "(Clone)";
				return asset;
			}

			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			List<(Component, Component)> pairs = new List<(Component, Component)>();
			GameObject copy = CopyTree(source.transform, null, map, pairs);
			foreach ((Component from, Component to) in pairs) CopyFields(from, to, from.GetType(), map);

			copy.name = source.name + "(Clone)";
			if (parent is not null) copy.transform.Attach(parent);
			else
			{
				copy.transform.localPosition = source.transform.position;
				copy.transform.localScale = source.transform.WorldScale;
			}
			if (copy.activeInHierarchy) Engine.RefreshTree(copy);
			return map[original];
		}

		// Makes the objects and components of the copy (no messages, no fields yet).
		static GameObject CopyTree(Transform from, Transform parent, Dictionary<Object, Object> map, List<(Component, Component)> pairs)
		{
			GameObject source = from.gameObject;
			GameObject go = new GameObject(source.name);
			go.mActiveSelf = source.mActiveSelf;
			Transform t = go.transform;
			t.localPosition = from.localPosition;
			t.localScale = from.localScale;
			t.localEulerAngles = from.localEulerAngles;
			t.Attach(parent);
			map[source] = go;
			map[from] = t;
			foreach (Component c in source.components)
			{
				if (c is Transform || c.destroyed) continue;
				Component cc = Engine.CreateComponent(go, c.GetType());
				if (c is Behaviour b) ((Behaviour)cc).mEnabled = b.mEnabled;
				map[c] = cc;
				pairs.Add((c, cc));
			}
			foreach (Transform child in from.children) CopyTree(child, t, map, pairs);
			return go;
		}

		// Copies the serialisable fields declared on type and its bases (down to the engine's own
		// component classes for behaviours written in the game).
		static void CopyFields(object from, object to, Type type, Dictionary<Object, Object> map)
		{
			for (Type t = type; t is not null && t != typeof(object); t = t.BaseType)
			{
				if (t == typeof(MonoBehaviour) || t == typeof(Behaviour) || t == typeof(Component) || t == typeof(Object)) break;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (!IsSerialised(f)) continue;
					f.SetValue(to, Copy(f.GetValue(from), map));
				}
			}
		}

		static bool IsSerialised(FieldInfo f)
		{
			if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false)) return false;
			if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true)) return false;
			return IsSerialisableType(f.FieldType, true);
		}

		// Primitives, strings, enums, structs, engine objects, [Serializable] classes, and arrays
		// and lists of those (not of other arrays or lists).
		static bool IsSerialisableType(Type type, bool allowCollection)
		{
			if (typeof(Delegate).IsAssignableFrom(type)) return false;
			if (type.IsValueType || type == typeof(string) || typeof(Object).IsAssignableFrom(type)) return true;
			if (type.IsArray) return allowCollection && type.GetArrayRank() == 1 && IsSerialisableType(type.GetElementType(), false);
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				return allowCollection && IsSerialisableType(type.GetGenericArguments()[0], false);
			}
			// The game's own [Serializable] classes; the runtime's collections are not copied.
			return type.IsClass && !type.IsAbstract && type.Assembly != typeof(object).Assembly
				&& type.IsDefined(typeof(SerializableAttribute), false);
		}

		static object Copy(object value, Dictionary<Object, Object> map)
		{
			if (value is null) return null;
			if (value is Object obj) return map.TryGetValue(obj, out Object mapped) ? mapped : obj;
			Type type = value.GetType();
			if (type.IsValueType || value is string) return value;
			if (value is Array array)
			{
				Array copy = Array.CreateInstance(type.GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++) copy.SetValue(Copy(array.GetValue(i), map), i);
				return copy;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList list = (IList)value;
				IList copy = (IList)Activator.CreateInstance(type);
				foreach (object item in list) copy.Add(Copy(item, map));
				return copy;
			}
			object instance = NewInstance(type);
			CopyFields(value, instance, type, map);
			return instance;
		}

		static object NewInstance(Type type)
		{
			if (type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) is not null)
			{
				return Activator.CreateInstance(type, true);
			}
			return RuntimeHelpers.GetUninitializedObject(type);
		}
	}
}
