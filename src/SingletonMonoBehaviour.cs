using UnityEngine;

/// <summary>
/// A component the scene holds once, reachable through Instance. Instance is the last one that
/// woke, and compares equal to null once that one is destroyed.
/// </summary>
public class SingletonMonoBehaviour<T> : MonoBehaviour where T : MonoBehaviour {

	private static T instance;

	public static T Instance {
		get {
			return instance;
		}
	}

	protected void Awake() {
		instance = this as T;
	}
}
