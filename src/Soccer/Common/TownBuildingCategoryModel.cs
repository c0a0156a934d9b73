namespace Soccer.Common
{
	/// <summary>
	/// タウン施設建物分類マスタモデル
	/// </summary>
	public class TownBuildingCategoryModel : TownBuildingCategoryModelAbstract
	{

	}
}
