/// <summary>
/// Options for initial ownership of PhotonViews.
/// </summary>
public enum OwnershipOption
{
    /// <summary>Default ownership doesn't change on join / leave. Instead, join/leave of owner causes errors for RPCs and such.</summary>
    Fixed,

    /// <summary>New game objects can overrule existing owners, else the request fails.</summary>
    Takeover,

    /// <summary>Other clients can request ownership (becoming owner if current owner agrees).</summary>
    Request
}
