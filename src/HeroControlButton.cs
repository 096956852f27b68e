using UnityEngine;
using HutongGames.PlayMaker.Actions;

/// <summary>
/// A move button: while it is held the hero walks its way, and stops when it is let go. The story may take the
/// control away.
/// </summary>
public class HeroControlButton : MonoBehaviour
{
	public Character.Direction moveDirection;

	public HeroControl HeroController { get; set; }

	public bool DisableControl { get; set; }

	void OnPress(bool isPressed)
	{
		if (!enabled || HeroController == null || DisableControl)
		{
			return;
		}
		HeroController.HeroMoveDirection = isPressed ? moveDirection : Character.Direction.None;
		HeroController.Move();
	}
}
