/*
 * Configures a generic message popup from a setup hash after the base setup. It handles an
 * optional sprite with its background, scale and position, an optional caption, and an optional
 * banner with text. Scales and positions arrive as "x,y" strings.
 */
using UnityEngine;
using System.Collections;
using ex2D;

public class MessagePopup : BasicPopup {
	public const string ATTKEY_POPUP_IMAGE = "Image";
	public const string ATTKEY_POPUP_IMAGE_SCALE = "ImageScale";
	public const string ATTKEY_POPUP_IMAGE_POS = "ImagePosition";
	public const string ATTKEY_POPUP_IMAGEBG_POS = "ImageBGPosition";
	public const string ATTKEY_POPUP_IMAGE_TEXT = "ImageText";
	public const string ATTKEY_POPUP_IMAGE_TEXT_POS = "ImageTextPosition";
	
	public const string ATTKEY_POPUP_BANNER_VISIBLE = "BannerVisible";
	public const string ATTKEY_POPUP_BANNER = "Banner";
	public const string ATTKEY_POPUP_BANNER_TEXT = "BannerText";

	[SerializeField]
	protected UISprite image;
	[SerializeField]
	protected UISprite imageBG;
	[SerializeField]
	protected UILabel imageText;
	
	[SerializeField]
	protected UISprite banner;
	[SerializeField]
	protected UILabel bannerText;
	
	public override void SetupUI(Hashtable pAttributeHash) {
		base.SetupUI(pAttributeHash);
		
		if(image) {
			if(pAttributeHash.ContainsKey(ATTKEY_POPUP_IMAGE)) {
				// The image and its background are enabled only when an "Image" sprite name is
				// given.
				image.spriteName = (string) pAttributeHash[ATTKEY_POPUP_IMAGE];
				image.MakePixelPerfect();
				image.enabled = true;
				if(imageBG) {
					imageBG.enabled = true;
				}
				
				if(pAttributeHash.ContainsKey(ATTKEY_POPUP_IMAGE_SCALE)) {
					string[] scales = ((string) pAttributeHash[ATTKEY_POPUP_IMAGE_SCALE]).Split(',');
					// Values that do not split into exactly two parts are ignored, and a
					// non-numeric part makes float.Parse throw. For example, "0.5,0.5" gives scale
					// (0.5, 0.5, 1).
					if(scales.Length == 2) {
						image.cachedTransform.localScale = new Vector3(float.Parse( scales[0] ), float.Parse( scales[1] ), 1 );
					}
				}
				
				if(pAttributeHash.ContainsKey(ATTKEY_POPUP_IMAGE_POS)) {
					string[] positions = ((string) pAttributeHash[ATTKEY_POPUP_IMAGE_POS]).Split(',');
					if(positions.Length == 2) {
						// The image and its background share the same x,y, with the image at z -3
						// and the background at z -2.
						image.cachedTransform.localPosition = new Vector3(float.Parse(positions[0]),float.Parse(positions[1]),-3);
						if(imageBG) {
							imageBG.cachedTransform.localPosition = new Vector3(float.Parse(positions[0]),float.Parse(positions[1]),-2);
						}
					}
				}
			}
			
			if(imageBG) {
				// This runs after ImagePosition, so an ImageBGPosition entry overrides the
				// background position taken from it. It applies even when no image name was given.
				if(pAttributeHash.ContainsKey(ATTKEY_POPUP_IMAGEBG_POS)) {
					string[] positions = ((string) pAttributeHash[ATTKEY_POPUP_IMAGEBG_POS]).Split(',');
					if(positions.Length == 2) {
						imageBG.cachedTransform.localPosition = new Vector3(float.Parse(positions[0]),float.Parse(positions[1]),-2);
					}
				}
			}
			
			// The caption is handled only when the image field is assigned, because this block
			// sits inside that check.
			if(imageText) {
				if(pAttributeHash.ContainsKey(ATTKEY_POPUP_IMAGE_TEXT)) {
					imageText.text = (string) pAttributeHash[ATTKEY_POPUP_IMAGE_TEXT];
					imageText.enabled = true;
				}
				
				if(pAttributeHash.ContainsKey(ATTKEY_POPUP_IMAGE_TEXT_POS)) {
					string[] positions = ((string) pAttributeHash[ATTKEY_POPUP_IMAGE_TEXT_POS]).Split(',');
					if(positions.Length == 2) {
						imageText.cachedTransform.localPosition = new Vector3(float.Parse(positions[0]),float.Parse(positions[1]),-3);
					}
				}
			}
		}
		
		if(banner) {
			// BannerVisible must be a string that bool.Parse accepts, such as "true". When it is
			// absent or false, both the banner and its text are hidden.
			if(pAttributeHash.ContainsKey(ATTKEY_POPUP_BANNER_VISIBLE) && bool.Parse((string) pAttributeHash[ATTKEY_POPUP_BANNER_VISIBLE])) {
				if(pAttributeHash.ContainsKey(ATTKEY_POPUP_BANNER)) {
					banner.spriteName = (string) pAttributeHash[ATTKEY_POPUP_BANNER];
					banner.MakePixelPerfect();
					banner.enabled = true;
				}
				
				if(pAttributeHash.ContainsKey(ATTKEY_POPUP_BANNER_TEXT)) {
					bannerText.text = (string) pAttributeHash[ATTKEY_POPUP_BANNER_TEXT];
					bannerText.enabled = true;
				}
			} else {
				banner.enabled = false;
				bannerText.enabled = false;
			}
		}
	}
}
