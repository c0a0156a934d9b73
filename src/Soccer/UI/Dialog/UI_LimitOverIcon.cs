/*
 * Toggles the child named Active to mark whether the limit is released. Awake caches that child,
 * so UpdateIcon must not run before Awake.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Soccer.UI.Dialog {
	/// <summary>
	/// 限界突破のボタンを表示するアイコン
	/// </summary>
	public class UI_LimitOverIcon : MonoBehaviour {

   		/// <summary>
		/// リミット解除しているか
		/// </summary>
		private GameObject mActiveObj;
		
		#region MonoBehaviour の継承

		void Awake () {
			this.mActiveObj = this.transform.FindChild ("Active").gameObject;
		}
		#endregion

		/// <summary>
		///	リミット解除しているかのアイコン更新をする
		/// </summary>
		public void UpdateIcon (bool is_active)
		{
			this.mActiveObj.SetActive (is_active);

		}
	}
}
