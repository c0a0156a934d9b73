namespace Soccer.Common
{
	/// <summary>
	/// トロフィー演出マスターモデル
	/// </summary>
	public class TrophyModel : TrophyModelAbstract
	{

	}
}
