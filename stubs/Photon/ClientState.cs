// Stand-in for Photon LoadBalancing's ClientState: where a client stands with the server.
namespace ExitGames.Client.Photon.LoadBalancing
{
	public enum ClientState
	{
		Disconnected,
		JoinedLobby,
		Joined
	}
}
