
namespace Soccer.Common
{
	// アチーブメント
	public class AchievementModel : AchievementModelAbstract
	{
	}
}
