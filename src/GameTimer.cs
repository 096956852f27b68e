/*
 * Measures time elapsed since a start point from Unity's Time.time and keeps it as seconds and as
 * a minutes:seconds:hundredths string. Elapsed time is refreshed each frame only while the trigger
 * flag is on, or by PauseTimer and StopTimer, and IsTimeUp compares it with TimeLimit.
 */
using UnityEngine;

public class GameTimer : MonoBehaviour {
	
	private float startTime;
	
	private string formatTime;
	
	private bool timerTrigger;
	private float ellapsedTime;

	private float timeLimit;

	public float TimeLimit {
		get {
			return timeLimit;
		}
		set {
			timeLimit = value;
		}
	}

	public float EllapsedTime {
		get {
			return ellapsedTime;
		}
		set {
			ellapsedTime = value;
		}
	}
	
	void Awake ()
	{
		startTime = Time.time;
	}
	
	void Update ()
	{
		if(timerTrigger)
			UpdateTimer();
	}
	
	void UpdateTimer(){
		ellapsedTime = Time.time - startTime;
		int minutes = (int)ellapsedTime / 60;
		int seconds = (int)ellapsedTime % 60;
		// Example: 75.4567 s gives 1 minute, 15 seconds and (int)7545.67 % 100 = 45 hundredths, so
		// the string is "1:15:45".
		int fraction = (int)(ellapsedTime*100) % 100;
		
		formatTime = minutes.ToString() + ":" + seconds.ToString("00") + ":" + fraction.ToString("00");
	}
	
	public string FormatTime {
		get {
			return formatTime;
		}
	}

	public float GetTimeBaseOnSecond(){
		return ellapsedTime;
	}

	public bool IsTimeUp(){
		return ellapsedTime > timeLimit;
	}
	
	public void ResetTimer(){
		startTime = Time.time;
		ellapsedTime = 0;
	}
	
	public void PauseTimer(){
		// The trigger starts false, so frame updates begin only after a first call here; each call
		// flips it and refreshes the elapsed time once.
		timerTrigger = !timerTrigger;
		UpdateTimer();
	}

	public void StopTimer(){
		timerTrigger = false;
		UpdateTimer ();
	}
}
