/*
 * Holds one quest training row that links a quest stage ID, a training set ID and an enemy deck
 * ID, plus six position IDs. Each value lives in a short-named int field behind a pass-through
 * property, and GetColumnNameConverterDictionary maps the ten long column keys to those names.
 */
using System;
using System.Collections.Generic;

namespace Soccer.Common
{
	/// <summary>
	/// クエスト内のトレーニング一覧(007_トレーニング:QuestTraining)
	/// </summary>
	public abstract class QuestTrainingModelAbstract : BaseModel
	{

		/// <summary>
		/// 検出されたレコード
		/// </summary>
		public Param result;

		[Serializable]
		public class Param : BaseParam
		{

			/// <summary>
			/// クエスト内トレーニングID
			/// </summary>
			public int i;
			public int Id
			{
				get
				{
					return i;
				}
				set
				{
					i = value;
				}
			}

			/// <summary>
			/// クエストステージID
			/// </summary>
			public int qsi;
			public int QuestStageId
			{
				get
				{
					return qsi;
				}
				set
				{
					qsi = value;
				}
			}

			/// <summary>
			/// トレーニングセットID
			/// </summary>
			public int tsi;
			public int TrainingSetId
			{
				get
				{
					return tsi;
				}
				set
				{
					tsi = value;
				}
			}

			/// <summary>
			/// クエスト敵編成ID
			/// </summary>
			public int qedi;
			public int QuestEnemyDeckId
			{
				get
				{
					return qedi;
				}
				set
				{
					qedi = value;
				}
			}

			/// <summary>
			/// 位置情報1
			/// </summary>
			public int pi;
			/// <summary>
			/// Position IDs use pi and then pi0 to pi4, so from PositionId2 on, PositionIdn is
			/// backed by pi(n-2). For example, PositionId6 reads pi4.
			/// </summary>
			public int PositionId1
			{
				get
				{
					return pi;
				}
				set
				{
					pi = value;
				}
			}

			/// <summary>
			/// 位置情報2
			/// </summary>
			public int pi0;
			public int PositionId2
			{
				get
				{
					return pi0;
				}
				set
				{
					pi0 = value;
				}
			}

			/// <summary>
			/// 位置情報3
			/// </summary>
			public int pi1;
			public int PositionId3
			{
				get
				{
					return pi1;
				}
				set
				{
					pi1 = value;
				}
			}

			/// <summary>
			/// 位置情報4
			/// </summary>
			public int pi2;
			public int PositionId4
			{
				get
				{
					return pi2;
				}
				set
				{
					pi2 = value;
				}
			}

			/// <summary>
			/// 位置情報5
			/// </summary>
			public int pi3;
			public int PositionId5
			{
				get
				{
					return pi3;
				}
				set
				{
					pi3 = value;
				}
			}

			/// <summary>
			/// 位置情報6
			/// </summary>
			public int pi4;
			public int PositionId6
			{
				get
				{
					return pi4;
				}
				set
				{
					pi4 = value;
				}
			}

		}

		/// <summary>
		/// Builds a new dictionary on each call. An ID field left unset holds 0, the int default,
		/// so this class cannot tell an unset ID from a stored 0.
		/// </summary>
		public override Dictionary<string, string> GetColumnNameConverterDictionary()
		{
			Dictionary<string, string> keyvalue = new Dictionary<string, string>();
			keyvalue.Add("id", "i");
			keyvalue.Add("questStageId", "qsi");
			keyvalue.Add("trainingSetId", "tsi");
			keyvalue.Add("questEnemyDeckId", "qedi");
			// Entry values must match the field names exactly; positionId1 maps to pi, not to pi1.
			keyvalue.Add("positionId1", "pi");
			keyvalue.Add("positionId2", "pi0");
			keyvalue.Add("positionId3", "pi1");
			keyvalue.Add("positionId4", "pi2");
			keyvalue.Add("positionId5", "pi3");
			keyvalue.Add("positionId6", "pi4");
			return keyvalue;
		}
	}
}
