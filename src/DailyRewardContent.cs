/*
 * Fills one day's cell of the daily reward grid from a gift Definition: the day label, an optional
 * cookie reward with its icon and count, and a highlight state that greys the icon and hides the
 * glow when off.
 */
using UnityEngine;

public class DailyRewardContent : MonoBehaviour {
	public const string KEY_IMAGE_AWARD				= "daily_bar_5";
	public const string KEY_IMAGE_AWARD_HIGHLIGHT	= "daily_bar_5_glow";

	private const float DRAW_REWARD_Y		= -60f;
	private const float DRAW_REWARD_COOKIE	= -10f;
	private const float DRAW_REWARD_GEMS	= -120f;

	[SerializeField] private UISprite awardGlowImage;
	[SerializeField] private UISprite gemsImage;
	[SerializeField] private UILabel awardGems;
	[SerializeField] private UILabel awardDay;

	public void SetupContent(Definition giftDef, bool highLight) {
		Localization localization = Localization.instance;
		// The localized txt_Day text is used as a format string, with {0} replaced by the
		// definition's Key.
		awardDay.text = string.Format(localization.Get("txt_Day"), giftDef.Key);

		// The reward shows only when a Cookies attribute exists and parses to a nonzero int, and
		// its raw string becomes the label text. The Icon attribute must then hold a sprite name.
		if (giftDef.AttributeMap.ContainsKey("Cookies") && int.Parse(giftDef.GetAttributeValue("Cookies")) != 0) {
			gemsImage.spriteName = (string)giftDef.AttributeMap["Icon"];
			gemsImage.MakePixelPerfect();
			gemsImage.enabled = true;
			awardGems.enabled = true;
			awardGems.text = (string)giftDef.AttributeMap["Cookies"];
		} else {
			gemsImage.enabled = false;
			awardGems.enabled = false;
		}

		if (!highLight) {
			// Highlight off halves the icon's RGB to mid-grey and hides the glow; hidden reward
			// widgets stay hidden either way.
			gemsImage.color = new Color(0.5f, 0.5f, 0.5f, 1f);
			awardGlowImage.enabled = false;
		} else {
			gemsImage.color = new Color(1f, 1f, 1f, 1f);
			awardGlowImage.enabled = true;
		}
	}
}
