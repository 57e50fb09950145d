using UnityEngine;

/// <summary>
/// Defines the OnPhotonSerializeView callback. This interface is IMPORTANT.
/// </summary>
/// \ingroup publicApi
public interface IPunObservable
{
    /// <summary>
    /// Called by PUN several times per second, so that your script can write and read synchronization data for the PhotonView.
    /// </summary>
    /// \ingroup publicApi
    void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info);
}
