/*
 * Registration variant of the club detail dialog that takes an explicit starting club name and
 * home.
 */
using System.Collections.Generic;
using Soccer.Common;
using Soccer.UIScene;

namespace Soccer.UI.Dialog
{
	/// <summary>
	/// クラブ詳細（2016クラブチェンジ）. Starts from the given club name and home.
	/// </summary>
	public class UI_ClubDetailCC2016Dialog : UI_ClubDetailDialog
	{
		/// <summary>
		/// Hides the base Init and makes it public, passing every argument through unchanged.
		/// </summary>
		public new void Init(ClubData club, string clubName, int homeId, string playersClubName, List<HomeData> homes, int playersId,
			Dictionary<int, PersonCustomModel.Param> persons, List<CardModel.Param> cards,
			AjaxTutorialController.RegisterTop.Model.Param masterModels)
		{
			base.Init(club, clubName, homeId, playersClubName, homes, playersId, persons, cards, masterModels);
		}
	}
}
