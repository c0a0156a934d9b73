/*
 * Declares the serializable roulette master Param, which adds no fields to its base record.
 */
namespace Soccer.Common
{
	/// <summary>
	/// ルーレットマスターモデル
	/// </summary>
	public class RouletteModel : RouletteModelAbstract
	{
		[System.Serializable]
		public new class Param : RouletteModelAbstract.Param
        {

        }
    }
}
