/*
 * Presents one consumable item slot on a UIFilledButton. Awake gathers every UIFilledButton under
 * the same parent into a shared cooldown group, and SetupButton shows the item's icon and the
 * profile's quantity. A click asks itemControl to use the item, starts the group cooldown,
 * refreshes the quantity from the profile and notifies slotItemHandler. A slot whose quantity
 * reaches zero is greyed and leaves the cooldown group.
 */
using System;
using UnityEngine;

public class SlotItemButton : MonoBehaviour, IComparable<SlotItemButton>
{
    public delegate void SlotItemHandler(string itemKey);
    public SlotItemHandler slotItemHandler;

    private string itemKey;
    public string ItemKey
    {
        get{ return itemKey; }
        set{ itemKey = value; }
    }

    private int itemKeyQty;
    private HutongGames.PlayMaker.Actions.ItemControl itemControl;

    public int buttonIndex;
    private UserProfile userProfile;

    protected UIFilledButton filledButton;

    public UIFilledButton FilledButton
    {
        get{ return filledButton; }
        set{ filledButton = value; }
    }

    private string buttonOnImageName;

    public HutongGames.PlayMaker.Actions.ItemControl ItemControl
    {
        get{ return itemControl; }
        set{ itemControl = value; }
    }

    protected string originalText;

    public void Awake()
    {
        // The profile is captured once here, so quantities always come from the profile selected
        // at Awake.
        userProfile = Manager.UserProfileManager.GetSelectedProfile();
        filledButton = GetComponent<UIFilledButton>();


        // The group holds this button and its siblings, so TriggerGroupButton and
        // SetGroupFillDuration below act on all of them.
        filledButton.CoolDownGroup = new System.Collections.Generic.List<UIFilledButton>(this.transform.parent.GetComponentsInChildren<UIFilledButton>());

        if(filledButton.Label == null)
        {
            filledButton.Label = GetComponentInChildren<UILabel>();
        }
        filledButton.Label.text = string.Empty;
        filledButton.fillTarget.fillAmount = 0f;
        // The label was just cleared, so originalText is always empty.
        originalText = filledButton.Label.text;
    }

    public void Update()
    {
    }

    public void LockButton()
    {
        filledButton.Label.text = "0";
        filledButton.normalSprite = "icon_lock";
        filledButton.hoverSprite = filledButton.normalSprite;
        filledButton.pressedSprite = filledButton.normalSprite;
        filledButton.disabledSprite = filledButton.normalSprite;
        filledButton.target.spriteName = filledButton.normalSprite;

        filledButton.enabled = false;
        filledButton.RemoveButtonInCoolDownGroup(filledButton);
        this.gameObject.active = false;
    }

    public void SetupButton(Definition itemDef)
    {
        itemKey = itemDef.Key;
        itemKeyQty = userProfile.InGameItemQty[itemKey];
        filledButton.Label.text = itemKeyQty.ToString();

        if(itemDef.GetAttributeValue("icon") != null)
        {
            buttonOnImageName = itemDef.GetAttributeValue("icon");
        }

        // A zero quantity blocks presses, greys the icon and drops the slot from the shared
        // cooldown group.
        if(itemKeyQty == 0)
        {
            filledButton.AllowPress = false;
            filledButton.target.color = new Color(0.7f, 0.7f, 0.7f);
            filledButton.RemoveButtonInCoolDownGroup(filledButton);
        }
        else
        {
            filledButton.target.color = new Color(1f, 1f, 1f);
        }

        // All four states use the icon. If the definition has no icon attribute, whatever name is
        // already in buttonOnImageName is used.
        filledButton.normalSprite = buttonOnImageName;
        filledButton.hoverSprite = filledButton.normalSprite;
        filledButton.disabledSprite = filledButton.normalSprite;
        filledButton.pressedSprite = filledButton.normalSprite;
        filledButton.target.spriteName = filledButton.normalSprite;

        // MakePixelPerfect first sets the sprite to its native size, and the 0.6 factor then
        // shrinks that; reversing the two would discard the shrink.
        filledButton.target.MakePixelPerfect();
        filledButton.target.transform.localScale = filledButton.target.transform.localScale * 0.6f;
    }

    public void OnClick()
    {
        // enabled is the component's own flag; DisableButton only recolours and does not block
        // this path.
        if(enabled && itemControl != null)
        {
            bool pressed = itemControl.PressedItemButton(itemKey);

            if(pressed)
            {
                filledButton.TriggerGroupButton(true);
                filledButton.SetGroupFillDuration(itemControl.ItemCoolDown);

                //set quantity
                itemKeyQty = userProfile.InGameItemQty[itemKey];
                filledButton.Label.text = itemKeyQty.ToString();

                if(itemKeyQty <= 0)
                {
                    DisableButton(true);
                    filledButton.RemoveButtonInCoolDownGroup(filledButton);
                }

                if(slotItemHandler != null)
                {
                    slotItemHandler(itemKey);
                }
            }
        }
    }

    public void DisableButton(bool disable)
    {
        if(disable)
        {
            filledButton.target.color = new Color(0.7f, 0.7f, 0.7f);
        }
        else
        {
            filledButton.target.color = new Color(1f, 1f, 1f);
        }
        // Unlike SetupButton, this sets only the normal and hover sprites; pressed and disabled
        // keep their previous names.
        filledButton.normalSprite = buttonOnImageName;
        filledButton.hoverSprite = buttonOnImageName;
        filledButton.target.spriteName = filledButton.normalSprite;
    }

    public int CompareTo(SlotItemButton other)
    {
        return this.buttonIndex.CompareTo(other.buttonIndex);
    }
}
