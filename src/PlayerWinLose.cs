/// <summary>
/// A battle's result. The result popup reads the number: 1 is a victory, 3 a defeat.
/// </summary>
public enum PlayerWinLose
{
	Draw = 0,
	Win = 1,
	Lose = 3
}
