// Stand-in for the Unity engine's GameObject (no renderer): a named holder of components with an active flag.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal List<Component> m_components = new List<Component>();
		internal bool m_activeSelf = true;
		internal bool m_dontDestroy;
		public int layer;
		/// <summary>
		/// A writable public field here; in Unity transform is a read-only property.
		/// </summary>
		public Transform transform;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform();
			EngineHost.attach(this, transform);
			EngineHost.m_objects.Add(this);
		}

		public GameObject gameObject { get { return this; } }
		public bool activeInHierarchy
		{
			get { return m_activeSelf && !m_destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value) { EngineHost.setActive(this, value); }

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type componentType)
		{
			Component c = (Component)Activator.CreateInstance(componentType);
			EngineHost.attach(this, c);
			EngineHost.awake(c);
			return c;
		}

		public T GetComponent<T>() where T : class
		{
			foreach (Component c in m_components) if (c is T t && !c.m_destroyed) return t;
			return null;
		}
		public T[] GetComponents<T>() where T : class
		{
			List<T> list = new List<T>();
			foreach (Component c in m_components) if (c is T t && !c.m_destroyed) list.Add(t);
			return list.ToArray();
		}
		public T GetComponentInChildren<T>() where T : class
		{
			T[] all = GetComponentsInChildren<T>();
			return all.Length > 0 ? all[0] : null;
		}
		public T[] GetComponentsInChildren<T>() where T : class
		{
			List<T> list = new List<T>();
			collect(this, list);
			return list.ToArray();
		}
		static void collect<T>(GameObject go, List<T> list) where T : class
		{
			if (!go.activeInHierarchy) return;
			list.AddRange(go.GetComponents<T>());
			foreach (Transform child in go.transform.m_children) collect(child.gameObject, list);
		}

		public static GameObject Find(string name)
		{
			// Names are matched whole, so a name with '/' is not read as a hierarchy path as Unity
			// reads it.
			foreach (GameObject go in EngineHost.m_objects) if (go.name == name && go.activeInHierarchy) return go;
			return null;
		}
	}
}
