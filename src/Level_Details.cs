/// <summary>
/// One level's limits, held by the Track_Data of a Track_N prefab.
/// </summary>
[System.Serializable]
public class Level_Details
{
	public int Max_Hits;
	public float Max_Time;
}
