namespace Soccer.Common
{
	/// <summary>
	/// タウン空室数取得モデル
	/// </summary>
	public class TownVacantModel : TownVacantModelAbstract
	{
	}
}
