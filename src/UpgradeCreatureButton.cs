/*
 * Adds health and attack stats to unit rows. RefreshButton runs the base refresh first, so
 * isLocked, currentLevel, config and def are current. It then fills the stat labels from the level
 * row when a level is known, or from the definition's base attributes when currentLevel is -1.
 * Locked rows blank both texts and return early.
 */
using UnityEngine;

public class UpgradeCreatureButton : UpgradeButton
{
    [SerializeField] private UISprite healthIcon;
    [SerializeField] private UISysFontLabel healthText;
    [SerializeField] private UISprite healthBG;
    [SerializeField] private UISprite atkIcon;
    [SerializeField] private UISysFontLabel atkText;
    [SerializeField] private UISprite atkBG;

    public override void SetupButton(UIPanel buttonOwner, PurchaseType type, Configuration config, Definition def, int currentLevel)
    {
        // No extra setup; the base SetupButton ends by calling this class's RefreshButton
        // override.
        base.SetupButton(buttonOwner, type, config, def, currentLevel);

    }

    public override void RefreshButton()
    {
        base.RefreshButton();

        if (isLocked == true)
        {
            healthText.Text = " ";
            atkText.Text = " ";
            return;
        }
         

        // Optional per-definition override of the attack icon.
        if (def.AttributeMap["upgradeIcon"] != null)
        {
            atkIcon.spriteName = def.GetAttributeValue("upgradeIcon");    
        }

        if (currentLevel != -1)
        {
            // 레벨
            ObjectLevelDefinition ld = config.GetSpecificLevel(def.Key, currentLevel);
            // Assumes a level row exists for this level. A row without maxLife hides all three
            // health widgets.
            string value = ld.GetAttributeValue("maxLife");
            if (value == null)
            {
                healthIcon.enabled = false;
                healthText.enabled = false;
                healthBG.enabled = false;
            }
            else
            {
                healthText.Text = value;
            }

            // The attack stat is the first match in order: the attribute named by
            // upgradeAttribute, attackDamage, rangeAtkDamage, then rangeHeal, which also switches
            // the icon to icon_heal.
            if (def.AttributeMap["upgradeAttribute"] != null && ld.GetAttributeValue((string)def.AttributeMap["upgradeAttribute"]) != null)
            {
                atkText.Text =  ld.GetAttributeValue((string)def.AttributeMap["upgradeAttribute"]);
            }
            else if (ld.GetAttributeValue("attackDamage") != null)
            {
                atkText.Text =  ld.GetAttributeValue("attackDamage");
                
            }
            else if (ld.GetAttributeValue("rangeAtkDamage") != null)
            {
                atkText.Text = ld.GetAttributeValue("rangeAtkDamage");
            }
            else if (ld.GetAttributeValue("rangeHeal") != null)
            {
                atkIcon.spriteName = "icon_heal";
                atkText.Text = ld.GetAttributeValue("rangeHeal");
            }
            else
            {
                // With no attack stat, the attack widgets are hidden and visible health widgets
                // move into the attack slot by world position.
                atkIcon.enabled = false;
                atkText.enabled = false;
                atkBG.enabled = false;

                if (healthIcon.enabled == true)
                {
                    healthIcon.transform.position = atkIcon.transform.position;
                    healthText.transform.position = atkText.transform.position;
                    healthBG.transform.position = atkBG.transform.position;
                }
            }
        }
        else
        {
            // 체력
            if (def.AttributeMap["maxLife"] != null)
            {
                // At level -1 stats come from the definition itself. Attack falls back through
                // attackDamage, rangeAtkDamage, then damage.
                healthText.Text =  def.GetAttributeValue("maxLife");
            }
            else
            {
                healthIcon.enabled = false;
                healthText.enabled = false;
                healthBG.enabled = false;
            }
            // 공격력
            if (def.AttributeMap["attackDamage"] != null)
            {
                atkText.Text = def.GetAttributeValue("attackDamage");
            }
            else if (def.AttributeMap["rangeAtkDamage"] != null)
            {
                atkText.Text = def.GetAttributeValue("rangeAtkDamage");
            }
            else if (def.AttributeMap["damage"] != null)
            {
                atkText.Text = def.GetAttributeValue("damage");
            }
            else
            {
                atkIcon.enabled = false;
                atkText.enabled = false;
                atkBG.enabled = false;
            }

        }

        UISprite focusIcon = null;
        UISysFontLabel focusText = null;
        // Triggers only when a serialized reference is unassigned or destroyed, not merely
        // disabled. The remaining icon and text move to local x -40 and 20, keeping y and z.
        if (atkIcon == null)
        {
            focusIcon = healthIcon;
            focusText = healthText;
        }
        else if (healthIcon == null)
        {
            focusIcon = atkIcon;
            focusText = atkText;
        }
        if (focusIcon != null && focusText != null)
        {
            focusIcon.transform.localPosition = new Vector3(-40, focusIcon.transform.localPosition.y, focusIcon.transform.localPosition.z);
            focusText.transform.localPosition = new Vector3(20, focusText.transform.localPosition.y, focusText.transform.localPosition.z);
        }
    }
}
