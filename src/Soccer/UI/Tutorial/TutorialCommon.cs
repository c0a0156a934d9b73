
/*
 * Defines the tutorial progress steps and the numeric IDs for first-visit screens.
 */
namespace Soccer.UI.Tutorial
{
	/// <summary>
	/// Steps are numbered 0 to 7 in order and end with Complete.
	/// </summary>
	public enum Progress {
		Regist = 0,
		InGameTutorial = 1,
		InGameVS = 2,
		Gacha = 3,
		Stamen = 4,
		Prologue = 5,
		Quest = 6,
		Complete = 7,
	}
	/// <summary>
	/// Values are grouped in hundreds by area, and the Stamen and League entries form one run from
	/// 300 to 312.
	/// </summary>
	public enum FirstVisitShift {
		Town 		       = 100,
		Helper 		   = 200,
		StamenStatus       = 300,
		StamenCoach        = 301,
		StamenTactics      = 302,
		StamenStadium      = 303,
		StamenFormation    = 304,
		StamenAutoOrganize = 305,
		StamenTraining     = 306,
		StamenTrainingWindow = 307,
		StamenPlayerList   = 308,
		StamenPlayerSell   = 309,
		LeagueTop          = 310,
		LeagueVS           = 311,
		LeagueClosed       = 312,
		BaseballDeck = 600, 
		AwakenSet = 701,
		AwakenOpen2 = 702,
	}
}
