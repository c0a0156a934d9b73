namespace Soccer.Common
{
	/// <summary>
	/// タウンレベルモデル
	/// </summary>
	public class TownLevelModel : TownLevelModelAbstract
	{

	}
}
