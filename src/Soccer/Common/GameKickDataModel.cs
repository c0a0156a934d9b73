/*
 * Single kick-data model whose result holds one Param; Apply only calls the base implementation.
 */
using System;
using Soccer.Common;

namespace Soccer.Common
{
	[Serializable]
	public class GameKickDataModel : GameKickDataModelAbstract
	{
		public Param result;

		[Serializable]
		public class Param : GameKickDataModelAbstract.Param
		{
			public Param()
			{
			}
		}

		public override void Apply()
		{
			base.Apply();
		}
	}
}
