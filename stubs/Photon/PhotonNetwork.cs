// Stand-in for Photon PUN classic's PhotonNetwork: no server. Connecting always succeeds and enters the lobby;
// the only room is the one the local player joins, and a second (remote) player is in it at once. The remote
// player mirrors the local one: for each object the local player instantiates it instantiates the same prefab,
// and each frame that copy reads what the local object wrote. Replies come as PunBehaviour callbacks on the
// next frame.
using System.Collections.Generic;
using UnityEngine;

public static class PhotonNetwork
{
	private const int LOCAL_ACTOR = 1;
	private const int REMOTE_ACTOR = 2;

	public static Room room { get; private set; }

	private static bool insideLobby;
	private static int lastUsedViewSubId;
	private static PhotonHandler handler;
	private static List<Photon.PunBehaviour> callbackTargetList = new List<Photon.PunBehaviour>();
	private static List<System.Action> dispatchList = new List<System.Action>();
	private static Dictionary<PhotonView, PhotonView> mirrorMap = new Dictionary<PhotonView, PhotonView>();

	public static bool ConnectUsingSettings(string gameVersion)
	{
		if (handler == null)
		{
			GameObject obj = new GameObject("PhotonMono");
			UnityEngine.Object.DontDestroyOnLoad(obj);
			handler = obj.AddComponent<PhotonHandler>();
		}
		dispatchList.Add(() =>
		{
			sendMonoMessage(target => target.OnConnectedToPhoton());
			joinedLobby();
		});
		return true;
	}

	public static void Disconnect()
	{
		// replies not yet delivered are lost with the connection
		dispatchList.Clear();
		leftRoomCleanup();
		insideLobby = false;
		dispatchList.Add(() => sendMonoMessage(target => target.OnDisconnectedFromPhoton()));
	}

	public static RoomInfo[] GetRoomList()
	{
		return (room != null) ? new RoomInfo[] { room } : new RoomInfo[0];
	}

	public static bool JoinOrCreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby)
	{
		if (!insideLobby)
		{
			return false;
		}
		insideLobby = false;
		dispatchList.Add(() =>
		{
			room = new Room(roomName);
			sendMonoMessage(target => target.OnJoinedRoom());
		});
		return true;
	}

	public static bool LeaveRoom()
	{
		if (room == null)
		{
			return false;
		}
		leftRoomCleanup();
		// back in the lobby, as PUN's autoJoinLobby does
		dispatchList.Add(joinedLobby);
		return true;
	}

	public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, byte group)
	{
		GameObject prefab = (GameObject)Resources.Load(prefabName);
		lastUsedViewSubId++;
		PhotonView view = instantiate(prefab, position, rotation, LOCAL_ACTOR);
		PhotonView remoteView = instantiate(prefab, position, rotation, REMOTE_ACTOR);
		remoteView.gameObject.AddComponent<RemotePlayer>();
		mirrorMap.Add(view, remoteView);
		return view.gameObject;
	}

	private static PhotonView instantiate(GameObject prefab, Vector3 position, Quaternion rotation, int actorNr)
	{
		PhotonView view = ((GameObject)UnityEngine.Object.Instantiate(prefab, position, rotation)).GetComponent<PhotonView>();
		view.viewID = actorNr * 1000 + lastUsedViewSubId;
		view.isMine = (actorNr == LOCAL_ACTOR);
		return view;
	}

	private static void joinedLobby()
	{
		insideLobby = true;
		sendMonoMessage(target => target.OnJoinedLobby());
	}

	private static void leftRoomCleanup()
	{
		foreach (KeyValuePair<PhotonView, PhotonView> views in mirrorMap)
		{
			UnityEngine.Object.Destroy(views.Key.gameObject);
			UnityEngine.Object.Destroy(views.Value.gameObject);
		}
		mirrorMap.Clear();
		room = null;
	}

	private static void sendMonoMessage(System.Action<Photon.PunBehaviour> callback)
	{
		callbackTargetList.RemoveAll(target => target == null);
		foreach (Photon.PunBehaviour target in callbackTargetList)
		{
			callback(target);
		}
	}

	internal static void addCallbackTarget(Photon.PunBehaviour target)
	{
		callbackTargetList.Add(target);
	}

	// PhotonHandler.Update: the replies of the calls made since the last frame
	internal static void dispatch()
	{
		List<System.Action> list = new List<System.Action>(dispatchList);
		dispatchList.Clear();
		foreach (System.Action action in list)
		{
			action();
		}
	}

	// PhotonHandler.LateUpdate: what each local object writes, its mirror reads, and the remote player answers
	internal static void serialize()
	{
		foreach (KeyValuePair<PhotonView, PhotonView> views in mirrorMap)
		{
			PhotonStream stream = new PhotonStream(true, null);
			views.Key.serialize(stream);
			views.Value.serialize(new PhotonStream(false, stream.ToArray()));
			views.Value.GetComponent<RemotePlayer>().answer();
		}
	}
}
