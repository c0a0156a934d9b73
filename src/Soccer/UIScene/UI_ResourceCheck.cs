/*
 * Provides a resource-check screen with pages of panels and buttons that load check prefabs.
 * CheckPanelIndex keeps mCurrPanel in range and shows only that page. OnButtonClicked picks the
 * action from the clicked object's name. ChangePrefab keeps at most one check prefab instance
 * alive, and Close destroys it. Open stops all sound and music, and the back button quits the
 * application.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Soccer.UI.Dialog;
using Soccer.Common;
using DG.Tweening;

namespace Soccer.UIScene
{
	public class UI_ResourceCheck : UI_Scene<UI_ResourceCheck>
	{
		[SerializeField]
		private Prefab ResourceCheckMain_prefab;
		
		[SerializeField]
		private GameObject[] resourceCheckPrefabArray;
		
		[SerializeField]
		private GameObject noticePanel;
		
		[SerializeField]
		private GameObject[] pagePanels;
		
		/// <summary>
		/// Index into pagePanels of the page currently shown. It is kept in range by
		/// CheckPanelIndex.
		/// </summary>
		private int mCurrPanel;
		/// <summary>
		/// The one live check prefab instance, or null when none is loaded.
		/// </summary>
		private GameObject mCurrCheckPrefab;
		
		
		protected override void Awake ()
		{
			mCurrPanel = 0;
			CheckPanelIndex ();
			base.Awake ();
		}
		
		/// <summary>
		/// Wraps the index in both directions, then activates only that page. With 3 panels, 3
		/// becomes 0 and -1 becomes 2. With an empty array the index becomes 0 and no panel is
		/// touched.
		/// </summary>
		public void CheckPanelIndex()
		{
			if (mCurrPanel < 0) {
				mCurrPanel = pagePanels.Length - 1;
			} else if ( pagePanels.Length <= mCurrPanel) {
				mCurrPanel = 0;
			}
			
			for (int i = 0, p = pagePanels.Length; i < p; i++) {
				GameObject targetPanel = pagePanels[i];
				targetPanel.SetActive(i == mCurrPanel);
			}
		}
		
		public override void Open(Action<bool>
		                         onComplete)
		{
			Singleton<UIManager>.I.SetDisplayFooter (false);
			Singleton<UIManager>.I.SetDisplayHeader (false);
			Singleton<UIManager>.I.SetDisplayScreenTap (true);
			Singleton<SoundUtil>.I.StopAllSound (string.Empty);
			Singleton<SoundUtil>.I.StopBgm ();
			
			onComplete (true);
		}
		
		public override void Close()
		{
			if (mCurrCheckPrefab != null) {
				Destroy (mCurrCheckPrefab);
			}
			base.Close ();
		}
		
		/// <summary>
		/// Quits the application instead of going back, and reports the press as handled.
		/// </summary>
		public override bool
		OnBackButton()
		{
			Native.applicationQuit ();
			return true;
		}
		
		public void OnButtonClicked(UnityEngine.Object
		                            btn)
		{
			// Any click hides the notice panel. "btn_error_off" and unknown names do nothing else.
			if (noticePanel.activeSelf) {
				noticePanel.SetActive(false);
			}
			
			switch (btn.name) {
			case "btn_exit":
				Singleton<SceneManager>.I.ChangeScene (SceneManager.Scene.Title, false, false);
				break;
			case "btn_error_off":
				break;
			case "btn_next_page":
				mCurrPanel ++;
				CheckPanelIndex();
				break;
			case "btn_player_check":
				// Each button maps to a fixed array slot from 0 to 18, so the inspector array must
				// hold at least 19 prefabs in this order.
				ChangePrefab(resourceCheckPrefabArray[0]);
				break;
			case "btn_mas_check":
				ChangePrefab(resourceCheckPrefabArray[1]);
				break;
			case "btn_face_check":
				ChangePrefab(resourceCheckPrefabArray[2]);
				break;
			case "btn_card_check":
				ChangePrefab(resourceCheckPrefabArray[3]);
				break;
			case "btn_town_check":
				ChangePrefab(resourceCheckPrefabArray[4]);
				break;
			case "btn_uni_check":
				ChangePrefab(resourceCheckPrefabArray[5]);
				break;
			case "btn_match_uni_check":
				ChangePrefab(resourceCheckPrefabArray[6]);
				break;
			case "btn_std_check":
				ChangePrefab(resourceCheckPrefabArray[7]);
				break;
			case "btn_adv_check":
				ChangePrefab(resourceCheckPrefabArray[8]);
				break;
			case "btn_coach_check":
				ChangePrefab(resourceCheckPrefabArray[9]);
				break;
			case "btn_bb_check":
				ChangePrefab(resourceCheckPrefabArray[10]);
				break;
			case "btn_ch_check":
				ChangePrefab(resourceCheckPrefabArray[11]);
				break;
			case "btn_story_check":
				ChangePrefab(resourceCheckPrefabArray[12]);
				break;
			case "btn_card_person_check":
				ChangePrefab(resourceCheckPrefabArray[13]);
				break;
			case "btn_club_check":
				ChangePrefab(resourceCheckPrefabArray[14]);
				break;
			case "btn_club2_check":
				ChangePrefab(resourceCheckPrefabArray[15]);
				break;
			case "btn_town2_check":
				ChangePrefab(resourceCheckPrefabArray[16]);
				break;
			case "btn_lcard_check":
				ChangePrefab(resourceCheckPrefabArray[17]);
				break;
			case "btn_gacha_button_check":
				ChangePrefab(resourceCheckPrefabArray[18]);
				break;
			}
		}
		
		/// <summary>
		/// Destroys the previous instance before creating the new one, so only one check prefab
		/// exists at a time.
		/// </summary>
		private void ChangePrefab(GameObject
		                          newPrefab)
		{
			if (mCurrCheckPrefab != null) {
				Destroy (mCurrCheckPrefab);
				mCurrCheckPrefab = null;
			}
			mCurrCheckPrefab = Instantiate(newPrefab);
		}
	}
}
