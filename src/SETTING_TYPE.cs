/// <summary>
/// What a storyboard SETUP action changes, parsed from its setupType (ignoring case).
/// </summary>
public enum SETTING_TYPE
{
	HP,
	MP,
	MP_RATE,
	DEFENSE,
	SKILL,
	ITEM,
	CONTROL
}
