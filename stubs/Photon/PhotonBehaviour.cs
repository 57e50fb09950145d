// Stand-in for Photon PUN classic's Photon.MonoBehaviour and Photon.PunBehaviour: the base classes that give a
// component its photonView and the PUN callbacks. Every PunBehaviour is registered when it is made, and
// PhotonNetwork calls the callbacks on those still alive.
namespace Photon
{
	public class MonoBehaviour : UnityEngine.MonoBehaviour
	{
		public PhotonView photonView { get { return GetComponent<PhotonView>(); } }
	}

	public class PunBehaviour : MonoBehaviour
	{
		public PunBehaviour()
		{
			PhotonNetwork.addCallbackTarget(this);
		}

		public virtual void OnConnectedToPhoton() { }
		public virtual void OnJoinedLobby() { }
		public virtual void OnJoinedRoom() { }
		public virtual void OnPhotonJoinRoomFailed(object[] codeAndMsg) { }
		public virtual void OnDisconnectedFromPhoton() { }
	}
}
