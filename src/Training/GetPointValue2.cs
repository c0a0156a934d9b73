/*
 * Gives each PointEffectManager.PointType value its own bit, so several point kinds can be
 * combined in one flags value.
 */
namespace Training
{
	// GetPointEffect.SetPoint の表示種類（PointEffectManager.EffectData.pointType のビット）
	public static class GetPointValue2
	{
		[System.Flags]
		public enum PointType
		{
			Normal = 1 << PointEffectManager.PointType.Base,
			Bonus = 1 << PointEffectManager.PointType.Bonus,
			Combo = 1 << PointEffectManager.PointType.Combo,
		}
	}
}
