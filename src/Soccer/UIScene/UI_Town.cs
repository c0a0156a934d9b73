/*
 * Hosts the town screen. Open hides the header, footer and screen tap, instantiates the town
 * prefab, opens the Town component on the TownBase object, then polls each frame until that
 * component reports the in-game phase. Only then does it complete and restore the bars. Close
 * shuts the Town component, stops sound and destroys the spawned objects. The back button returns
 * to a fresh town scene only while a friend's town is being visited.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

namespace Soccer.UIScene
{
	public class UI_Town : Soccer.Common.UIController
	{
		[SerializeField]
		private Soccer.Common.Prefab TownMain_prefab;

		private GameObject TownMainObj;
		private Town mTownScr;

		public override void Open (System.Action<bool> onComplete)
		{
			Singleton<Soccer.Common.UIManager>.I.SetDisplayFooter (false);
			Singleton<Soccer.Common.UIManager>.I.SetDisplayHeader (false);
			Singleton<Soccer.Common.UIManager>.I.SetDisplayScreenTap (false);
			TownMainObj = GameObject.Instantiate (TownMain_prefab.gameObject);
			// GameObject.Find returns null when no active object is named TownBase, and the
			// GetComponent call below would then throw.
			var parentObj = GameObject.Find ("TownBase");
			mTownScr = parentObj.GetComponent<Town> ();
			mTownScr.Open ();
			// The coroutine is started by name, with onComplete as its single argument.
			StartCoroutine ("InitializeWait", onComplete);
		}

		private IEnumerator InitializeWait (System.Action<bool> onComplete)
		{
			while (!mTownScr.IsPhaseInGame ()) {
				yield return null;
			}
			onComplete (true);
			Singleton<Soccer.Common.UIManager>.I.SetDisplayFooter (true);
			// The header stays hidden while isFriendTownCurr is set.
			if (!Town.isFriendTownCurr) {
				Singleton<Soccer.Common.UIManager>.I.SetDisplayHeader (true);
			}
			Singleton<Soccer.Common.UIManager>.I.SetDisplayScreenTap (true);
			yield break;
		}

		public void OnBackTitleButton ()
		{
			Singleton<Soccer.Common.SceneManager>.I.ChangeScene (Soccer.Common.SceneManager.Scene.Title, false, false);
		}

		/// <summary>
		/// ゲームオブジェクトの破棄
		/// </summary>
		private void DestroyGameObject ()
		{
			// SE/BGM停止
			SoundUtil.I.StopAllSound (string.Empty);

			// 名前が DbgVacantObj のゲームオブジェクトを破棄
			Destroy (GameObject.Find ("DbgVacantObj"));
			Destroy (TownMainObj);
		}

		public override void Close ()
		{
			mTownScr.Close ();
			DestroyGameObject ();
			base.Close ();
		}

		public override bool OnBackButton ()
		{
			// 他のフレンドの街で戻るを押した時
			if (mTownScr.IsBackable ()) {
				// The flag is cleared before the town scene is reloaded, so the reload opens the
				// player's own town state.
				if (Town.isFriendTown) {
					// 戻るフラグを下げておく
					Town.isFriendTown = false;
					Singleton<Soccer.Common.SceneManager>.I.ChangeScene (Soccer.Common.SceneManager.Scene.Town, true, false);
					return true;
				}
				return false;
			}
			return false;
		}
	}
}
