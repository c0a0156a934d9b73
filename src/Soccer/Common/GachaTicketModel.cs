/*
 * Concrete gacha-ticket model that adds nothing but an empty constructor to its base.
 */
using Soccer.Common;

namespace Soccer.Common
{
	public class GachaTicketModel : GachaTicketModelAbstract
	{
		public GachaTicketModel()
		{
		}
	}
}
