/*
 * Id-keyed table of kick-data params, with the resource path fixed at json/GameKickData whatever
 * id is passed.
 */
using Soccer.Common;
using UnityEngine;
using System.Collections.Generic;

namespace Soccer.Common
{
	public class GameKickDatasModel : GameKickDataModelAbstract
	{
		public Dictionary<int, GameKickDataModel.Param> GameKickData;

		public override string GetResourcePath(int id = 0)
		{
			return "json/GameKickData";
		}
	}
}
