/// <summary>
/// Byte-backed lobby kinds with explicit values 0, 2 and 3; value 1 has no name.
/// </summary>
public enum LobbyType : byte
{
    Default = 0,

    SqlLobby = 2,

    AsyncRandomLobby = 3
}
