/// <summary>
/// Numbers ten languages from 0 to 9 with fixed integer values.
/// </summary>
public enum GameLanguage{
	English = 0,
	Japanese = 1,
	zh_Hant = 2,
	zh_Hans = 3,
	Korean = 4,
	French = 5,
	German = 6,
	Portuguese = 7,
	Spanish = 8,
	Italian = 9
}
