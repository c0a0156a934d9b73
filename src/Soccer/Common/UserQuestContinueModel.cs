namespace Soccer.Common
{
	/// <summary>
	/// 混戦報酬取得モデル
	/// </summary>
	public class UserQuestContinueModel : UserQuestContinueModelAbstract
	{

	}
}
