/*
 * Drives the MP bar button. Each frame it scales the bar to the player's MP against the
 * generator's capacity, and it fades a glow in or out when MP crosses the upgrade cost. A click
 * upgrades the MP generator, provided AllowPass is set and MP covers the cost. In PVE and FakePVP
 * the upgrade happens locally; in PVP only the host upgrades locally, and both sides send an
 * upgrade request. Network replies arrive through HandleResponseUpgradeMP, which applies a
 * successful upgrade's MPData. Start needs a "GameCore" object carrying an MPGenerator.
 */
using UnityEngine;
using System.Collections;
using ExitGames.Client.Photon.LoadBalancing;

[RequireComponent(typeof(BoxCollider))]
[RequireComponent(typeof(UIButtonEventDispatcher))]
public class MPButton : MonoBehaviour
{
    [SerializeField]
    private UISprite mpBar;

    [SerializeField]
    private UISprite[] blueBar;

    [SerializeField]
    private UISprite readyGlow;
    private TweenAlpha readyGlowTweenAlpha;
    /// <summary>
    /// Records which glow direction was last started, so Update starts a fade only when MP crosses
    /// the cost rather than restarting it every frame.
    /// </summary>
    private bool isEnoughToUpgrade = false;

    [SerializeField]
    private UILabel mpText;

    [SerializeField]
    private UISysFontLabel mpLvText;

    private MPGenerator mpGenerator;
    private UISlicedSprite background;

    /// <summary>
    /// Only the last width, 224, is read in this class; it is the bar's full-scale x.
    /// </summary>
    private int[] mpBarMaxWidth = new int[]{ 89, 134, 179, 224 };
    public event GameDelegate.VoidDelegate mpLevelUpHandler;

    private bool allowPass = false;

    public bool AllowPass
    {
        get { return allowPass; }
        set { allowPass = value; }
    }

    public void Start()
    {
        // The click handler is subscribed here and the network handler at the end; OnDestroy
        // removes only the network one.
        mpGenerator = GameObject.Find("GameCore").GetComponent<MPGenerator>();
        UIButtonEventDispatcher buttonDispatcher = GetComponent<UIButtonEventDispatcher>();
        buttonDispatcher.ClickHandler += OnReleaseMPButton;

        if(Manager.UserProfileManager.GetSelectedProfile().GameMode == GamePlayMode.PVE)
        {
            // UpdateMPColor adds one back, so this shows "Lv MPLevel". The next line then replaces
            // that text with the generator's current level plus one.
            UpdateMPColor(Manager.UserProfileManager.GetSelectedProfile().MPLevel - 1);
            mpLvText.Text = "Lv " + (mpGenerator.CurrentMPLevel + 1);
        }
        else
        {
            UpdateMPColor(0);
            mpLvText.Text = "Lv " + 1;
        }

        readyGlowTweenAlpha = readyGlow.GetComponent<TweenAlpha>();
        Manager.PhotonNetworkManager.CustomEventHandler += HandleResponseUpgradeMP;
    }

    void OnDestroy()
    {
        Manager.PhotonNetworkManager.CustomEventHandler -= HandleResponseUpgradeMP;
    }

    public void Update()
    {
        // The width is 224 times PlayerMP over Capacity, so a ratio of 0.25 gives 56. The 0.01
        // floor keeps the x scale above zero when MP is empty.
        float width = Mathf.Max(0.01f, (float)(mpBarMaxWidth[3] * (MPGenerator.PlayerMP / mpGenerator.Capacity)));
        mpBar.transform.localScale = new Vector3(width, mpBar.transform.localScale.y, mpBar.transform.localScale.z);
        mpText.text = Mathf.Floor(MPGenerator.PlayerMP).ToString("0.");

        // Lights the glow once MP reaches the cost, unless the generator is already at max level;
        // the fade-out branch runs when MP drops back under the cost.
        if(MPGenerator.PlayerMP >= mpGenerator.RequireMP && !mpGenerator.IsMaxMPLevel() && !isEnoughToUpgrade)
        {
            StartLevelUpAnimation(true);
        }
        else if(MPGenerator.PlayerMP < mpGenerator.RequireMP && isEnoughToUpgrade)
        {
            StartLevelUpAnimation(false);
        }
    }

