/*
 * Holds the result of a building level-up: building ID, name, level and count, the before-level
 * and before-count, and a text. It derives from no base model, and each property only reads its
 * public field, so values come only from serialization or direct field writes.
 */
using System;

namespace Soccer.Common
{
    public class TownBuildableLevelUpModel
    {
		public Param result;
		[Serializable]
		public class Param 
		{
			public int buildingId;
			public string name;
			public int level;
			public int num;
			public int beforeLevel;
			public int beforeNum;
			public string text;

			public int BuildingId
			{
				get { return this.buildingId; }
			}

			public string Name
			{
				get { return this.name; }
			}

			public int Level
			{
				get { return this.level; }
			}

			public int Num
			{
				get { return this.num; }
			}

			public int BeforeLevel
			{
				get { return this.beforeLevel; }
			}

			public int BeforeNum
			{
				get { return this.beforeNum; }
			}

			public string Text
			{
				get { return this.text; }
			}
		}
    }
}
