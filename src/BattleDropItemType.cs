/// <summary>
/// Values run from 1 to 4: Item 1, Money 2, Hp 3, Sp 4; the default 0 is unnamed.
/// </summary>
public enum BattleDropItemType
{
	Item = 1,
	Money,
	Hp,
	Sp
}
