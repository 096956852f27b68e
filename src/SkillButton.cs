/*
 * Presents one hero skill. SetupButton loads its icon and cooldown from a definition, the cooldown
 * layer's fill tracks a timer, and a click asks heroControl to use the skill at spIndex. An
 * spIndex below zero, set by EmptyButton and LockButton, makes clicks do nothing. Buttons sort by
 * buttonIndex.
 */
using System;
using UnityEngine;
using HutongGames.PlayMaker.Actions;

public class SkillButton : MonoBehaviour, IComparable<SkillButton>
{
    public event GameDelegate.IntegerDelegate skillActivedHandler;
    public event GameDelegate.IntegerDelegate skillReadyHandler;

    public int buttonIndex;
    public string buttonOnImageName = "icon_skill_on";
    public string buttonOffImageName = "icon_skill_off";

    public int spIndex;
    public HeroControl heroControl;

    [SerializeField]
    protected UISprite bg;

    [SerializeField]
    protected UISprite debuffIcon;

    [SerializeField]
    protected TweenAlpha debuffTweenAlpha;

    [SerializeField]
    protected UISprite skillIcon;

    [SerializeField]
    protected UISprite coolDownLayer;

    [SerializeField]
    protected UILabel spLabel;

    private string originalText;
    private float maxCDTime;

    public void Start()
    {
        
    }

    public virtual void SetupButton(Definition spDef, int spIndex)
    {
        if(spDef.GetAttributeValue("icon") != null)
        {
            buttonOnImageName = spDef.GetAttributeValue("icon");
            buttonOffImageName = spDef.GetAttributeValue("icon") + "_b";
        }

        this.spIndex = spIndex;
        if(spDef.GetAttributeValue("attackCoolDown") != null)
        {
            // float.Parse throws on text that is not a number in the current culture. Without the
            // attribute the cooldown is 1, so timer values map straight to fill.
            maxCDTime = float.Parse((string)spDef.AttributeMap["attackCoolDown"]);
        }
        else
        {
            maxCDTime = 1f;
        }

        // Every setup ends in the disabled look, so a skill starts greyed with a full cooldown
        // layer.
        DisableButton(true);
    }

    public void DisableButton(bool disable)
    {
        if(disable)
        {
            coolDownLayer.fillAmount = 1;
            skillIcon.color = new Color(0.7f, 0.7f, 0.7f);
        }
        else
        {
            skillIcon.color = Color.white;

            if(skillReadyHandler != null)
            {
                // Readiness is announced only on enabling, with the skill's spIndex.
                skillReadyHandler(spIndex);
            }
        }
        skillIcon.spriteName = buttonOnImageName;
    }

    public void EmptyButton()
    {
        spIndex = -1;
        coolDownLayer.fillAmount = 1;
        skillIcon.color = new Color(0.7f, 0.7f, 0.7f);
        skillIcon.enabled = false;
    }

    public void UpdateCoolDownLayer(float timerValue)
    {
        // A timer of 2.5 against a 5-second cooldown fills the layer halfway; no clamping is
        // applied.
        coolDownLayer.fillAmount = timerValue / maxCDTime;
    }

    public void LockButton()
    {
        spIndex = -1;
        debuffIcon.enabled = true;
        coolDownLayer.fillAmount = 1;
        skillIcon.spriteName = "icon_lock";
        gameObject.active = false;

        if(bg != null)
        {
            bg.color = new Color(0.5f, 0.5f, 0.5f);
        }
    }

    public void UnLockButton()
    {
        // Reactivates the object and restores the background only. spIndex stays -1 from
        // LockButton, so TriggerSkill does nothing until the index is set again.
        gameObject.active = true;

        if(bg != null)
        {
            bg.color = new Color(1f, 1f, 1f);
        }
    }

    public void PlayDebuffEffect(bool trigger)
    {
        debuffIcon.enabled = trigger;
        debuffTweenAlpha.Reset();
        debuffTweenAlpha.enabled = trigger;
    }

    public void OnClick()
    {
        TriggerSkill();
    }

    public int CompareTo(SkillButton other)
    {
        return this.buttonIndex.CompareTo(other.buttonIndex);
    }

    public void TriggerSkill()
    {
        if(heroControl != null && spIndex >= 0)
        {

            // skillActivedHandler fires only when heroControl accepts the press.
            bool pressed = heroControl.PressedSkillButton(spIndex);
            if(pressed)
            {
                if(skillActivedHandler != null)
                {
                    skillActivedHandler(spIndex);
                }
            }
        }
    }
}
