/*
 * Copies an event's id, name and end time from a quest event model entry; the parameterless
 * constructor leaves all three at their defaults.
 */
using Soccer.UI.Dialog;

namespace Soccer {
	namespace UIScene {
		public class EventQuestNodeData {			
			//イベントのID。
			public int					id;		
			//イベントの名前。
			public string				name;
			//終了時間
			public long					endTime;
			
			public EventQuestNodeData(){}
			
			public EventQuestNodeData( Common.QuestEventModel.Param eventGroupModel )
			{
				id						= eventGroupModel.Id;
				name					= eventGroupModel.Name;
				endTime					= eventGroupModel.EndAt;
			}
		}
	} // end namespace
} // end namespace
