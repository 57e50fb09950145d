/*
 * Describes one numbered Photon room whose name is the decimal form of its ID. update refreshes
 * Count from the lobby room list and falls back to 0 when no listed room has that name. joinRoom
 * joins that room, or creates it as open and visible with CountMax players.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class PhotonRoom
{
    public int ID;

    public string Name;

    public int Count;

    public byte CountMax;

    public PhotonRoom()
    {

    }

    void Start()
    {
    }

    void Update()
    {

    }

    public static PhotonRoom create(int id, byte maxPlayer)
    {
        PhotonRoom r = new PhotonRoom();
        r.ID = id;
        r.Name = "" + id;
        r.Count = 0;
        r.CountMax = maxPlayer;
        return r;
    }
    public void update()
    {
        updateRoomInfo();
    }

    private void updateRoomInfo()
    {
        var targetRoom = PhotonNetwork.GetRoomList().ToList().Find(r => r.name == Name);
        if (targetRoom != null)
        {
            this.Count = targetRoom.playerCount;
        }
        else
        {
            this.Count = 0;
        }
    }

    public void joinRoom()
    {
        RoomOptions options = new RoomOptions();
        options.isOpen = true;
        options.isVisible = true;
        options.maxPlayers = CountMax;
        PhotonNetwork.JoinOrCreateRoom(Name, options, new TypedLobby());
    }
}
