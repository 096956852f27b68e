/*
 * Drives PVE enemy waves from the level definition. Once StartWave is called, Update spawns the
 * current wave's armies one at a time, at least SPAWN_TIME_UNIT apart, then waits for the next
 * wave's WaveInterval before starting it. Critical and story waves are held by pendingSpwan until
 * UnitDead sees the enemy spawn list down to two or fewer. A critical wave then raises
 * criticalWaveHandler and is released by a two-second coroutine. A story wave plays a
 * DramaDirector shot and advances in EndStoryHandler. isFinishWave is set once no waves remain.
 */
using System.Collections.Generic;
using System.Runtime;
using UnityEngine;
using System.Collections;
using GameConfigure;
using GameStructure;

public class WaveResolver : MonoBehaviour
{
    private const float SPAWN_TIME_UNIT = 1f;
    private UnitManager unitManager;
    private LevelConfiguration levelConfig;
    private GameTimer wavetimer;
    private int currentLevel;
    private float lastWaveTime;
    private float lastSpawnTime;
    public event CriticalWaveEvent criticalWaveHandler;
	private LevelDefinition levelDefinition;
    private WaveDefinition nextWave;
    private bool isFinishWave = false; 
    public bool IsFinishWave { get { return isFinishWave; } set { isFinishWave = value; } }
    private bool pendingSpwan = false;
    private bool pendingStoryEvent = false;
    private bool startedWave = false;

    // Use this for initialization
    public void Start()
    {
        unitManager = GetComponent<UnitManager>();
        wavetimer = GameObject.Find("Timer").GetComponent<GameTimer>();
        levelConfig = Manager.LevelConfig;


        UserProfile userProfile = Manager.UserProfileManager.GetSelectedProfile();
        currentLevel = LevelManager.CurrentLevel;
        // Waves are set up only in PVE; other modes leave levelDefinition and nextWave unset.
        if (userProfile.GameMode == GamePlayMode.PVE)
            SetupWaveResolver(currentLevel);

    }

    // Update is called once per frame
    public void Update()
    {
        CheckWaveSpawn();
    }

    public void StartWave()
    {
        // CheckWaveSpawn does nothing until this is called.
        startedWave = true;
    }

    public void UnitDead(object sender)
    {
        // Nothing to do before setup, or once every wave has been used up.
        if (nextWave == null)
            return;
        if (isFinishWave)
            return;

        if (nextWave.CriticalWave != 0 || nextWave.StoryWave == true )
        {
            if (unitManager.UnitCounter.EnemySpawnList.Count <= 2)
            {
                // this mean the this is enemy HQ

                if (nextWave.CriticalWave != 0)
                {
                    criticalWaveHandler(nextWave.CriticalWave);
                    // Stopping by name first keeps a single two-second timer even when several
                    // deaths arrive; this works because the coroutine is started by name.
                    StopCoroutine("PendingSpwan");
                    StartCoroutine("PendingSpwan");
                }
                else
                {
                    Debug.Log("UnitDead - SetupStoryEvent");
                    SetupStoryEvent();
                }
            }
        }

        
        

    }

