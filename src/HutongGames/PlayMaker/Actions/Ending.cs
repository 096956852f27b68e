//---------------------------------------------------
// Custom actions for DramaDirector.
//---------------------------------------------------

using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory(ActionCategory.Level)]
	[Tooltip("Control a character.")]
	public class HandleEndingButtons : FsmStateAction
	{
		public UIButtonEventDispatcher[] buttonEventDispatchers;

		public override void Reset()
		{
			buttonEventDispatchers = null;
		}

		public override void OnEnter()
		{
			foreach (var button in buttonEventDispatchers)
			{
				// Handlers are added on every entry and removed in OnExit, so re-entering the state
				// subscribes once.
				button.ClickHandler += HandleButtonClick;
			}
		}

		public override void OnExit()
		{
			foreach (var button in buttonEventDispatchers)
			{
				button.ClickHandler -= HandleButtonClick;
			}
		}

		void HandleButtonClick(GameObject sender)
		{
			// Only the first dispatcher triggers an action; clicks on the others are ignored.
			if (sender == buttonEventDispatchers[0].gameObject)
			{
				Manager.SceneManager.OnClickContinue();
			}
		}

		public override void OnUpdate()
		{
			// Check back key
			if (Input.GetKeyDown(KeyCode.Escape))
			{
				PopupManager popupMgr = Manager.PopupManager;
				if (popupMgr.IsShowing)
				{
					popupMgr.HideLastPopup();
				}
				else
				{
					Manager.SceneManager.OnClickContinue();
				}				
			}
		}
	}

	[ActionCategory(ActionCategory.Level)]
	[Tooltip("Control a character.")]
	public class UpdateEndingScene : FsmStateAction
	{
		public Renderer[] heroRenderers;
		public UILabel messageLabel;

		public override void Reset()
		{
			heroRenderers = null;
			messageLabel = null;
		}

		public override void OnEnter()
		{
			int heroIndex;
			// Takes the fifth character of HeroKey as a 1-based hero number. Example: digit 2
			// shows heroRenderers[1]; a non-digit shows nothing.
			if (int.TryParse(Manager.UserProfileManager.GetSelectedProfile().HeroKey.Substring(4, 1), out heroIndex))
			{
				heroIndex--;
				// Only the upper bound is checked; a digit of 0 gives index -1.
				if (heroRenderers.Length > heroIndex)
				{
					heroRenderers[heroIndex].enabled = true;
				}
			}

			if (messageLabel != null)
			{
				Localization localization = Localization.instance;

				messageLabel.text = localization.Get("txt_EndGameMsg");
			}

			// Clears the ended flag once the ending screen has been set up.
			Manager.UserProfileManager.GetSelectedProfile().IsGameEnded = false;
		}
	}
}
