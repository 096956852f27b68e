/// <summary>
/// The mode of the next or current battle. Normal is another name for PVE; PVE comes first so that its name is
/// the one Enum.GetName returns.
/// </summary>
public enum GamePlayMode
{
	PVE = 0,
	Normal = PVE,
	PVP = 1,
	FakePVP = 2
}
