/*
 * Holds one quest area's display data, built from an area model entry with a caller-given index,
 * or from the index-only constructor with fixed values. After the model constructor, progress is
 * always Close and difficulty stays 0. After the index-only constructor, progress is Work.
 */
using UnityEngine;

namespace Soccer
{
	namespace UIScene
	{
		public class QuestAreaNodeData
		{
			public enum Progress
			{
				Close,
				New,
				Work,
				Clear,
				Complete,
				Num,
			}
			
			//識別用インデックス。
			public int				index;
			//ストーリーのフェイズのID。
			public int				id;
			//名前。
			public string			name;
			//エリアの番号。
			public int				number;
			//エリア難易度
			public int				difficulty;
			//所属するワールドのID。
			public int				worldId;
			//位置。
			public UnityEngine.Vector2				position;
			//進行状況。
			public Progress			progress;
			public int				areaType;
			public int				fromAreaId;
			
			public QuestAreaNodeData(){}
			
			public QuestAreaNodeData( int index, Common.QuestAreaModelAbstract.Param model )
			{
				this.index		= index;
				id				= model.Id;
				name			= model.Name;
				number			= model.Number;
				worldId			= model.QuestWorldId;
				position		= new Vector2(model.px, model.py);
				progress		= Progress.Close;
				areaType		= model.AreaType;
				// A secret area type of 1 replaces the model's area type with 100; any other value
				// keeps AreaType as it is.
				if(model.SecretAreaType == 1)
				{
					areaType	= 100;
				}
				fromAreaId		= model.FromNumber;
			}
			
			//スペシャルステージ用の仮コードです。
			public QuestAreaNodeData( int index )
			{
				this.index		= index;
				id				= 0;
				name			= "SPECIAL";
				number			= 1;
				difficulty		= 1;
				worldId			= 1;
				progress		= Progress.Work;
				position		= new Vector2( 8.0f, 3.0f );
				areaType		= 1;
				// The previous index is taken as the source area, so index 5 gives fromAreaId 4.
				fromAreaId		= index - 1;
			}
		}
	} // end namespace
} // end namespace
