/*
 * Adds read-only mission text and a link string to a town mission record. Both are filled through
 * their public serialized fields.
 */
using System;

namespace Soccer.Common
{
    public class TownMissionModel : TownMissionModelAbstract
	{
		public Param result;

		[Serializable]
		public new class Param : TownMissionModelAbstract.Param
		{
			public string _text;
			public string _link;

			public string Text {
				get { return _text;}
			}
			public string Link {
				get { return _link;}
			}

         }
      }
}
