/*
 * Flies in a straight line to targetPosition at a constant speed using iTween, rotated to face the
 * target. On arrival it spawns an explosion mirrored to match its flight direction, then destroys
 * its whole root object.
 */
using UnityEngine;

public class TargetedBullet : TargetedAmmo
{
	[SerializeField]
	private GameObject explosion;
	public float speed = 10;

	protected override void Awake ()
	{
		base.Awake ();
	}

	protected override void Fire ()
	{
		IsFlying = true;
		RefreshFlyingDirection();
		
		// Atan2 of the vector to the target gives the z angle: a target up and to the right at
		// (+1, +1) gives 45 degrees.
		ammoTransform.eulerAngles = new Vector3(ammoTransform.eulerAngles.x, ammoTransform.eulerAngles.y, Mathf.Rad2Deg * Mathf.Atan2(targetPosition.y - ammoTransform.position.y, targetPosition.x - ammoTransform.position.x));
		
		// iTween calls Explode by name when the move ends, so the method name must stay "Explode".
		iTween.MoveTo(gameObject, iTween.Hash(
						"x", targetPosition.x, 
						"y", targetPosition.y,
			 			"speed", speed, 
						"easetype", iTween.EaseType.linear,
						"oncomplete", "Explode"));
	}

	protected override void Explode ()
	{
		IsFlying = false;

        if (explosion != null)
        {
            GameObject explosionObj = (GameObject)GameObject.Instantiate(explosion, ammoTransform.position, ammoTransform.rotation);

            // Left forces the explosion's x scale negative and Right forces it positive, both
            // taken from the prefab's magnitude. Any other direction keeps the instantiated scale.
            if (explosionObj != null && FlyingDirection == Character.Direction.Left)
            {
                explosionObj.transform.localScale = new Vector3(-Mathf.Abs(explosion.transform.localScale.x), explosion.transform.localScale.y, explosion.transform.localScale.z);
            }
            else if (FlyingDirection == Character.Direction.Right)
            {
                explosionObj.transform.localScale = new Vector3(Mathf.Abs(explosion.transform.localScale.x), explosion.transform.localScale.y, explosion.transform.localScale.z);
            }
        }
		
		Destroy(transform.root.gameObject);
	}
}
