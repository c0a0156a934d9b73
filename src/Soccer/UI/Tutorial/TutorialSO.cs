/*
 * A ScriptableObject asset holding the tutorial's guide messages, the guide character's id and
 * animation id, and a fade colour.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Soccer.UI.Tutorial
{
	/// <summary>
	/// チュートリアルの案内データ（メッセージとナビキャラ）
	/// </summary>
	public class TutorialSO : ScriptableObject
	{
		public List<TutorialMessagePortable> messageList = new List<TutorialMessagePortable>();
		public int naviChrId;
		public int naviChrAnimId;
		public Color fadeColor;
	}
}
