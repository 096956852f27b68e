using System.Collections;
using UnityEngine;

/// <summary>
/// The battle's course: it knows the level, starts the battle clock, the MP generator and the waves, pauses and
/// resumes, and ends the battle when a portal falls (the enemy's: a win; the player's: a loss), handing the result to
/// the GameCore state machine.
/// </summary>
public class LevelManager : MonoBehaviour
{
	private const string EVENT_START = "START";
	private const string EVENT_END = "END";
	private const string EVENT_FINISHED = "FINISHED";

	/// <summary>
	/// The level of the stage being played; in the tutorial, the tutorial's (dungeon 1 stage 1), whatever the
	/// profile's stage.
	/// </summary>
	public static int CurrentLevel
	{
		get
		{
			UserProfile profile = Manager.UserProfileManager.GetSelectedProfile();
			return IsTutorial ? Manager.DungeonConfig.GetStageLevel(1, 1) : Manager.DungeonConfig.GetStageLevel(profile.CurrentDungeon, profile.CurrentStage);
		}
	}

	/// <summary>
	/// The battle is the tutorial while the tutorial is on, in a battle of the stages (its entries set PVE).
	/// </summary>
	public static bool IsTutorial
	{
		get { return Manager.UserProfileManager.ActiveTutorial && Manager.UserProfileManager.GetSelectedProfile().GameMode == GamePlayMode.PVE; }
	}

	public PlayerWinLose playerWinLose;

	private UnitManager unitManager;
	private MPGenerator mpGenerator;
	private WaveResolver waveResolver;
	private GameTimer gameTimer;
	private PlayMakerFSM gameCoreFsm;
	private bool paused;
	private bool ended;

	public PlayerWinLose PlayerWinLose
	{
		get { return playerWinLose; }
	}

	/// <summary>
	/// The coins a PVP battle earned on top of the result's base award.
	/// </summary>
	public int PvpAwardPoint { get; set; }

	public int RetryPopupTicket { get; set; }

	void Start()
	{
		unitManager = GetComponent<UnitManager>();
		mpGenerator = GetComponent<MPGenerator>();
		waveResolver = GetComponent<WaveResolver>();
		gameCoreFsm = GetComponent<PlayMakerFSM>();
		gameTimer = GameObject.Find("Timer").GetComponent<GameTimer>();

		if (Manager.UserProfileManager.GetSelectedProfile().GameMode == GamePlayMode.PVP)
		{
			Manager.PhotonNetworkManager.EventHandler += HandleNetworkEvent;
		}
		waveResolver.criticalWaveHandler += HandleCriticalWave;
		unitManager.HomePortal.unitDeadEvent += HandleHomePortalFall;
		unitManager.EnemyPortal.unitDeadEvent += HandleEnemyPortalFall;

		gameTimer.ResetTimer();
		// The clock stands until then; PauseTimer switches it on.
		gameTimer.PauseTimer();
		mpGenerator.TriggerTimer = true;
		if (Manager.UserProfileManager.GetSelectedProfile().GameMode == GamePlayMode.PVE)
		{
			waveResolver.StartWave();
		}
		gameCoreFsm.SendEvent(EVENT_START);
	}

	void OnDestroy()
	{
		if (Manager.UserProfileManager.GetSelectedProfile().GameMode == GamePlayMode.PVP)
		{
			Manager.PhotonNetworkManager.EventHandler -= HandleNetworkEvent;
		}
	}

	/// <summary>
	/// A critical wave is coming: with its effect, the player is warned.
	/// </summary>
	private void HandleCriticalWave(int criticalWave)
	{
		if (criticalWave == (int)CriticalWave.WithEffect)
		{
			Manager.Audio.SoundControl.PlayCommonSFX(SoundControl.CommonSFX.Warning);
		}
	}

	private void HandleHomePortalFall(object sender)
	{
		ProcessGameEnd(PlayerWinLose.Lose);
	}

	private void HandleEnemyPortalFall(object sender)
	{
		ProcessGameEnd(PlayerWinLose.Win);
	}

	public bool isGamePaused()
	{
		return paused;
	}

	/// <summary>
	/// Pauses the battle, or resumes it when paused: time stands still, and so does the battle clock.
	/// </summary>
	public void PauseInGame()
	{
		paused = !paused;
		Time.timeScale = paused ? 0f : 1f;
		gameTimer.PauseTimer();
	}

	/// <summary>
	/// Ends the battle once, with the result: the clocks stop and the state machine moves on to the result. Against
	/// an opponent the battle's award is fixed and the record kept.
	/// </summary>
	public void ProcessGameEnd(PlayerWinLose result)
	{
		if (ended)
		{
			return;
		}
		ended = true;
		playerWinLose = result;
		gameTimer.StopTimer();
		mpGenerator.TriggerTimer = false;
		if (Manager.UserProfileManager.GetSelectedProfile().GameMode != GamePlayMode.PVE)
		{
			PvpAwardPoint = unitManager.UnitCounter.CalculatePVPAward(UnitOwner.Player);
			// Reading the record loads the stored counts that SavePVPRecord adds to.
			int battles = Manager.UserProfileManager.PVPRecordWin + Manager.UserProfileManager.PVPRecordLose;
			Manager.UserProfileManager.SavePVPRecord(result);
		}
		gameCoreFsm.SendEvent(EVENT_END);
	}

	/// <summary>
	/// PVP: the opponent left the room. During the battle that is a win; after it, the retry question gives way to
	/// the news.
	/// </summary>
	public void HandleNetworkEvent(PhotonNetworkEvent e, object data)
	{
		if (e != PhotonNetworkEvent.PlayerLeft)
		{
			return;
		}
		gameCoreFsm.FsmVariables.GetFsmInt("playerDisconnect").Value = 1;
		if (!ended)
		{
			ProcessGameEnd(PlayerWinLose.Win);
		}
		else if (RetryPopupTicket != 0)
		{
			Manager.PopupManager.HidePopup(RetryPopupTicket);
			ShowDisconnectPopup(1);
		}
	}

	/// <summary>
	/// Tells the player that the opponent left; its OK leaves the battle.
	/// </summary>
	public void ShowDisconnectPopup(int who)
	{
		Hashtable settings = Manager.PopupConfig.GetMessageSettingHash("OK");
		settings["Message"] = Localization.instance.Get("txt_OpponentLeft");
		Manager.PopupManager.ShowPopup(PopupType.Message, HandleDisconnectPopup, settings);
	}

	private void HandleDisconnectPopup(PopupResponse response)
	{
		if (response == PopupResponse.Confirm)
		{
			gameCoreFsm.SendEvent(EVENT_FINISHED);
		}
	}
}
