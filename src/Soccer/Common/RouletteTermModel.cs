/*
 * Declares the serializable roulette holding-period Param, which adds no fields to its base
 * record.
 */
namespace Soccer.Common
{
    /// <summary>
    /// ルーレット開催期間マスターモデル
    /// </summary>
    public class RouletteTermModel : RouletteTermModelAbstract
    {
		[System.Serializable]
		public new class Param : RouletteTermModelAbstract.Param
        {

        }
    }
}
