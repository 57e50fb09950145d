// Stand-in for Photon PUN classic's PhotonView: the network identity of an instantiated object (viewID, isMine).
// Its observed components are the components of its object that declare OnPhotonSerializeView.
using System.Reflection;

public class PhotonView : Photon.MonoBehaviour
{
	public int viewID;
	public bool isMine;

	internal void serialize(PhotonStream stream)
	{
		foreach (UnityEngine.MonoBehaviour component in GetComponents<UnityEngine.MonoBehaviour>())
		{
			MethodInfo method = component.GetType().GetMethod("OnPhotonSerializeView", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (method != null)
			{
				method.Invoke(component, new object[] { stream, new PhotonMessageInfo() });
			}
		}
	}
}
