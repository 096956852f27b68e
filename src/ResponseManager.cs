using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Sends the host's answers to the other device of a PVP battle, each as the event of its response code; an answer
/// may go on the request's own table. It also takes the other player's requests that no part of the battle takes:
/// the host decides a guest's summon, answering the guest, which then summons, and its own game, where the unit is
/// the enemy's; a guest's hero move moves the enemy hero on the host; and either side's special attack is played by
/// the enemy hero of the other, the host answering it.
/// </summary>
public class ResponseManager : MonoBehaviour
{
	private const int ENEMY_SP_LEVEL = 1;

	void Awake()
	{
		Manager.PhotonNetworkManager.CustomEventHandler += HandleRequest;
	}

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

	private void HandleRequest(byte eventCode, Hashtable evData)
	{
		GameObject gameCore = GameObject.Find("GameCore");
		if (gameCore == null)
		{
			return;
		}
		UnitManager unitManager = gameCore.GetComponent<UnitManager>();
		RequestManager requests = Manager.RequestManager;
		bool isHost = Manager.PhotonNetworkManager.IsHost();

		if (isHost && requests.CheckCustomRequestCode(CustomRequest.Summon, evData))
		{
			Hashtable answer = (Hashtable)evData.Clone();
			List<string> army = Manager.UserProfileManager.EnemyProfile.SelectedSummonArmy;
			answer[(int)ParamKeySummonEvent.AllowSummon] = unitManager.AbleSummonUnit(UnitOwner.Enemy, army[(int)evData[(int)ParamKeySummonEvent.SummonIndex]]);
			SendResponseSummon(answer);
			answer[(int)ParamKeySummonEvent.UnitOwner] = (int)UnitOwner.Enemy;
			Manager.PhotonNetworkManager.ReceiveEvent((byte)CustomResponse.SummonUnit, answer);
		}
		else if (isHost && requests.CheckCustomRequestCode(CustomRequest.HeroMove, evData))
		{
			Hero enemyHero = unitManager.SummonedEnemyHero;
			enemyHero.Fsm.enabled = true;
			enemyHero.MoveDirection = (Character.Direction)(int)evData[(int)ParamKeyHeroMove.Direction];
		}
		else if (requests.CheckCustomRequestCode(CustomRequest.SpecialAttack, evData))
		{
			Hero enemyHero = unitManager.SummonedEnemyHero;
			enemyHero.Fsm.enabled = true;
			enemyHero.DoHeroSPAttack((int)evData[(int)ParamKeySPAttack.SPIndex], ENEMY_SP_LEVEL);
			if (isHost)
			{
				Manager.PhotonNetworkManager.SendEvent((byte)CustomResponse.SpecialAttack, evData);
			}
		}
	}
}
