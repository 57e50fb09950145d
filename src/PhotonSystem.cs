/*
 * Starts connecting on creation and refreshes every room entry each frame, along with the joined
 * room's player count. Server, lobby and room progress are exposed as status values that Photon
 * callbacks advance. Callers poll those statuses after joinRoom or leftRoom, and register shared
 * PhotonGameObjects by key.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Photon通信管理クラス.
/// サーバー接続とロビー入室、8つのルーム(各2人)の情報、ルームの入退室、ルーム内のPhotonGameObjectを管理する
/// </summary>
public class PhotonSystem : Photon.PunBehaviour {

	// サーバー接続状態
	public enum CONNECT_SERVER_STATUS {
		NULL,
		CONNECT,
		SUCCESS,
		ERROR,
	};

	// ロビー入室状態
	public enum JOIN_LOBBY_STATUS {
		NULL,
		JOIN,
		SUCCESS,
	};

	// ルーム入室状態
	public enum JOIN_ROOM_STATUS {
		NULL,
		JOIN,
		SUCCESS,
		ERROR,
	};

	private const int ROOM_NUM = 8;					// ルーム数
	private const byte ROOM_PLAYER_MAX = 2;			// ルームの最大人数

	public PhotonGameObject myPlayer;				// 自分のプレイヤー
	public int playerCnt;							// ルーム内の人数

	private CONNECT_SERVER_STATUS serverStatus;
	private JOIN_LOBBY_STATUS lobbyStatus;
	private JOIN_ROOM_STATUS roomStatus;
	private List<PhotonRoom> roomList = new List<PhotonRoom>();
	private Dictionary<string, PhotonGameObject> objectMap = new Dictionary<string, PhotonGameObject>();

	public static PhotonSystem create(string version) {
		GameObject obj = new GameObject("PhotonSystem");
		PhotonSystem system = obj.AddComponent<PhotonSystem>();
		system.init(version);
		return system;
	}

	private void init(string version) {
		for (int i = 0; i < ROOM_NUM; i++) {
			// Room entry i is stored at list index i, so getRoomInfoById and joinRoom accept 0 to
			// 7; other values throw ArgumentOutOfRangeException.
			roomList.Add(PhotonRoom.create(i, ROOM_PLAYER_MAX));
		}

		// 接続するとロビーにも入る
		serverStatus = CONNECT_SERVER_STATUS.CONNECT;
		lobbyStatus = JOIN_LOBBY_STATUS.JOIN;
		PhotonNetwork.ConnectUsingSettings(version);
	}

	void Update () {
		// ルーム情報の更新
		foreach (PhotonRoom room in roomList) {
			room.update();
		}
		// Zero whenever no room is joined.
		playerCnt = (PhotonNetwork.room != null) ? PhotonNetwork.room.playerCount : 0;
	}

	void OnDestroy () {
		PhotonNetwork.Disconnect();
	}

	public CONNECT_SERVER_STATUS getServerStatus () {
		return serverStatus;
	}

	public JOIN_LOBBY_STATUS getLobbyStatus () {
		return lobbyStatus;
	}

	public JOIN_ROOM_STATUS getRoomStatus () {
		return roomStatus;
	}

	public List<PhotonRoom> getRoomInfoList () {
		return roomList;
	}

	public PhotonRoom getRoomInfoById (int index) {
		return roomList[index];
	}

	public void joinRoom (int index) {
		// JOIN is set before the request, so OnJoinedRoom or OnPhotonJoinRoomFailed can then move
		// it on to SUCCESS or ERROR.
		roomStatus = JOIN_ROOM_STATUS.JOIN;
		roomList[index].joinRoom();
	}

	public void leftRoom () {
		// 退室で自分と相手のPhotonGameObjectは消える
		PhotonNetwork.LeaveRoom();
		// Status and count reset at once, without waiting for a leave callback.
		roomStatus = JOIN_ROOM_STATUS.NULL;
		playerCnt = 0;
	}

	public void addObject (string key, PhotonGameObject obj) {
		// Indexer assignment replaces any object already stored under the same key.
		objectMap[key] = obj;
	}

	public void removeObject (PhotonGameObject obj) {
		foreach (KeyValuePair<string, PhotonGameObject> pair in objectMap) {
			if (pair.Value == obj) {
				objectMap.Remove(pair.Key);
				// Returning right after Remove ends the enumeration before the changed dictionary
				// is stepped again; only the first entry holding obj is removed.
				return;
			}
		}
	}

	public List<PhotonGameObject> getObjectList () {
		// A copy, so callers can add or remove objects while iterating it.
		return new List<PhotonGameObject>(objectMap.Values);
	}

	public override void OnConnectedToPhoton () {
		serverStatus = CONNECT_SERVER_STATUS.SUCCESS;
	}

	public override void OnJoinedLobby () {
		lobbyStatus = JOIN_LOBBY_STATUS.SUCCESS;
	}

	public override void OnJoinedRoom () {
		// 入室完了を知らせる前に自分のプレイヤーを作る
		myPlayer = PhotonGameObject.create();
		roomStatus = JOIN_ROOM_STATUS.SUCCESS;
	}

	public override void OnPhotonJoinRoomFailed (object[] codeAndMsg) {
		roomStatus = JOIN_ROOM_STATUS.ERROR;
	}

	public override void OnDisconnectedFromPhoton () {
		serverStatus = CONNECT_SERVER_STATUS.ERROR;
	}
}
