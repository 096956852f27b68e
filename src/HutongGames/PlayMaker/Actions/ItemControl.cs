using System.Collections.Generic;
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	/// <summary>
	/// The battle's item slots, beside SummonControl and HeroControl: the slot buttons of the item group get, in order,
	/// the items of the profile's slot list for the mode (the first list in PVE, the second against an opponent), and
	/// the slots past them are locked. A press uses one
	/// of the item if the profile holds any: a potion heals the hero by its value, a bomb hits every unit of the other
	/// side for its value, a freeze holds those units still for its value in seconds. The slots then cool down together
	/// for ItemCoolDown seconds, refusing presses meanwhile.
	/// </summary>
	[ActionCategory("Game Logic - Main Game")]
	[Tooltip("Item Control")]
	public class ItemControl : FsmStateAction
	{
		[RequiredField]
		[CheckForComponent(typeof(UnitManager))]
		public FsmOwnerDefault gameObject;

		public FsmFloat itemCoolDown = 5f;

		private UnitManager unitManager;
		private List<Character> frozen = new List<Character>();
		private float freezeTime;
		private float coolDownTimer;

		public float ItemCoolDown
		{
			get { return itemCoolDown.Value; }
		}

		public override void OnEnter()
		{
			GameObject go = Fsm.GetOwnerDefaultTarget(gameObject);
			unitManager = go.GetComponent<UnitManager>();
			UserProfile profile = Manager.UserProfileManager.GetSelectedProfile();
			int slotList = profile.GameMode == GamePlayMode.PVE ? 0 : 1;
			List<string> items = Manager.UserProfileManager.GetListConfig(profile.HeroKey + "_" + slotList + "_" + UserProfileManager.KEY_SLOT_ITEM);
			SlotItemButton[] buttons = go.GetComponent<InGameObjectCollector>().slotItemGroup.GetComponentsInChildren<SlotItemButton>();
			System.Array.Sort(buttons);
			for (int i = 0; i < buttons.Length; i++)
			{
				buttons[i].ItemControl = this;
				if (i < items.Count)
				{
					buttons[i].SetupButton(Manager.ItemConfig.GetDefinitionByInternalKey(items[i]));
				}
				else
				{
					buttons[i].LockButton();
				}
			}
		}

		/// <summary>
		/// The slots cool down, and the frozen units thaw when the freeze has run out.
		/// </summary>
		public override void OnUpdate()
		{
			coolDownTimer -= Time.deltaTime;
			freezeTime -= Time.deltaTime;
			if (frozen.Count > 0 && freezeTime <= 0f)
			{
				Freeze(false);
			}
		}

		public bool PressedItemButton(string itemKey)
		{
			UserProfile profile = Manager.UserProfileManager.GetSelectedProfile();
			if (coolDownTimer > 0f || profile.InGameItemQty[itemKey] <= 0)
			{
				return false;
			}
			profile.InGameItemQty[itemKey]--;
			coolDownTimer = ItemCoolDown;
			float value = float.Parse(Manager.ItemConfig.GetDefinitionByInternalKey(itemKey).GetAttributeValue("affectedValue"));
			Hero hero = unitManager.SummonedHero;
			switch (itemKey)
			{
				case "Potion":
					hero.Hp = Mathf.Min(hero.MaxHp, hero.Hp + value);
					break;
				case "Bomb":
					foreach (Unit unit in hero.UnitsInRange(hero.OtherSide, float.MaxValue))
					{
						unit.DealDamage(value, 0f, 0f);
					}
					break;
				case "Freeze":
					foreach (Unit unit in hero.UnitsInRange(hero.OtherSide, float.MaxValue))
					{
						if (unit.Fsm != null)
						{
							frozen.Add((Character)unit);
						}
					}
					freezeTime = value;
					Freeze(true);
					break;
			}
			return true;
		}

		private void Freeze(bool freeze)
		{
			foreach (Character unit in frozen)
			{
				if (unit != null)
				{
					unit.TriggerFreezeUnit(freeze);
				}
			}
			if (!freeze)
			{
				frozen.Clear();
			}
		}
	}
}
