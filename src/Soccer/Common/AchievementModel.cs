using Soccer.Ajax;
using Soccer.Ajax.Param;

namespace Soccer.Common
{
	// アチーブメント
	public class AchievementModel : AchievementModelAbstract
	{
	}
}
