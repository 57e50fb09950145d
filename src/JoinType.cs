/// <summary>
/// An internal enum of four join kinds, numbered 0 to 3 by default.
/// </summary>
enum JoinType
{
    CreateRoom,
    JoinRoom,
    JoinRandomRoom,
    JoinOrCreateRoom
}
