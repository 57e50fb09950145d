/// <summary>
/// Used in PhotonRigidBodyView to define what data gets serialized.
/// </summary>
public enum OnSerializeRigidBody
{
    /// <summary>
    /// Selects which rigidbody data is written each sync.
    /// </summary>
    OnlyVelocity,
    OnlyAngularVelocity,
    All
}
