// Stand-in for Photon PUN classic's PhotonHandler: the hidden object, made on the first connect, whose frame
// delivers the pending callbacks (Update) and sends each local object's stream to its mirror (LateUpdate).
internal class PhotonHandler : UnityEngine.MonoBehaviour
{
	void Update()
	{
		PhotonNetwork.dispatch();
	}

	void LateUpdate()
	{
		PhotonNetwork.serialize();
	}
}
