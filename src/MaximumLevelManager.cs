/// <summary>
/// Number of levels in the game (Track_1 to Track_150 in Resources).
/// </summary>
public static class MaximumLevelManager
{
	public static int MaxTotalLevels = 150;
}
