// Part of the stand-in for the engine: the base Object (identity, destroy, find, instantiate).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		static int lastId;
		int id = ++lastId;
		string objName;
		internal bool destroyed;
		public virtual string name { get { return objName; } set { objName = value; } }
		public int GetInstanceID() { return id; }
		public override string ToString() { return name + " (" + GetType().Name + ")"; }
		public override bool Equals(object o) { return o is Object other ? this == other : o == null && destroyed; }
		public override int GetHashCode() { return id; }
		public static bool operator ==(Object a, Object b)
		{
			bool an = (object)a == null || a.destroyed, bn = (object)b == null || b.destroyed;
			return an || bn ? an && bn : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return o != null; }

		public static void Destroy(Object o) { Destroy(o, 0f); }
		public static void Destroy(Object o, float t) { if (o != null) Engine.destroys.Add(new KeyValuePair<Object, float>(o, Time.time + t)); }

		public static Object FindObjectOfType(Type t) { return Found(t).FirstOrDefault(); }
		public static Object[] FindObjectsOfType(Type t)
		{
			Object[] found = Found(t).ToArray();
			Array a = Array.CreateInstance(t, found.Length);
			Array.Copy(found, a, found.Length);
			return a as Object[];
		}
		static IEnumerable<Object> Found(Type t)
		{
			foreach (GameObject go in Engine.scene)
			{
				if (!go.live) continue;
				if (t.IsInstanceOfType(go)) yield return go;
				foreach (Component c in go.components) if (t.IsInstanceOfType(c)) yield return c;
			}
		}

		public static Object Instantiate(Object o) { return Clone(o, null, null); }
		public static Object Instantiate(Object o, Vector3 position, Quaternion rotation) { return Clone(o, position, rotation); }
		static Object Clone(Object o, Vector3? position, Quaternion? rotation)
		{
			GameObject src = o as GameObject ?? (o as Component)?.gameObject;
			// An object that is neither a GameObject nor a Component is copied shallowly, so the
			// copy shares the original's reference fields (a Material's color and texture tables,
			// for one), whereas in Unity the instantiated copy is independent of the original.
			if (src == null) { Object n = (Object)o.MemberwiseClone(); n.id = ++lastId; return n; }
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject root = CloneTree(src, null, map);
			// Every instance field, private and non-serialized ones included, is copied down to
			// MonoBehaviour, unlike Unity, which copies only serialized fields and leaves the
			// others at their defaults.
			foreach (var pair in map.ToArray()) if (pair.Key is Component oc && !(oc is Transform)) CopyFields(oc, pair.Value, oc.GetType(), map);
			root.name = src.name + "(Clone)";
			root.transform.position = position ?? src.transform.position; root.transform.rotation = rotation ?? src.transform.rotation;
			Engine.WakeTree(root);
			return (Object)map[o];
		}
		static GameObject CloneTree(GameObject src, Transform parent, Dictionary<object, object> map)
		{
			GameObject go = new GameObject(src.name) { tag = src.tag, activeFlag = src.activeFlag };
			map[src] = go;
			Transform st = src.transform, t = go.transform;
			map[st] = t;
			t.localPosition = st.localPosition; t.localRotation = st.localRotation; t.localScale = st.localScale;
			if (parent != null) { t.parentT = parent; parent.children.Add(t); }
			foreach (Component c in src.components)
			{
				if (c is Transform) continue;
				Component n = (Component)Activator.CreateInstance(c.GetType(), true);
				n.owner = go;
				if (c is Behaviour b) ((Behaviour)n).isEnabled = b.isEnabled;
				go.components.Add(n);
				map[c] = n;
			}
			foreach (Transform ch in st.children) CloneTree(ch.gameObject, t, map);
			return go;
		}
		static void CopyFields(object from, object to, Type type, Dictionary<object, object> map)
		{
			for (Type t = type; t != null && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					f.SetValue(to, CloneValue(f.GetValue(from), map));
		}
		static object CloneValue(object v, Dictionary<object, object> map)
		{
			if (v == null || v is string || v.GetType().IsPrimitive || v.GetType().IsEnum) return v;
			if (map.TryGetValue(v, out object m)) return m;
			if (v is Object || v is Delegate) return v;
			Type t = v.GetType();
			if (v is Array a)
			{
				Array n = (Array)a.Clone();
				if (!t.GetElementType().IsPrimitive && a.Rank == 1) for (int i = 0; i < a.Length; i++) n.SetValue(CloneValue(a.GetValue(i), map), i);
				return n;
			}
			if (v is IList l && (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) || v is ArrayList))
			{
				IList n = (IList)Activator.CreateInstance(t);
				foreach (object e in l) n.Add(CloneValue(e, map));
				return n;
			}
			if (!t.IsDefined(typeof(SerializableAttribute), false) || t.Assembly == typeof(object).Assembly) return v;
			object c = t.IsValueType ? v : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
			if (!t.IsValueType) map[v] = c;
			for (Type b = t; b != null && b != typeof(object) && b != typeof(ValueType); b = b.BaseType)
				foreach (FieldInfo f in b.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					f.SetValue(c, CloneValue(f.GetValue(v), map));
			return c;
		}
	}
}
