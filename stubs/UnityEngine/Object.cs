// Stand-in for the Unity engine's Object (no renderer): name, Instantiate, Destroy, and the "fake null"
// comparison (a destroyed object compares equal to null).
using System;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		string m_name;
		internal bool m_destroyed;

		public virtual string name { get { return m_name; } set { m_name = value; } }

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = (object)a == null || a.m_destroyed;
			bool bNull = (object)b == null || b.m_destroyed;
			if (aNull || bNull) return aNull && bNull;
			return (object)a == (object)b;
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return o != null; }

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return EngineHost.instantiate(original, position, rotation); }
		public static T Instantiate<T>(T original) where T : Object { return (T)EngineHost.instantiate(original, null, null); }
		public static void Destroy(Object obj) { EngineHost.destroy(obj); }
		public static T FindObjectOfType<T>() where T : Object { return EngineHost.findObjects<T>().FirstOrDefault(); }
		public static T[] FindObjectsOfType<T>() where T : Object { return EngineHost.findObjects<T>().ToArray(); }
		/// <summary>
		/// A component throws InvalidCastException here; Unity accepts one and keeps its
		/// GameObject.
		/// </summary>
		public static void DontDestroyOnLoad(Object target) { ((GameObject)target).m_dontDestroy = true; }

		// copy for Instantiate
		internal virtual Object clone() { return (Object)MemberwiseClone(); }
		/// <summary>
		/// Just the name, where Unity appends the type in brackets.
		/// </summary>
		public override string ToString() { return m_destroyed ? "null" : name; }
	}
}
