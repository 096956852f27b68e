using UnityEngine;

/// <summary>
/// A place on the map, found by its Rigidbody: a summoner whose marker id is this one calls its minions when its
/// tracker reaches it.
/// </summary>
public class Marker : MonoBehaviour
{
	[SerializeField]
	private int id;

	public int Id
	{
		get { return id; }
		set { id = value; }
	}
}