    private void StartLevelUpAnimation(bool trigger)
    {
        isEnoughToUpgrade = trigger;
        readyGlow.enabled = true;

        if(trigger)
        {
            readyGlowTweenAlpha.from = 0f;
            readyGlowTweenAlpha.to = 1f;
            readyGlowTweenAlpha.style = UITweener.Style.Once;
            readyGlowTweenAlpha.duration = 0.5f;
            readyGlowTweenAlpha.eventReceiver = this.gameObject;
            // When the 0.5 s fade-in finishes, the tweener sends LoopLevelUpGlowEffect to this
            // object, which switches the glow to a continuous pulse.
            readyGlowTweenAlpha.callWhenFinished = "LoopLevelUpGlowEffect";
        }
        else
        {
            readyGlowTweenAlpha.from = 1f;
            readyGlowTweenAlpha.to = 0f;
            readyGlowTweenAlpha.duration = 0.5f;
            readyGlowTweenAlpha.style = UITweener.Style.Once;
            // Clearing the callback keeps a fade-out from re-entering the pulse loop.
            readyGlowTweenAlpha.callWhenFinished = string.Empty;
        }

        readyGlowTweenAlpha.Reset();
        readyGlowTweenAlpha.enabled = true;
    }

    public void LoopLevelUpGlowEffect()
    {
        readyGlowTweenAlpha.from = 1f;
        readyGlowTweenAlpha.to = 0f;
        readyGlowTweenAlpha.duration = 1f;
        // PingPong runs between 1 and 0 over one second each way until the tween is reconfigured.
        readyGlowTweenAlpha.style = UITweener.Style.PingPong;
        readyGlowTweenAlpha.callWhenFinished = string.Empty;

        readyGlowTweenAlpha.Reset();
        readyGlowTweenAlpha.enabled = true;

    }

    void UpdateSpriteAlpha(float value)
    {
    }

    /// <summary>
    /// Sets only the level label; the level is zero-based, so 0 shows "Lv 1".
    /// </summary>
    public void UpdateMPColor(int level)
    {
        mpLvText.Text = "Lv " + (level + 1);
    }

    public void OnReleaseMPButton(GameObject sender)
    {
        if(!AllowPass)
        {
            return;
        }

        Debug.Log("OnClick mpBar");
        if(MPGenerator.PlayerMP >= mpGenerator.RequireMP)
        {
            switch(Manager.UserProfileManager.GetSelectedProfile().GameMode)
            {
                case GamePlayMode.PVE:
                case GamePlayMode.FakePVP:
                    // UpgradeMPGenerator reports whether the upgrade took place. The sound, glow
                    // fade, label update and level-up event follow only on success.
                    if(mpGenerator.UpgradeMPGenerator())
                    {
                        Manager.Audio.SoundControl.PlaySFX(SoundControl.SFX.CastleLvUp, false);

                        StartLevelUpAnimation(false);
                        UpdateMPColor(mpGenerator.CurrentMPLevel);

                        if(mpLevelUpHandler != null)
                        {
                            mpLevelUpHandler();
                        }
                    }
                    break;

                case GamePlayMode.PVP:

                    // The host adds its flag only when its own upgrade succeeds, so a failed host
                    // upgrade still sends a request with an empty table. A non-host always sends
                    // false.
                    Hashtable param = new Hashtable();
                    if(Manager.PhotonNetworkManager.IsHost())
                    {
                        if(mpGenerator.UpgradeMPGenerator())
                        {
                            Manager.Audio.SoundControl.PlaySFX(SoundControl.SFX.CastleLvUp, false);
                            StartLevelUpAnimation(false);
                            UpdateMPColor(mpGenerator.CurrentMPLevel);

                            param.Add(ParamKeyUpgradeMP.IsHostUpgrade, true);
                        }
                    }
                    else
                    {
                        param.Add(ParamKeyUpgradeMP.IsHostUpgrade, false);
                    }

                    Manager.RequestManager.SendRequestUpgradeMP(param);
                    break;
            }
        }   
    }

    /// <summary>
    /// Keys 1 and 2 carry the upgrade's success and the MPData; both must be present before
    /// anything is cast.
    /// </summary>
    public void HandleResponseUpgradeMP(byte eventCode, Hashtable evData)
    {
        if(!Manager.ResponseManager.CheckCustomResponseCode(CustomResponse.UpgradeMP, evData))
            return;

        if(!evData.Contains((int)ParamKeyUpgradeMP.UpgradeSuccess) || !evData.Contains((int)ParamKeyUpgradeMP.MPData))
        {
            Debug.Log("Require ParamKeyDataSync not found");
            return;
        }

        bool upgradeSuccess = (bool)evData[(int)ParamKeyUpgradeMP.UpgradeSuccess];

        // Only a successful upgrade is mirrored here; a failed one leaves the MP state unchanged.
        if(upgradeSuccess)
        {
            MPData data = (MPData)evData[(int)ParamKeyUpgradeMP.MPData];
            // The sync runs before the label update, so CurrentMPLevel is read after SyncMPInfo
            // has applied the data.
            mpGenerator.SyncMPInfo(data);

            mpGenerator.PlayUpLevelEffect(UnitOwner.Player);

            Manager.Audio.SoundControl.PlaySFX(SoundControl.SFX.CastleLvUp, false);
            StartLevelUpAnimation(false);
            UpdateMPColor(mpGenerator.CurrentMPLevel);
        }
    }
}
