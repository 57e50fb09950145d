// Stand-in for Photon PUN classic's PhotonStream and PhotonMessageInfo: the values one object writes in
// OnPhotonSerializeView, read back in the same order by its copy on the other player.
using System.Collections.Generic;

public class PhotonStream
{
	private List<object> data;
	private int currentItem;

	public bool isWriting { get; private set; }

	public PhotonStream(bool write, object[] incomingData)
	{
		isWriting = write;
		data = (incomingData == null) ? new List<object>() : new List<object>(incomingData);
	}

	public void SendNext(object obj)
	{
		data.Add(obj);
	}

	public object ReceiveNext()
	{
		return data[currentItem++];
	}

	public object[] ToArray()
	{
		return data.ToArray();
	}
}

public struct PhotonMessageInfo
{
}

// Photon's client namespace: the game imports it (src/AdsUtil.cs) and uses none of its members.
namespace ExitGames.Client.Photon
{
}
