/*
 * Adds read-only text, a current count and a target count to a sub-mission record. Serialization
 * fills the public fields, and the properties only read them.
 */
using System;

namespace Soccer.Common
{
    public class SubMissionModel : SubMissionModelAbstract
	{
		public Param result;

		[Serializable]
		public new class Param : SubMissionModelAbstract.Param
		{
			public string _text;
			public int _cnt;
			public int _tgt;

			public string Text {
				get { return _text;}
			}
			public int Count {
				get { return _cnt;}
			}
			public int TargetCount{
				get { return _tgt;}
			}

         }
      }
}
