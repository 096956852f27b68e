// Stand-in for Photon LoadBalancing's Player: a client in a room, known by the number the server gave it.
namespace ExitGames.Client.Photon.LoadBalancing
{
	public class Player
	{
		public Player(int id)
		{
			ID = id;
		}

		public int ID { get; private set; }
	}
}
