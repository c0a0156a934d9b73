/// <summary>
/// Members without a value count up from the one before, so Bullet3 is 3, Cookware 0x3E and
/// EnemyAirLv3HomingShoot 0x4B4; the grenade names here have different numbers from those in
/// BulletHitEffect.
/// </summary>
public enum BulletType
{
	Bullet1 = 1,
	Bullet2,
	Bullet3,
	MagicBall1 = 0xA,
	MagicBall2 = 0xB,
	SpMagicBall = 0xF,
	MagicBall1Dammy = 0x10,
	Grenade = 0x32,
	GrenadePoison = 0x33,
	GrenadeBlackBomb = 0x34,
	GrenadePoisonStrong = 0x35,
	RollCake = 0x3D,
	Cookware,
	EnemySeaBullet = 0x191,
	EnemySeaChargeBullet = 0x193,
	EnemyPlantArcShoot = 0x194,
	EnemyAirHomingShoot = 0x4B1,
	EnemyAirFireBall,
	EnemyLandRock,
	EnemyAirLv3HomingShoot
}