    private void CheckWaveSpawn()
    {

        if (!startedWave)
            return;
        if (isFinishWave)
            return;

        // Proceeds once the interval since the previous wave ended has passed, or at once for a
        // story wave, but not while a hold or a shot is pending. Example: lastWaveTime 40 and
        // WaveInterval 15 start the wave on the first frame after the timer passes 55 s.
        if ((wavetimer.GetTimeBaseOnSecond() - lastWaveTime > nextWave.WaveInterval || nextWave.StoryWave) && !pendingSpwan && !pendingStoryEvent)
        {

            // Story Event
            if (nextWave.StoryWave)
            {
                SetupStoryEvent();
            }
            else
            {
                // At most one unit per frame, and only more than 1 s after the previous spawn or
                // story start.
                if (nextWave.HasNextArmy() && wavetimer.GetTimeBaseOnSecond() - lastSpawnTime > SPAWN_TIME_UNIT)
                {
                    Definition enemyDef = nextWave.MoveToNextArmy();

                    string unitName = GetSpawnEnemyName(levelDefinition.GetCursor(), nextWave.GetCursor(), enemyDef.Key);

                    unitManager.UnitSpawn(unitName, enemyDef, unitManager.GetNextSpawnPosition(enemyDef, UnitOwner.Enemy),
                        UnitOwner.Enemy, true);

                    lastSpawnTime = wavetimer.GetTimeBaseOnSecond();

                }

                // Checked in the same frame as the last spawn, so the next wave is loaded at once
                // and its interval counts from now.
                if (!nextWave.HasNextArmy())
                {
                    lastWaveTime = wavetimer.GetTimeBaseOnSecond();

                    if (levelDefinition.HasNextWave())
                    {
                        nextWave = levelDefinition.MoveToNextWave();
                        // A critical wave is held until the remaining enemies die and the
                        // two-second pause ends; a story wave until they die, when UnitDead
                        // starts its shot.
                        pendingSpwan = (nextWave.CriticalWave != 0 || nextWave.StoryWave);
                        Debug.Log("Last Wave Time : " + lastWaveTime);
                        Debug.Log("wave : " + levelDefinition.GetCursor() + ", Army count : " + nextWave.ArmyCount());
                    }
                    else
                    {
                        isFinishWave = true;
                        Debug.Log("Finish all Wave, Time : " + lastWaveTime);
                    }
                }
            }
        }
    }


    IEnumerator PendingSpwan()
    {
        yield return new WaitForSeconds(2);
        // Releases the critical-wave hold two seconds after the death that started the coroutine.
        pendingSpwan = false;
    }

    private void SetupWaveResolver(int level)
    {
        lastWaveTime = 0;
        levelDefinition = levelConfig.GetLevel(level);
        // Rewinds the level's wave cursor so reading starts from the first wave.
        levelDefinition.ResetIterator();
        nextWave = levelDefinition.MoveToNextWave();
        
        Debug.Log("Last Wave Time : " + lastWaveTime);
    }

    private void SetupStoryEvent()
    {
        if (pendingStoryEvent)
            return;

        pendingStoryEvent = true;
        Manager.DramaDirector.StartShot(nextWave.ShotID, EndStoryHandler);
        // The first spawn after the story waits for the 1 s gap measured from the shot's start.
        lastSpawnTime = wavetimer.GetTimeBaseOnSecond();

    }

    void EndStoryHandler()
    {
        Debug.Log("Manager.DramaDirector.EndStoryHandler");
        // Removes this handler from the director before advancing the wave.
        Manager.DramaDirector.RemoveOnCutHandler(EndStoryHandler);
        
        pendingStoryEvent = false;

        if (levelDefinition.HasNextWave())
        {
            nextWave = levelDefinition.MoveToNextWave();
            // Only a following critical wave is held. lastWaveTime is not reset here, so the next
            // wave's interval still counts from when the previous armies finished.
            pendingSpwan = (nextWave.CriticalWave != 0);
        }

        else
            isFinishWave = true;

    }

    private string GetSpawnEnemyName(int waveNo, int count, string unitKey)
    {
        // ToString("00") pads to two digits, so waveNo 3, count 7 and key "Archer" give
        // "Wave03_07_Archer".
        return "Wave" + waveNo.ToString("00") + "_" + count.ToString("00") + "_" + unitKey;
    }

    public void OnGUI2()
    {

        string resStr = wavetimer.FormatTime + "\n";
        resStr += "Unit Spawn Time : " + lastSpawnTime.ToString(".00");
        resStr += "\n" + "wave : " + levelDefinition.GetCursor() + ", Army count : " + nextWave.ArmyCount();

        const string key = "WaveResolver";
        // Inserts on the first call and replaces afterwards, keeping one debug entry under this
        // key.
        if (ScreenDebug.screenMessage.ContainsKey(key))
        {
            ScreenDebug.screenMessage[key] = resStr;
        }
        else
        {
            ScreenDebug.screenMessage.Add(key, resStr);
        }
    }
}
