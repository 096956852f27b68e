using System.Collections;

/// <summary>
/// Sends a player's requests to the other device of a PVP battle, each as the event of its request code.
/// </summary>
public class RequestManager
{
	public void SendRequestHeroMove(Hashtable data)
	{
		Manager.PhotonNetworkManager.SendEvent((byte)CustomRequest.HeroMove, data);
	}

	public void SendRequestSpecialAttack(Hashtable data)
	{
		Manager.PhotonNetworkManager.SendEvent((byte)CustomRequest.SpecialAttack, data);
	}

	public void SendRequestRetryResult(Hashtable data)
	{
		Manager.PhotonNetworkManager.SendEvent((byte)CustomRequest.Retry, data);
	}

	public void SendRequestSummon(Hashtable data)
	{
		Manager.PhotonNetworkManager.SendEvent((byte)CustomRequest.Summon, data);
	}

	public void SendRequestUpgradeMP(Hashtable data)
	{
		Manager.PhotonNetworkManager.SendEvent((byte)CustomRequest.UpgradeMP, data);
	}

	/// <summary>
	/// True when a received table is that request.
	/// </summary>
	public bool CheckCustomRequestCode(CustomRequest request, Hashtable data)
	{
		return Manager.PhotonNetworkManager.IsEvent((byte)request, data);
	}
}
