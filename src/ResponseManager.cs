using System.Collections;

/// <summary>
/// Sends the host's answers to the other device of a PVP battle, each as the event of its response code; an answer
/// may go on the request's own table.
/// </summary>
public class ResponseManager
{
	public void SendResponseSummon(Hashtable data)
	{
		Manager.PhotonNetworkManager.SendEvent((byte)CustomResponse.SummonUnit, data);
	}

	public void SendResponseUpgradeMP(Hashtable data)
	{
		Manager.PhotonNetworkManager.SendEvent((byte)CustomResponse.UpgradeMP, data);
	}

	/// <summary>
	/// True when a received table is that response.
	/// </summary>
	public bool CheckCustomResponseCode(CustomResponse response, Hashtable data)
	{
		return Manager.PhotonNetworkManager.IsEvent((byte)response, data);
	}
}
