// Stand-in for the ex2D plug-in's exSpriteAnimation: plays a sprite's animations by name on the frame loop.
using UnityEngine;

public class exSpriteAnimation : MonoBehaviour
{
	/// <summary>Seconds an animation lasts: the art is missing, so one length serves every animation.</summary>
	public float duration = 1f;

	private string playing;
	private float time;

	public void Play(string name)
	{
		playing = name;
		time = 0f;
	}

	public bool IsPlaying(string name)
	{
		return playing != null && playing == name;
	}

	private void Update()
	{
		if (playing == null) return;
		time += Time.deltaTime;
		if (time >= duration) playing = null;
	}
}
