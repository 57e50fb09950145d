/// <summary>
/// Used in PhotonTransformView and PhotonTransformViewPositionModel to define what data gets serialized.
/// </summary>
public enum OnSerializeTransform
{
    /// <summary>
    /// Selects which transform data is written each sync.
    /// </summary>
    OnlyPosition,
    OnlyRotation,
    OnlyScale,
    PositionAndRotation,
    All
}
