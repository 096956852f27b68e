/*
 * Shows the selected profile's coins and gems on two labels, refreshing them every frame.
 * SetupCoinAnimation instead tweens the coin label toward a target over half a second, pausing the
 * refresh until EndCoinAnimation writes the final value.
 */
using UnityEngine;

public class CoinInfo : MonoBehaviour
{
	public UILabel gemText;
	public UILabel coinText;
	
	private UserProfile userProfile;
	
	private bool startAnimation = false;
	private float animateGemsNo;
	private float animateCoinsNo;
	
	private float beforeGemsNo;
	private float beforeCoinsNo;
	
	public void Start()
	{
		userProfile = Manager.UserProfileManager.GetSelectedProfile();
	}
	public void Update()
	{
		if (userProfile != null)
		{
			if (startAnimation == false)
			{
				coinText.text = userProfile.Coins.ToString();
				gemText.text = userProfile.Gems.ToString();
			}
		}
	}

	public void SetupCoinAnimation (int targetGems, int targetCoins)
	{ 
		animateCoinsNo = targetCoins;
		// The label must hold a plain integer, since its shown value is where the tween starts.
		beforeCoinsNo = int.Parse(coinText.text);
		startAnimation = true;
		iTween.ValueTo(gameObject, iTween.Hash("from", 0, "to", 1, "time", 0.5f, "easetype", iTween.EaseType.linear,"onupdate", "UpdateCoinAnimate","oncomplete","EndCoinAnimation"));
	}
	
	public void UpdateCoinAnimate (float value)
	{
		// Interpolates linearly, e.g. from 100 to 200 at value 0.25 shows 125.
		coinText.text = ((int)(beforeCoinsNo + (animateCoinsNo - beforeCoinsNo) * value)).ToString(); 
	}
	
	public void EndCoinAnimation ()
	{
		coinText.text = animateCoinsNo.ToString(); 
		startAnimation = false;
	}
}
