// Stand-in for Photon PUN classic's RoomInfo, Room, RoomOptions and TypedLobby: a room of this process,
// holding the local player and the remote player that mirrors it.
public class RoomInfo
{
	public string name { get; protected set; }
	public int playerCount { get; protected set; }
}

public class Room : RoomInfo
{
	internal Room(string roomName)
	{
		name = roomName;
		// the local player and the remote one
		playerCount = 2;
	}
}

public class RoomOptions
{
	public bool isOpen;
	public bool isVisible;
	public byte maxPlayers;
}

public class TypedLobby
{
}
