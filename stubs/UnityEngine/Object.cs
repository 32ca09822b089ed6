// Stand-in for Unity's UnityEngine.Object: names, destroyed-is-null comparison, Destroy,
// DontDestroyOnLoad, Instantiate (deep copy of a GameObject tree, main thread only) and FindObject(s)OfType.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		string m_name = "";
		internal bool m_destroyed;

		public virtual string name { get { return m_name; } set { m_name = value; } }

		/// <summary>
		/// Gives the name alone, where Unity's ToString adds the type in parentheses after it.
		/// </summary>
		public override string ToString() { return name; }

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.m_destroyed; }

		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public static implicit operator bool(Object o) { return !IsNull(o); }

		public override bool Equals(object other) { return other is Object o ? this == o : other == null && IsNull(this); }

		public override int GetHashCode() { return base.GetHashCode(); }

		public static void Destroy(Object obj)
		{
			if (IsNull(obj)) return;
			Engine.Destroy(obj);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go != null) go.transform.root.gameObject.m_keep = true;
		}

		public static T Instantiate<T>(T original) where T : Object
		{
			return (T)Instantiate((Object)original);
		}

		public static Object Instantiate(Object original)
		{
			if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			// Off the main thread this throws InvalidOperationException, where Unity throws
			// UnityException.
			if (System.Threading.Thread.CurrentThread != Engine.s_mainThread) throw new InvalidOperationException("Instantiate can only be called from the main thread.");
			GameObject source = original as GameObject ?? (original as Component)?.gameObject;
			// For an object that is neither a GameObject nor a Component, the copy is a shallow
			// member copy that keeps the same name, where Unity adds "(Clone)" to it.
			if (source == null) return (Object)original.MemberwiseClone();
			var map = new Dictionary<Object, Object>();
			Engine.s_buildDepth++;
			GameObject copy;
			try
			{
				copy = CloneTree(source, null, map);
				foreach (var pair in map)
				{
					if (pair.Key is Component c && !(c is Transform)) CopyFields(c, (Component)pair.Value, map);
				}
				copy.name = source.name + "(Clone)";
			}
			finally
			{
				Engine.s_buildDepth--;
			}
			Engine.ProcessPending();
			return map[original];
		}

		static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
		{
			var go = new GameObject(src.name);
			go.m_activeSelf = src.m_activeSelf;
			map[src] = go;
			if (src.transform is RectTransform) go.AddComponent<RectTransform>();
			var t = go.transform;
			map[src.transform] = t;
			t.localPosition = src.transform.localPosition;
			t.localScale = src.transform.localScale;
			if (src.transform is RectTransform sr)
			{
				var r = (RectTransform)t;
				r.offsetMin = sr.offsetMin; r.offsetMax = sr.offsetMax; r.anchoredPosition = sr.anchoredPosition;
			}
			if (parent != null) t.SetParent(parent, false);
			foreach (var c in src.m_components)
			{
				if (c is Transform) continue;
				map[c] = go.AddComponent(c.GetType());
			}
			foreach (var child in src.transform.m_children) CloneTree(child.gameObject, t, map);
			return go;
		}

		// Copies the fields Unity would serialize (public or [SerializeField]) and the listeners of
		// events (as the scene's wiring); references into the copied tree are pointed at the copies,
		// and lists/arrays get new containers.
		static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
		{
			for (Type type = from.GetType(); type != null && type != typeof(Component); type = type.BaseType)
			{
				foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.GetValue(to) is Events.UnityEvent e) e.CopyFrom((Events.UnityEvent)f.GetValue(from), map);
					else if (Serialized(f)) f.SetValue(to, CopyValue(f.GetValue(from), map));
				}
			}
		}

		internal static bool Serialized(FieldInfo f)
		{
			if (f.IsStatic || f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false) || typeof(Delegate).IsAssignableFrom(f.FieldType)) return false;
			return f.IsPublic || f.IsDefined(typeof(SerializeField), true);
		}

		static object CopyValue(object value, Dictionary<Object, Object> map)
		{
			if (value is Object o) return map.TryGetValue(o, out var m) ? m : o;
			if (value is Array a)
			{
				var copy = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) copy.SetValue(CopyValue(a.GetValue(i), map), i);
				return copy;
			}
			if (value is IList l && value.GetType().IsGenericType)
			{
				var copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (var item in l) copy.Add(CopyValue(item, map));
				return copy;
			}
			// A plain serializable class instance is returned as is, so original and copy share
			// it, where Unity gives the copy its own.
			return value;
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			foreach (var c in Engine.LiveComponents()) if (c is T t) return t;
			return null;
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			var list = new List<T>();
			foreach (var c in Engine.LiveComponents()) if (c is T t) list.Add(t);
			return list.ToArray();
		}
	}
}
