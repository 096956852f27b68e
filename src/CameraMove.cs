/*
 * Makes the camera follow a target object along x, holding it CAM_X_DIFF away and keeping it
 * inside the map. Start must run first: it finds GameCore, targets the summoned hero's parent,
 * snaps the camera to the offset and caches the EnvManager that FixedUpdate needs. ChangeTarget
 * and ChangeXDiff change what FixedUpdate follows.
 */
using UnityEngine;

public class CameraMove : MonoBehaviour {
	public const float MAX_RESOLUTION = 1280f;
	[SerializeField] private float CAM_WIDTH = -2;

	[SerializeField]
	private float CAM_SPEED = 4f;
	[SerializeField]
	private float CAM_START_CHASE_DIST = 1.0f;
	private GameObject targetObject;
	private UnitManager unitManager;
	[SerializeField]
	private float CAM_X_DIFF = -100.0f; // chase with some position diff
	private EnvManager envManager;

	// Use this for initialization
	public void Start () {
		GameObject gameCore = GameObject.Find ("GameCore");
		unitManager = gameCore.GetComponent<UnitManager> ();
		targetObject = unitManager.SummonedHero.transform.parent.gameObject;

		// init cam pos
		float xStart = targetObject.transform.position.x;
		Vector3 newCamPos = transform.position;
		// With the default -100, the camera sits 100 units right of the target: target x 5 gives
		// camera x 105.
		newCamPos.x = xStart - CAM_X_DIFF;
		transform.position = newCamPos;

		envManager = gameCore.GetComponent<EnvManager> ();
	}

	public void ChangeTarget(GameObject newTarget) {
		targetObject = newTarget;
	}

	public void ChangeXDiff(float newXDiff) {
		CAM_X_DIFF = newXDiff;
	}
	
	public void FixedUpdate () {
		// Follow Target
		if (targetObject != null) {
			Vector3 newCamPos = transform.position;
			// Lerp closes a fraction of the gap each step, so with smoothDeltaTime 0.02 and speed
			// 4 it moves 8% closer.
			newCamPos.x = Mathf.Lerp(transform.position.x, targetObject.transform.position.x - CAM_X_DIFF , Time.smoothDeltaTime * CAM_SPEED);
			transform.position = newCamPos;
			
			// orthographicSize is half the view height, so scaling it by width over height gives
			// half the view width; the *2f/2 cancels.
			float fInClusionHalfWidth = Camera.main.GetScreenWidth()/ Camera.main.GetScreenHeight() * Camera.main.orthographicSize *2f/2;

			envManager.BoundInMap( gameObject , fInClusionHalfWidth , fInClusionHalfWidth);
		}
	}

	public void OnGUI2() {
		if (Manager.UserProfileManager.GetSelectedProfile ().GameMode == GamePlayMode.PVP) {
			if (GUI.Button (new Rect(Screen.width - 100, 60, 100, 40), "Chase other hero")) {
				// Any target other than the enemy hero, including the parent set in Start,
				// switches to the enemy hero.
				if (targetObject != unitManager.SummonedEnemyHero.gameObject){
					targetObject = unitManager.SummonedEnemyHero.gameObject;
				} else {
					targetObject = unitManager.SummonedHero.gameObject;
				}
			}
		}
	}
}
