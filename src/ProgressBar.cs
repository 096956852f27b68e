/*
 * Shows what share of a PVE level's enemies remains, as a percentage. Start positions the bar from
 * the screen's world width and totals the army units of every wave in the current level; in PVP
 * modes it hides the bar instead. UnitDead updates the label on each kill, and AddStageEnemies can
 * raise the total afterwards.
 */
using UnityEngine;

public class ProgressBar : MonoBehaviour 
{
    private LevelConfiguration levelConfig;

    [SerializeField]
    private UISprite waveBar;

    [SerializeField]
    private UISprite wavePoint;

    [SerializeField]
    private UISprite bgWave;

    [SerializeField]
    private UISprite waveBarBase;

    [SerializeField]
    private UISysFontLabel progressLabel;

    private int stageEnemies = 0, killedCounter = 0;
    private float stepSize;

    [SerializeField]
    private float MAX_HP_BAR_SCALE_X = 266;

    [SerializeField]
    private float MIN_HP_BAR_SCALE_X = 53;

    public void Start()
    {
        float width = Camera.mainCamera.GetScreenWidth() / Camera.mainCamera.GetScreenHeight() * Camera.main.orthographicSize * 2;
        // A width of 960 gives -380, while 1280 gives (320 * -70 / 320) - 380 = -450, so wider
        // screens move the bar further left.
        float padding = ((width - 960) * -70 / 320) - 380;

        this.transform.localPosition = new Vector3(padding, this.transform.localPosition.y, this.transform.localPosition.z);

        levelConfig = Manager.LevelConfig;

        if(Manager.UserProfileManager.GetSelectedProfile().GameMode == GamePlayMode.PVP || 
           Manager.UserProfileManager.GetSelectedProfile().GameMode == GamePlayMode.FakePVP)
        {
            this.gameObject.SetActiveRecursively(false);
        }
        else
        {
            int levelIndex = LevelManager.CurrentLevel;
            LevelDefinition levelDef = levelConfig.GetLevel(levelIndex);
            for(int i = 0; i < levelDef.WaveList.Count; i++)
            {
                WaveDefinition waveDef = (WaveDefinition)levelDef.WaveList[i];
                stageEnemies += waveDef.ArmyList.Count;
            }

            if(progressLabel != null)
            {
                progressLabel.Text = "100%";
            }
        }
    }

    void Update()
    {
    }

    public void AddStageEnemies(int count)
    {
        stageEnemies += count;
    }

    public void UnitDead(object sender)
    {
        killedCounter ++;
        if(progressLabel != null)
        {
            // With 40 enemies and 10 kills this shows 100 - 25 = "75%". Max keeps the value from
            // going below 0 when kills outnumber the total.
            progressLabel.Text = Mathf.Max(0, 100 - ((float)killedCounter/(float)stageEnemies)*100f).ToString("0.") + "%";
        }
    }
}
