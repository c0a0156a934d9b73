/// <summary>
/// 解除する実績
/// </summary>
[System.Serializable]
public class AchievementData
{
	public int id;
	public string key;
}
