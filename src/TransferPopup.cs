/*
 * Converts gems into coins for the selected profile and plays the transfer feedback.
 * TransferPressed checks the gem balance, calls the wrapper's transfer, writes the "- gems" and "+
 * coins" labels and restarts the position tweens while holding the color tweens off;
 * EndCoinPosTransfer starts those color tweens. Too few gems opens a message popup whose Confirm
 * opens the shop, and GetGemsPressed closes this popup and sets a flag that FinishHide turns into
 * opening the shop.
 */
using UnityEngine;
using System.Collections;

public class TransferPopup : BasicPopup
{
		[SerializeField]private UILabel transferCoinEffect;
		[SerializeField]private UILabel transferGemEffect;
		[SerializeField]private CoinInfo coinInfo;

		[SerializeField]private TransferPackage transferPackage;
		[SerializeField]private Transform package;

		Vector3 initCoinPos, initGemPos;

		
		[SerializeField]TweenPosition tweenTransferCoinPos, tweenTransferGemPos;
		[SerializeField]TweenColor tweenTransferCoinColor, tweenTransferGemColor;
		
		private Definition def;
		private Configuration config;
		/// <summary>
		/// Set by GetGemsPressed and consumed and cleared in FinishHide, so the shop opens from the
		/// hide path rather than straight from the button.
		/// </summary>
		private bool moreGemsPressed;
		
		private int transferGemNum = 1;
		private int transferCoinsNum = 100;
	
		public TransferPopup()
	    {
	    }
		
		public virtual void SetupUI(Hashtable pAttributeHash)
		{
		}
		
		public override void FinishHide()
		{
			base.FinishHide();
			
			if(moreGemsPressed)
			{
				Manager.PopupManager.ShowPopup(PopupType.Shop, null, null);
				moreGemsPressed = false;
			}
		}
		
		private void GetGemsPressed()
		{
			OnClickClose(gameObject);
			moreGemsPressed = true;
		}
		
		private void EndCoinPosTransfer()
		{
			tweenTransferCoinColor.Reset();
			tweenTransferCoinColor.enabled = true;
			
			tweenTransferGemColor.Reset();
			tweenTransferGemColor.enabled = true;
		}
		
		public void TransferPressed(int gemNum, int coinNmu)
		{
			transferCoinsNum = coinNmu;
			transferGemNum = gemNum;
				
			// A zero gem count takes the else branch even with gems on hand; gems 1 with gemNum 2
			// also lands there.
			if(Manager.UserProfileManager.GetSelectedProfile().Gems >= this.transferGemNum && transferGemNum != 0)
			{
				// Reads the balances before TransferGemToCoin is called, so the coin animation is
				// set up from the pre-transfer values.
				coinInfo.SetupCoinAnimation(Manager.UserProfileManager.GetSelectedProfile().Gems, Manager.UserProfileManager.GetSelectedProfile().Coins);
				Manager.M2Wrapper.TransferGemToCoin(this.transferGemNum, this.transferCoinsNum);
				
				transferGemEffect.text = "- " + this.transferGemNum.ToString();
				transferCoinEffect.text = "+ " + this.transferCoinsNum.ToString();
				
				tweenTransferCoinPos.Reset();
				tweenTransferCoinPos.enabled = true;
				
				tweenTransferGemPos.Reset();
				tweenTransferGemPos.enabled = true;
				
				// Reset but left disabled; EndCoinPosTransfer is what enables them.
				tweenTransferCoinColor.Reset();
				tweenTransferCoinColor.enabled = false;
				
				tweenTransferGemColor.Reset();
				tweenTransferGemColor.enabled = false;
				
				Manager.Audio.SoundControl.PlayCommonSFX(SoundControl.CommonSFX.Button02);
			}
			else
			{
				Localization local = Localization.instance;
				
				Hashtable attributes = new Hashtable();
				attributes.Add(ATTKEY_POPUP_TITLE, local.Get("txt_NotEnoughGemsTitle"));
				attributes.Add(ATTKEY_POPUP_MSG, local.Get ("txt_NotEnoughGemsMsg"));
				attributes.Add(ATTKEY_POPUP_ICON, "icon_caution");
				attributes.Add(ATTKEY_POPUP_YES_BTN_LABLE, " ");
				attributes.Add(ATTKEY_POPUP_NO_BTN_LABLE, " ");
				attributes.Add(ATTKEY_POPUP_CLOSE_BTN_VISIBLE, "false");
				
				Manager.PopupManager.ShowPopup(PopupType.Message, ShopPopupResponse, attributes);
			}
		}
		
		private void ShopPopupResponse(PopupResponse response)
		{
			switch (response)
			{
				case PopupResponse.Confirm:
					Manager.PopupManager.ShowPopup(PopupType.Shop, null, null);
					break;
					
				case PopupResponse.Cancel:
					break;
				case PopupResponse.Close:
					break;
					
			}
		}
 }
