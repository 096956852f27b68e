using UnityEngine;

/// <summary>
/// An NGUI image button with a caption, as the map's stage points and the dungeon buy button are.
/// </summary>
public class UIEnhancedImageButton : UIImageButton
{
	public UILabel lable;
}
