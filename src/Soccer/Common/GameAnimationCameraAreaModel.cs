/*
 * Single camera-area model holding one result Param; neither type adds members beyond its base.
 */
using System;

namespace Soccer.Common
{
	public class GameAnimationCameraAreaModel : GameAnimationCameraAreaModelAbstract
	{
		public GameAnimationCameraAreaModel.Param result;

		[Serializable]
		public class Param : GameAnimationCameraAreaModelAbstract.Param
		{
			public Param()
			{
			}
		}
	}
}
