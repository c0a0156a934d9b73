namespace Soccer.Common
{
	/// <summary>
	/// タウン施設建物分類マスタモデル
	/// </summary>
	public class TownBuildingCategoryModel : TownBuildingCategoryModelAbstract
	{
		/// <summary>
		/// A building's Category (the same numbers as UI_TownBuildSelectDialog.BuildType).
		/// </summary>
		public enum BuildingCategory
		{
			TOWN_OBJ = 1,
			STADIUM = 2,
			PRACTICE = 3,
			DECORATION = 4,
		}
	}
}
