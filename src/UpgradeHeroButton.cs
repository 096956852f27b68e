/*
 * Adds the hero's health and attack labels to its row. After the base refresh, locked rows blank
 * both labels. Otherwise the level is raised to at least 1 and health comes from that level row.
 * Attack comes from the attribute named by upgradeAttribute when the row has it, and from
 * SetupAttackText otherwise.
 */
using UnityEngine;

public class UpgradeHeroButton : UpgradeButton
{
    [SerializeField] private UISprite healthIcon;
    [SerializeField] private UISysFontLabel healthText;

    [SerializeField] private UISprite atkIcon;
    [SerializeField] private UISysFontLabel atkText;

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
        }
        else
        {
            // 체력 / 공격력
            {
                healthIcon.enabled = true;
				atkIcon.enabled = true;
                // The clamped value is written back into the shared currentLevel, so a hero at 0
                // or -1 shows level-1 stats and the next base refresh also prices level 1.
                currentLevel = Mathf.Max(currentLevel, 1);
                ObjectLevelDefinition ld;
                if (currentLevel != -1)
                {
                    ld = config.GetSpecificLevel(def.Key, currentLevel);
                }
                else
                {
                    ld = config.GetSpecificLevel(def.Key, 1);
                }
                // Health always comes from the chosen level row's maxLife.
                healthText.Text = ld.GetAttributeValue("maxLife");

                if (def.AttributeMap["upgradeAttribute"] != null && ld.GetAttributeValue((string)def.AttributeMap["upgradeAttribute"]) != null)
                {
                    atkText.Text = ld.GetAttributeValue((string)def.AttributeMap["upgradeAttribute"]);
                }
                else
                {
                    SetupAttackText(def, currentLevel);
                }
            }
            
        }
    }
    private void SetupAttackText(Definition def, int level)
    {
        // Indexes the definition's level list by level minus one, floored at 0; for example, level
        // 3 reads LevelArray[2], and level 0 or 1 reads LevelArray[0].
        ObjectLevelDefinition ld = (ObjectLevelDefinition)def.LevelArray[Mathf.Max(level - 1, 0)];
        // 공격력
        if (config is SpecialAttackConfiguration)
        {
            // For special attack configurations, each KEY_ATTACK_DAMAGE key the row has adds its
            // value times the same-index hit count from the definition. For example, 10 with 3
            // hits plus 5 with 2 hits gives 40.
            float damage = 0;
            for (int i = 0; i < Manager.SpConfig.KEY_ATTACK_DAMAGE.Length; i++)
            {
                if (ld.HasAttribute(Manager.SpConfig.KEY_ATTACK_DAMAGE[i]) == true)
                {
                    damage += float.Parse(ld.GetAttributeValue(Manager.SpConfig.KEY_ATTACK_DAMAGE[i])) * float.Parse(def.GetAttributeValue(Manager.SpConfig.KEY_ATTACK_HIT_COUNT[i]));
                }
            }
            
            atkText.Text = damage.ToString();
           
        }
        else if (ld.HasAttribute("attackDamage"))
        {
            // Otherwise the first of attackDamage, rangeAtkDamage or damage is shown. With none,
            // atkText keeps its previous text.
            atkText.Text = ld.GetAttributeValue("attackDamage");
        }
        else if (ld.HasAttribute("rangeAtkDamage"))
        {
            atkText.Text = ld.GetAttributeValue("rangeAtkDamage");
        }
        else if (ld.HasAttribute("damage"))
        {
            atkText.Text = ld.GetAttributeValue("damage");
        }
    }
}
