
/*
 * Concrete gacha model adding only an empty constructor to its abstract base.
 */
namespace Soccer.Common
{
	public class GachaModel : GachaModelAbstract
	{
		public GachaModel()
		{
		}

	}
}
