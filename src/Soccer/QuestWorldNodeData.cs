/*
 * Holds one quest world's map display data: id, name, number, team, position, progress and clear
 * rates. The model constructor starts progress at Close and both clear rates at 0. The
 * three-argument constructor sets only id, position and progress.
 */
using UnityEngine;

namespace Soccer
{
	namespace UIScene
	{
		public class QuestWorldNodeData
		{
			public enum Progress
			{
				Close,
				New,
				Work,
				Clear,
				Complete,
				Num,

				/// <summary>
				/// Unchallenged is another name for Close, so the two compare equal.
				/// </summary>
				Unchallenged = Close,	// 未挑戦（別名）
			}
			
			//ストーリーのフェイズのID。
			public int					id;
			//ストーリーのフェイズの番号。
			public int					number;
			//ストーリーのフェイズ名。
			public string				name;
			//チームのID。
			public int					teamId;
			//位置。
			public Vector2				position;
			//進行状況。
			public Progress				progress;
			//難易度（星の数）。
			public int difficulty;
			//ノーマル難易度でのクリア率
			public int clearRateOnNormal;
			//ハード難易度でのクリア率
			public int clearRateOnHard;
			
			public QuestWorldNodeData(){}
			public QuestWorldNodeData( Common.QuestWorldModelAbstract.Param model )
			{
				id			= model.Id;
				name		= model.Name;
				number		= model.Number;
				teamId		= model.TeamId;
				// The model's PositionZ fills the vector's second component.
				position	= new Vector2(model.PositionX, model.PositionZ);
				progress	= Progress.Close;
				clearRateOnNormal = 0;
				clearRateOnHard = 0;
			}
			public QuestWorldNodeData( int id, Vector2 position, Progress progress )
			{
				this.id			= id;
				this.position	= position;
				this.progress	= progress;
			}
		}
	} // end namespace
} // end namespace
