/// <summary>
/// What the server tells the lobby and the battle about the connection and the room.
/// </summary>
public enum PhotonNetworkEvent
{
	JoinedRoom,
	JoinRoomFailed,
	JoinRandomRoomFailed,
	PlayerJoined,
	PlayerLeft,
	RoomListUpdated
}
