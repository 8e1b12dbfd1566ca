// Stand-in for Unity's Instantiate copying: the hierarchy, every component and its field values.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	static class Cloner
	{
		static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

		// References into the copied hierarchy point at the copy's own parts; other objects stay shared.
		// Arrays, lists and [Serializable] classes of the game are copied; delegates are not.
		internal static Object Clone(Object original, bool place, Vector3 position, Quaternion rotation)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject source = original as GameObject;
			if (source == null && original is Component) source = ((Component)original).gameObject;
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			if (source == null)
			{
				Object asset = (Object)CopyPlain(original, map);
				asset.name = original.name + "(Clone)";
				return asset;
			}
			GameObject copy;
			Engine.building++;
			try
			{
				List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
				copy = CopyTree(source, null, map, pairs);
				copy.name = source.name + "(Clone)";
				copy.transform.lp = place ? position : source.transform.position;
				copy.transform.lr = place ? rotation : source.transform.rotation;
				foreach (KeyValuePair<Component, Component> p in pairs) CopyFields(p.Key, p.Value, map);
			}
			finally
			{
				Engine.building--;
				Transform.version++;
			}
			Engine.Sync(copy);
			return original is GameObject ? copy : (Object)map[original];
		}

		static GameObject CopyTree(GameObject src, Transform parent, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> pairs)
		{
			GameObject go = new GameObject(src.name);
			go.tag = src.tag;
			go.activeFlag = src.activeFlag;
			map[src] = go;
			map[src.transform] = go.transform;
			go.transform.lp = src.transform.lp;
			go.transform.lr = src.transform.lr;
			go.transform.ls = src.transform.ls;
			if (parent != null)
			{
				go.transform.parentTransform = parent;
				parent.children.Add(go.transform);
			}
			foreach (Component c in src.components)
			{
				if (c is Transform || c.destroyed) continue;
				Component cc = (Component)Activator.CreateInstance(c.GetType(), true);
				go.Attach(cc);
				map[c] = cc;
				pairs.Add(new KeyValuePair<Component, Component>(c, cc));
			}
			foreach (Transform child in src.transform.children) CopyTree(child.owner, go.transform, map, pairs);
			return go;
		}

		static void CopyFields(object src, object dst, Dictionary<object, object> map)
		{
			foreach (FieldInfo f in Fields(src.GetType())) f.SetValue(dst, Map(f.GetValue(src), map));
		}

		// Every instance field down the class chain, without the engine's own bookkeeping, [NonSerialized] fields
		// and delegates.
		static FieldInfo[] Fields(Type type)
		{
			FieldInfo[] fields;
			if (fieldCache.TryGetValue(type, out fields)) return fields;
			List<FieldInfo> list = new List<FieldInfo>();
			for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
			{
				if (t == typeof(Object) || t == typeof(Component) || t == typeof(MonoBehaviour) || t == typeof(Transform) || t == typeof(GameObject)) continue;
				// Private fields are copied too, unless they are marked [NonSerialized]. Unity
				// copies only public and [SerializeField] fields and leaves other private fields
				// at their initial values.
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
#pragma warning disable SYSLIB0050
					if (f.IsNotSerialized || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
#pragma warning restore SYSLIB0050
					list.Add(f);
				}
			}
			fields = list.ToArray();
			fieldCache[type] = fields;
			return fields;
		}

		static object Map(object value, Dictionary<object, object> map)
		{
			if (value == null) return null;
			Type type = value.GetType();
			if (type.IsValueType || value is string) return value;
			object known;
			if (map.TryGetValue(value, out known)) return known;
			if (value is Object || value is Delegate) return value;
			Array array = value as Array;
			if (array != null)
			{
				Type element = type.GetElementType();
				if (element.IsValueType || element == typeof(string)) return array.Clone();
				Array copy = Array.CreateInstance(element, array.Length);
				map[value] = copy;
				for (int i = 0; i < array.Length; i++) copy.SetValue(Map(array.GetValue(i), map), i);
				return copy;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList copy = (IList)Activator.CreateInstance(type);
				map[value] = copy;
				foreach (object item in (IList)value) copy.Add(Map(item, map));
				return copy;
			}
			if (Attribute.IsDefined(type, typeof(SerializableAttribute)) && !IsFramework(type)) return CopyPlain(value, map);
			return value;
		}

		static object CopyPlain(object value, Dictionary<object, object> map)
		{
			Type type = value.GetType();
			bool hasDefault = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null;
			object copy = hasDefault ? Activator.CreateInstance(type, true) : RuntimeHelpers.GetUninitializedObject(type);
			// An object reached through two fields becomes one shared copy here. Unity's
			// serializer, without [SerializeReference], gives each field its own copy.
			map[value] = copy;
			CopyFields(value, copy, map);
			return copy;
		}

		static bool IsFramework(Type type)
		{
			string ns = type.Namespace ?? "";
			return ns == "System" || ns.StartsWith("System.") || ns.StartsWith("Microsoft.");
		}
	}
}
