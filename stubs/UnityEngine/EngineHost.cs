// Host-side driver of the Unity engine stand-in (the one API beyond Unity's own): registers scene builders,
// feeds a touch, and runs one frame (Start, Update, LateUpdate, coroutines, Destroy, scene load). It also holds
// the lifecycle the engine's Object, GameObject and Behaviour call into.
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class EngineHost
	{
		internal static List<GameObject> m_objects = new List<GameObject>();
		static List<Component> m_components = new List<Component>();
		static List<Object> m_destroyQueue = new List<Object>();
		static List<Coroutine> m_coroutines = new List<Coroutine>();
		static Dictionary<string, Action> m_scenes = new Dictionary<string, Action>();
		static Dictionary<(Type, string), MethodInfo> m_methods = new Dictionary<(Type, string), MethodInfo>();
		internal static string m_loadScene;
		static Vector3 m_touchPosition;
		static bool m_touchDown;

		public static void RegisterScene(string name, Action build) { m_scenes[name] = build; }

		public static void SetTouch(float x, float y, bool down)
		{
			m_touchPosition = new Vector3(x, y, 0);
			m_touchDown = down;
		}

		public static void RunFrame()
		{
			Input.apply(m_touchPosition, m_touchDown);
			List<Coroutine> coroutines = new List<Coroutine>(m_coroutines);
			for (int i = 0; i < m_components.Count; i++) start(m_components[i]);
			List<Component> list = m_components.OrderBy(executionOrder).ToList();
			// FixedUpdate runs exactly once per frame here, after Start, whereas Unity runs it on
			// a fixed timestep, zero or more times per frame.
			foreach (Component c in list) if (isRunning(c)) send(c, "FixedUpdate");
			foreach (Component c in list) if (isRunning(c)) { start(c); send(c, "Update"); }
			foreach (Component c in list) if (isRunning(c)) send(c, "LateUpdate");
			// Coroutines resume after LateUpdate here; Unity resumes those waiting on null or
			// WaitForSeconds after Update and before LateUpdate.
			foreach (Coroutine co in coroutines) advance(co);
			m_coroutines.RemoveAll(co => co.m_done);
			for (int i = 0; i < m_destroyQueue.Count; i++) destroyNow(m_destroyQueue[i]);
			m_destroyQueue.Clear();
			if (m_loadScene != null) loadScene();
			m_components.RemoveAll(c => c.m_destroyed);
			m_objects.RemoveAll(go => go.m_destroyed);
			Time.time += Time.deltaTime;
		}

		static void loadScene()
		{
			string name = m_loadScene;
			m_loadScene = null;
			foreach (GameObject go in new List<GameObject>(m_objects))
				if (go.transform.m_parent == null && !go.m_dontDestroy) destroyNow(go);
			// A name with no registered builder throws KeyNotFoundException here, after the old
			// scene has already been destroyed; Unity instead logs an error for a scene it cannot
			// load.
			m_scenes[name]();
		}

		// message dispatch: the most-derived declaration of a parameterless instance method, public or private
		static object send(Component c, string message)
		{
			Type type = c.GetType();
			MethodInfo method;
			if (!m_methods.TryGetValue((type, message), out method))
			{
				for (Type t = type; method == null && t != typeof(MonoBehaviour) && t != null; t = t.BaseType)
					method = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				m_methods[(type, message)] = method;
			}
			return method == null ? null : method.Invoke(c, BindingFlags.DoNotWrapExceptions, null, null, null);
		}

		// [DefaultExecutionOrder] first by its order, then the rest in creation order
		static int executionOrder(Component c)
		{
			DefaultExecutionOrder attribute = (DefaultExecutionOrder)Attribute.GetCustomAttribute(c.GetType(), typeof(DefaultExecutionOrder));
			return attribute == null ? 0 : attribute.order;
		}

		internal static List<T> findObjects<T>() where T : Object
		{
			// Only Behaviours are searched, so a Transform, Renderer, Collider or GameObject is
			// never found, unlike Unity, which also returns those on active objects.
			return m_components.Where(c => c is T && isRunning(c)).Cast<T>().ToList();
		}

		static bool isRunning(Component c)
		{
			return c is Behaviour b && !c.m_destroyed && c.m_awoken && b.m_enabled && c.gameObject.activeInHierarchy;
		}

		static void start(Component c)
		{
			if (c.m_started || !isRunning(c)) return;
			c.m_started = true;
			if (send(c, "Start") is IEnumerator routine) startCoroutine((MonoBehaviour)c, routine);
		}

		internal static void attach(GameObject go, Component c)
		{
			c.m_gameObject = go;
			go.m_components.Add(c);
			m_components.Add(c);
		}

		// Awake then OnEnable, once the object is active in the hierarchy
		internal static void awake(Component c)
		{
			if (c.m_awoken || !c.gameObject.activeInHierarchy) return;
			c.m_awoken = true;
			send(c, "Awake");
			if (c is Behaviour b && b.m_enabled && !c.m_destroyed) send(c, "OnEnable");
		}

		internal static void setActive(GameObject go, bool value)
		{
			if (go.m_activeSelf == value) return;
			bool before = go.activeInHierarchy;
			go.m_activeSelf = value;
			if (before != go.activeInHierarchy) activeChanged(go, !before);
		}

		static void activeChanged(GameObject go, bool active)
		{
			foreach (Component c in new List<Component>(go.m_components))
			{
				if (!c.m_awoken) awake(c);
				else if (c is Behaviour b && b.m_enabled) send(c, active ? "OnEnable" : "OnDisable");
			}
			foreach (Transform child in new List<Transform>(go.transform.m_children))
				if (child.gameObject.m_activeSelf) activeChanged(child.gameObject, active);
		}

		internal static void setEnabled(Behaviour b, bool value)
		{
			if (b.m_enabled == value) return;
			b.m_enabled = value;
			if (b.m_awoken && b.gameObject.activeInHierarchy) send(b, value ? "OnEnable" : "OnDisable");
		}

		internal static void destroy(Object obj)
		{
			if (obj != null) m_destroyQueue.Add(obj);
		}

		static void destroyNow(Object obj)
		{
			if (obj.m_destroyed) return;
			GameObject go = obj as GameObject;
			if (go != null)
			{
				foreach (Transform child in new List<Transform>(go.transform.m_children)) destroyNow(child.gameObject);
				foreach (Component c in new List<Component>(go.m_components)) destroyNow(c);
				if (go.transform.m_parent != null) go.transform.m_parent.m_children.Remove(go.transform);
			}
			else if (obj is Component c)
			{
				if (isRunning(c)) send(c, "OnDisable");
				if (c.m_awoken) send(c, "OnDestroy");
				c.m_gameObject.m_components.Remove(c);
			}
			obj.m_destroyed = true;
		}

		internal static Coroutine startCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine co = new Coroutine { m_owner = owner, m_routine = routine };
			m_coroutines.Add(co);
			resume(co);
			return co;
		}

		static void advance(Coroutine co)
		{
			if (co.m_done) return;
			if (co.m_owner.m_destroyed || !co.m_owner.gameObject.activeInHierarchy) { co.m_done = true; return; }
			if (co.m_wait > 0) { co.m_wait -= Time.deltaTime; if (co.m_wait > 0) return; }
			if (co.m_waitFor != null && !co.m_waitFor.m_done) return;
			co.m_waitFor = null;
			resume(co);
		}

		// runs the routine to its next yield: null or anything else waits a frame
		static void resume(Coroutine co)
		{
			if (!co.m_routine.MoveNext()) { co.m_done = true; return; }
			if (co.m_routine.Current is WaitForSeconds w) co.m_wait = w.m_seconds;
			else if (co.m_routine.Current is Coroutine other) co.m_waitFor = other;
		}

		// Object.Instantiate: a GameObject template gives an active clone with fresh components whose serialized
		// fields (public or [SerializeField]) are copied, references inside the template pointing to the clone
		internal static Object instantiate(Object original, Vector3? position, Quaternion? rotation)
		{
			GameObject template = original as GameObject;
			// A non-GameObject original, a Component included, comes back as a shallow copy of
			// itself; Unity clones a component's whole GameObject and returns the matching
			// component.
			if (template == null) return original.clone();
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject clone = cloneTree(template, map);
			clone.name = template.name + "(Clone)";
			// The clone is always made active here, while Unity keeps the template's active state.
			clone.m_activeSelf = true;
			foreach (KeyValuePair<Object, Object> pair in map)
				if (pair.Key is Component c) copyFields(c, (Component)pair.Value, map);
			if (position != null) clone.transform.position = position.Value;
			if (rotation != null) clone.transform.rotation = rotation.Value;
			awakeTree(clone);
			return clone;
		}

		static GameObject cloneTree(GameObject template, Dictionary<Object, Object> map)
		{
			GameObject clone = new GameObject(template.name);
			clone.m_activeSelf = template.m_activeSelf;
			clone.layer = template.layer;
			map[template] = clone;
			map[template.transform] = clone.transform;
			foreach (Component c in template.m_components)
			{
				if (c == template.transform) continue;
				Component copy = (Component)Activator.CreateInstance(c.GetType());
				attach(clone, copy);
				map[c] = copy;
			}
			foreach (Transform child in template.transform.m_children) cloneTree(child.gameObject, map).transform.SetParent(clone.transform);
			return clone;
		}

		static void copyFields(Component from, Component to, Dictionary<Object, Object> map)
		{
			for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsInitOnly && serialized(f.FieldType))
						f.SetValue(to, copyValue(f.GetValue(from), map));
				}
			}
			if (from is Behaviour b) ((Behaviour)to).m_enabled = b.m_enabled;
		}

		// the kinds of field Unity copies here: values, strings, engine objects, and arrays or lists of them
		static bool serialized(Type type)
		{
			if (type.IsArray) return serialized(type.GetElementType());
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) return serialized(type.GetGenericArguments()[0]);
			// Fields of [Serializable] class types fail this test and keep the new component's own
			// initial values, though Unity copies them.
			return type.IsValueType || type == typeof(string) || typeof(Object).IsAssignableFrom(type);
		}

		static object copyValue(object value, Dictionary<Object, Object> map)
		{
			if (value is Object o) return map.TryGetValue(o, out Object mapped) ? mapped : o;
			if (value is Array array)
			{
				Array copy = (Array)array.Clone();
				if (typeof(Object).IsAssignableFrom(array.GetType().GetElementType()))
					for (int i = 0; i < copy.Length; i++) copy.SetValue(copyValue(copy.GetValue(i), map), i);
				return copy;
			}
			if (value is IList list)
			{
				IList copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in list) copy.Add(copyValue(item, map));
				return copy;
			}
			return value;
		}

		static void awakeTree(GameObject go)
		{
			foreach (Component c in new List<Component>(go.m_components)) awake(c);
			foreach (Transform child in new List<Transform>(go.transform.m_children)) awakeTree(child.gameObject);
		}
	}
}
