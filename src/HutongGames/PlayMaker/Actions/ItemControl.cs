using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	/// <summary>
	/// The battle's item slots: a press uses one of the item, if the profile holds any, and the slots then cool
	/// down for ItemCoolDown seconds. What the item does is not part of this action.
	/// </summary>
	[ActionCategory("Game Logic - Main Game")]
	[Tooltip("Item Control")]
	public class ItemControl : FsmStateAction
	{
		public FsmFloat itemCoolDown = 5f;

		public float ItemCoolDown
		{
			get { return itemCoolDown.Value; }
		}

		public bool PressedItemButton(string itemKey)
		{
			UserProfile profile = Manager.UserProfileManager.GetSelectedProfile();
			if (profile.InGameItemQty[itemKey] <= 0)
			{
				return false;
			}
			profile.InGameItemQty[itemKey]--;
			return true;
		}
	}
}
