/*
 * A PlayMaker state action that, on entering its state, finds the object chosen in
 * userProfileMgrObject and caches its UserProfileManager component.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
  [ActionCategory("Game Logic - Level Selection")]
  [Tooltip("Select level from UI")]
  public class LoadGameLevel : FsmStateAction
  {
    [RequiredField]
    [CheckForComponent(typeof(UserProfileManager))]
    [Tooltip("UserProfileManager")]
    public FsmOwnerDefault userProfileMgrObject;
    private UserProfileManager userProfile;
    private int currentDungeon;

    public override void Reset()
    {
      this.currentDungeon = 0;
    }

    public override void OnEnter()
    {
      // Depending on how userProfileMgrObject is set, this resolves to the FSM's owner or to an
      // explicitly assigned GameObject.
      GameObject ownerDefaultTarget = this.Fsm.GetOwnerDefaultTarget(this.userProfileMgrObject);
      this.userProfile = ownerDefaultTarget.GetComponent<UserProfileManager>();
    }
  }
}
