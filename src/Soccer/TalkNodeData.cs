using Soccer.UI.Dialog;

namespace Soccer {
	namespace UIScene {
		/// <summary>
		/// One dialogue line with its speaker, text, placement and typing speed.
		/// </summary>
		public class TalkNodeData {
			//会話の種類
			public UI_TalkNode.TALK_TYPE			talkType;
			//会話を貼る位置
			public UI_TalkNode.TALK_TARGET_POSITION	talkPosition;	
			//発言者の名前
			public string							name;
			//会話内容
			public string							body;
			//会話のスピード
			public float							talkSpeed;
		}
	} // end namespace
} // end namespace
