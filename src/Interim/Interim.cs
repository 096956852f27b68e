// INTERIM, NOT COMMITTED: stands for issue 9's network classes until they land on main.
using System.Collections;
using UnityEngine;
public enum PhotonNetworkEvent { JoinedRoom, JoinRoomFailed, JoinRandomRoomFailed, PlayerJoined, PlayerLeft, RoomListUpdated }
public enum EventSender { Host, Client }
public enum ParamKeyBasic { Sender = 100, Code = 101 }
public enum ParamKeyHeroMove { Direction, Position }
public enum ParamKeyRetry { Retry }
public enum ParamKeySPAttack { SPIndex, Position }
public enum ParamKeySummonEvent { AllowSummon, SummonIndex, CoolDownTimerIndex, UnitOwner, SummonPosition }
public enum ParamKeyUpgradeMP { IsHostUpgrade = 0, IsFromOwner = IsHostUpgrade, UpgradeSuccess = 1, MPData = 2 }
public enum CustomRequest { HeroMove = 1, SpecialAttack = 2, Summon = 3, UpgradeMP = 4, Retry = 5 }
public enum CustomResponse { SummonUnit = 101, UpgradeMP = 102, SpecialAttack = 103 }
public class PhotonNetworkManager : MonoBehaviour
{
	public delegate void PhotonEventHandler(PhotonNetworkEvent e, object data);
	public delegate void PhotonCustomEventHandler(byte eventCode, Hashtable evData);
	public event PhotonEventHandler EventHandler;
	public event PhotonCustomEventHandler CustomEventHandler;
	public bool IsHost() { return true; }
	public void LeaveRoom() { }
	public static PhotonNetworkManager Instance { get { GameObject go = GameObject.Find("Net"); if (go == null) { go = new GameObject("Net"); Object.DontDestroyOnLoad(go); go.AddComponent<PhotonNetworkManager>(); } return go.GetComponent<PhotonNetworkManager>(); } }
}
public class RequestManager
{
	public void SendRequestHeroMove(Hashtable data) { }
	public void SendRequestSpecialAttack(Hashtable data) { }
	public void SendRequestRetryResult(Hashtable data) { }
	public void SendRequestSummon(Hashtable data) { }
	public void SendRequestUpgradeMP(Hashtable data) { }
	public bool CheckCustomRequestCode(CustomRequest request, Hashtable data) { return false; }
}
public class ResponseManager
{
	public void SendResponseSummon(Hashtable data) { }
	public void SendResponseUpgradeMP(Hashtable data) { }
	public bool CheckCustomResponseCode(CustomResponse response, Hashtable data) { return false; }
}
namespace ExitGames.Client.Photon.LoadBalancing { internal static class PhotonInterim { } }
