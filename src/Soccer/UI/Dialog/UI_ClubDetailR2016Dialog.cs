using System.Collections.Generic;
using Soccer.Common;
using Soccer.UIScene;

namespace Soccer.UI.Dialog
{
	/// <summary>
	/// クラブ詳細（2016登録）. Also keeps the id of the club whose players were chosen.
	/// </summary>
	public class UI_ClubDetailR2016Dialog : UI_ClubDetailDialog
	{
		public void Init(ClubData club, string playersClubName, List<HomeData> homes, int playersId,
			Dictionary<int, PersonCustomModel.Param> persons, List<CardModel.Param> cards,
			AjaxTutorialController.RegisterTop.Model.Param masterModels)
		{
			Init(club, club.clubName, club.homeId, playersClubName, homes, playersId, persons, cards, masterModels);
		}
	}
}
