/*
 * Holds plain data objects for registration: ClubData combines a team, its home and its pickup
 * players, and HomeData copies the id, team id and name of one home record.
 */
using System.Collections.Generic;

namespace Soccer.UIScene
{
	public class ClubData
	{
		public int clubId;
		public string clubName;
		public int homeId;
		public int type;
		//typeが1のチームはＪ１、２のチームはＪ２
		public string homeName;
		public string description;
		public List<PlayerListData> playerList;
		
		
	}
	
	public class HomeData
	{
		public int homeId;
		public string homeName;
		public int clubId;
		public HomeData()
		{
			
		}
		
		/// <summary>
		/// Copies only the id, team id and name from the home record.
		/// </summary>
		public HomeData(Soccer.Common.HomeModelAbstract.Param townHome)
		{
			homeId = townHome.Id;
			clubId = townHome.TeamId;
			homeName = townHome.Name;
		}
		
		
	}
}
