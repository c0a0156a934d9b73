/*
 * Parses a navigation record's Paths string into NaviLink entries, one for each comma-separated
 * segment. Each entry pairs an integer path ID with a float stay time in seconds.
 */
using System;
using System.Collections.Generic;

namespace Soccer.Common
{
	public class TownNavigationModel : TownNavigationModelAbstract
	{
		public Param result;

		[Serializable]
		public new class Param : TownNavigationModelAbstract.Param
		{
			/// <summary>
			/// 経路IDと滞在時間(秒)のリストを取得する
			/// </summary>
			public List<NaviLink> PathsNaviLink
			{
				get 
				{
					List<NaviLink> naviLinks = new List<NaviLink>();
					// Paths is parsed again on every read, so "3:1.5,7:0" gives links (3, 1.5) and
					// (7, 0). A segment that yields fewer than two parts makes linkList[1] throw.
					List<List<string>> strListList = ConvertToStringListList (Paths, ',', ':');

					foreach (List<string> linkList in strListList) 
					{
						naviLinks.Add (new NaviLink(ConvertToInt(linkList [0], 0), ConvertToFloat(linkList [1], 0f) ));
					}
					return naviLinks;
				}
			}
        }
    }
}
