/*
 * Presents one summonable unit on a UIFilledButton that shares a cooldown group with its siblings.
 * SetupButton loads the icon, the MP cost label and coolDownTime from a unit definition.
 * DisableButton switches between a greyed, fully filled look and a ready look that raises
 * summonReadyHandler. SummonUnit asks summonControl for a unit and passes any result to
 * summonHandler. LockButton hides the icon and deactivates the object; EmptyButton hides it too
 * but keeps the object active and marks the slot empty.
 */
using UnityEngine;
using System.Collections.Generic;
using HutongGames.PlayMaker.Actions;

public class SummonButton : MonoBehaviour
{
    public event GameDelegate.GameObjectDelegate summonHandler;
    public event GameDelegate.IntegerDelegate summonReadyHandler;

    public int coolDownTimerIndex;
    /// <summary>
    /// -1 marks no unit assigned; LockButton and EmptyButton both set it back to -1.
    /// </summary>
    public int summonIndex = -1;
    public float coolDownTime;
    public SummonControl summonControl;

    protected string buttonOnImageName = string.Empty;
    protected string buttonOffImageName = string.Empty;

    public int SummonIndex
    {
        get { return summonIndex; }
        set { summonIndex = value; }
    }

    protected UIFilledButton filledButton;
    public UIFilledButton FilledButton
    {
        get { return filledButton; }
        set { filledButton = value; }
    }

    [SerializeField]
    protected UILabel mpLabel;

    [SerializeField]
    protected UISprite mpBG;

    [SerializeField]
    protected UISprite summonBG;

    [SerializeField]
    protected UISprite debuffIcon;

    [SerializeField]
    protected TweenAlpha debuffTweenAlpha;

    [SerializeField]
    protected UISlicedSprite glowBG;

    [SerializeField]
    protected TweenAlpha glowTweenAlpha;

    protected string originalText;
    /// <summary>
    /// Records the last DisableButton call for the Disabled property; SummonUnit does not check it.
    /// </summary>
    private bool disabled = false;
	
	public bool Disabled
	{
		get{return disabled;}
		set{disabled = value;}
	}

    private bool isEmpty = false;

    public virtual void Awake()
    {
        filledButton = GetComponent<UIFilledButton>();
        // The list holds this button and every UIFilledButton under the same parent.
        filledButton.CoolDownGroup = new System.Collections.Generic.List<UIFilledButton>(this.transform.parent.GetComponentsInChildren<UIFilledButton>());

        if(filledButton.Label == null)
        {
            filledButton.Label = GetComponentInChildren<UILabel>();
        }
        filledButton.Label.text = string.Empty;
        filledButton.fillTarget.fillAmount = 0f;
        originalText = filledButton.Label.text;
    }

    public virtual void DisableButton(bool disable)
    {
		disabled = disable;
        if(disable)
        {
            filledButton.target.color = new Color(0.7f, 0.7f, 0.7f);
            summonBG.color = new Color(0f, 0f, 0f, 0.5f);
            // A fill amount of 1 with filling switched off leaves the fill layer fully drawn and
            // stopped.
            filledButton.fillTarget.fillAmount = 1;
            filledButton.filling = false;
        }
        else
        {
            filledButton.target.color = new Color(1f, 1f, 1f);
            summonBG.color = new Color(1f, 1f, 1f);
            filledButton.fillTarget.fillAmount = 0;

            if(summonReadyHandler != null)
            {
                summonReadyHandler(summonIndex);
            }
        }

        filledButton.normalSprite = buttonOnImageName;
        filledButton.hoverSprite = buttonOnImageName;
        filledButton.target.spriteName = filledButton.normalSprite;
        // The sprite is forced to 87 by 87 on every state change, the same size
        // ApplySpriteToButton sets.
        filledButton.target.transform.localScale = new Vector3(87, 87, 1);
    }

    public void PlayReadyEffect(bool trigger)
    {
        if(glowTweenAlpha == null)
        {
            return;
        }

        // Reset runs before from and to are changed, and the tween is then enabled to play the new
        // direction. Without a glow tween the call does nothing.
        glowTweenAlpha.Reset();
        if(trigger)
        {
            glowTweenAlpha.from = 0f;
            glowTweenAlpha.to = 1f;
        }
        else
        {
            glowTweenAlpha.from = 1f;
            glowTweenAlpha.to = 0f;
        }

        glowTweenAlpha.enabled = true;
    }

    public void EndReadyEffect()
    {
    }

    public void PlayDebuffEffect(bool trigger)
    {
        debuffIcon.enabled = trigger;
        debuffTweenAlpha.Reset();
        debuffTweenAlpha.enabled = trigger;
    }

    public virtual void LockButton()
    {
        summonIndex = -1;
        HideIcon();

        mpLabel.enabled = false;
        mpBG.enabled = false;
        // isEmpty is left unchanged here; only summonIndex, the hidden icon and the object's
        // active state change.
        this.gameObject.active = false;
    }

    public virtual void EmptyButton()
    {
        summonIndex = -1;
        HideIcon();

        mpLabel.enabled = false;
        mpBG.enabled = false;

        isEmpty = true;
    }

    public virtual void SetupButton(Definition unitDef)
    {
        Debug.Log("SummonButton - SetupButton" + unitDef.Key);

        if(unitDef.GetAttributeValue("icon") != null)
        {
            buttonOnImageName = unitDef.GetAttributeValue("icon");
            buttonOffImageName = unitDef.GetAttributeValue("icon") + "_off";
        }

        ApplySpriteToButton(buttonOnImageName);

        mpLabel.text = unitDef.GetAttributeValue("requireMP");
        // float.Parse throws if coolDownTime is missing or is not a number in the current culture,
        // so every unit definition needs it.
        coolDownTime = float.Parse(unitDef.GetAttributeValue("coolDownTime"));
    }

    protected void HideIcon()
    {
        filledButton.enabled = false;
        filledButton.target.enabled = false;
        filledButton.fillTarget.enabled = false;
        mpLabel.enabled = false;
        mpBG.enabled = false;
    }

    private void ApplySpriteToButton(string spriteName)
    {
        filledButton.normalSprite = spriteName;
        filledButton.hoverSprite = filledButton.normalSprite;
        filledButton.disabledSprite = filledButton.normalSprite;
        filledButton.pressedSprite = filledButton.normalSprite;
        filledButton.target.spriteName = filledButton.normalSprite;
        filledButton.target.transform.localScale = new Vector3(87, 87, 1);
    }

    public virtual void FixedUpdate()
    {
    }

    public virtual void OnClick()
    {
        SummonUnit();
    }

    public GameObject SummonUnit()
    {
        // Gated on the component's enabled state, isEmpty and summonControl; summonIndex and
        // coolDownTimerIndex are passed through unchecked.
        if(enabled && !isEmpty && summonControl != null)
        {
            GameObject target = summonControl.PressedSummonButton(summonIndex, coolDownTimerIndex);

            if(target != null && summonHandler != null)
            {
                summonHandler(target);
            }

            // Returns whatever summonControl produced, which may be null; the handler is skipped
            // for null.
            return target;
        }
        return null;
    }
}
