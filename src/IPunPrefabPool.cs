using UnityEngine;
/// <summary>IPrunPrefabPool is used Register a custom Pool, which overrides Instantiate and Destroy.</summary>
/// <remarks>To use a custom prefab pool the pool must be registered by PhotonNetwork.PrefabPool = myPool;
/// If a pool is registered you should not use PhotonNetwork.RegisterPrefab as this would be ignored.
/// These methods might be called from a background thread (different than the Photon dispatch thread used else in Unity).
/// This is used for executing Photon Callbacks.
/// </remarks>
public interface IPunPrefabPool
{
    /// <summary>
    /// May be called off the Unity main thread, so implementations must not assume main-thread-only
    /// Unity API access is safe.
    /// </summary>
    GameObject Instantiate(string prefabId, Vector3 position, Quaternion rotation);
    /// <summary>
    /// Paired with Instantiate; objects created by the pool should be returned here instead of
    /// destroyed.
    /// </summary>
    void Destroy(GameObject gameObject);
}
