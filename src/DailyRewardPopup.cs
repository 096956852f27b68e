/*
 * Replaces the base layout entirely: instead of reading the attribute table, it fills each
 * DailyRewardContent cell from the gift configuration.
 */
using UnityEngine;
using System.Collections;

public class DailyRewardPopup : BasicPopup {
	[SerializeField] private DailyRewardContent[] dailyRewardContentList;

	private Definition def;
	private Configuration config;
	private int imageScale = 71;

	public override void SetupUI(Hashtable pAttributeHash) {
		for (int i = 0; i < dailyRewardContentList.Length; i++) {
			// Cell i counts from 0 and is highlighted when AwardGift exceeds i, so AwardGift 3
			// lights the first three cells. Its definition comes from internal key i+1, so the
			// first cell uses "1".
			bool highLight = Manager.DailyRewardManager.AwardGift > i;
			Definition giftDef = Manager.GiftConfig.GetDefinitionByInternalKey((i + 1).ToString());
			dailyRewardContentList[i].SetupContent(giftDef, highLight);
		}
	}
}
