/*
 * Static slots for the shadow, model character and world-system prefabs.
 */
using UnityEngine;

public class ComPrefab3D {
	public static GameObject prefab_Shadow;
	public static GameObject prefab_ModelChara;

	public static GameObject prefab_WorldSystem;
}
