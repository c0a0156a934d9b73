namespace Soccer.Common
{
	/// <summary>
	/// タウン建設可能数取得モデル
	/// </summary>
	public class TownBuildableModel : TownBuildableModelAbstract
	{

	}
}
