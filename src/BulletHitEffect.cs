/// <summary>
/// Every member has an explicit value and none of them is zero.
/// </summary>
public enum BulletHitEffect
{
	Grenade = 0xA,
	GrenadePoison = 0xFB4,
	GrenadeBlackBomb = 0xFB6,
	GrenadePoisonStrong = 0xFBA
}
