/// <summary>
/// 武器ソート用
/// </summary>
public enum WeaponSortType
{
	Id,
	Level,
	Attack,
	Defense,
	Total,
	MaxLevel,
	Sell
}

public enum WeaponType
{
	None = 0,
	Sword = 1,
	Spear = 2,
	Hammer = 3,
	Gun = 4,
	Wand = 5,
	/// <summary>
	/// Enemy is negative, which keeps it apart from the weapon type values 0 to 5.
	/// </summary>
	Enemy = -1
}

public enum WeaponMaterialType
{
	Plant = 1,
	Iron = 2,
	Crystal = 3
}

public enum WeaponMaterialTypeFilterType
{
	/// <summary>
	/// All adds a zero filter value, and the other values match the WeaponMaterialType numbers.
	/// </summary>
	All = 0,
	Plant = 1,
	Iron = 2,
	Crystal = 3
}
