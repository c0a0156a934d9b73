/*
 * Edits five tactics sliders, offers three preset value sets, and hands the slider values as
 * integers to a callback on confirm. Awake finds the sliders by name, centres each one, and
 * records those values as the restore point. Init then sets the current values and presets and
 * overwrites that restore point. isPlaySE is cleared around every scripted value change, so only
 * user drags play the tap sound in OnChangeSlider. Closing restores the recorded values before
 * destroying the dialog, while confirming only invokes the callback.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Soccer.Common;

using Action = Soccer.Common.Util.Action;

namespace Soccer.UI.Dialog
{
	public class UI_TacticsSettingDialog : UI_DialogAbstract
	{
		/// <summary>
		/// プリセット一覧の指定は、整数値でする
		/// </summary>
		enum PRESET_TYPE
		{
			/// <summary>
			/// These values index the outer preset list, so preset_list needs OFFENSE, DEFENSE and
			/// BALANCE entries in that order.
			/// </summary>
			OFFENSE = 0,
			DEFENSE,
			BALANCE,

			MAX,
		}

		private bool isPlaySE = true;
		/// <summary>
		/// The order of the AddSliderToList calls fixes each slider's index in the value and preset
		/// lists.
		/// </summary>
		List<Slider> mSliderList;
		List<int> mInitSliderValueList;
		System.Action<List<int>> mCallback;
		List<List<int>> mPresetValueList; //! スライダーのプリセット値

		protected override void Awake ()
		{
			base.Awake ();

			// Setting slider values here can fire OnChangeSlider, so the sound is muted until
			// Awake finishes.
			isPlaySE = false;
			mSliderList = new List<Slider> ();
			mInitSliderValueList = new List<int> ();
			mPresetValueList = new List<List<int>> ();
			var contents = GetComponent<UI_DialogWindowController> ().Contents.transform;
			AddSliderToList (contents, "SliderOffenseAndDefenseBalance");
			AddSliderToList (contents, "SliderOffenseArea");
			AddSliderToList (contents, "SliderOffenseStyle");
			AddSliderToList (contents, "SliderDefenseStyle");
			AddSliderToList (contents, "SliderDefenseLine");

			isPlaySE = true;
		}

		public override void Open ()
		{
			Soccer.UI.Tutorial.TutorialProgress.FirstStamenTactics ();
		}

		/// <summary>
		/// スライダーの値を設定する
		/// プリセット値を設定する
		/// </summary>
		public void Init (List<int> slider_value_list, List<List<int>> preset_list)
		{
			isPlaySE = false;
			for (int i = 0, max = mSliderList.Count; i < max; ++i)
			{
				// slider_value_list needs one entry per slider, in the same order as the sliders.
				mSliderList [i].value = slider_value_list [i];
				mInitSliderValueList [i] = slider_value_list [i];
			}
			isPlaySE = true;
			mPresetValueList = preset_list;
		}

		public void SetCallBack (System.Action<List<int>> callback)
		{
			mCallback = callback;
		}

		public override void Close ()
		{ 
			GameObject.Destroy (this.gameObject);
		}

		void AddSliderToList (Transform contents_transform, string target_slider_name)
		{
			var slider = contents_transform.FindChild (target_slider_name).GetComponent <Slider> ();
			// Integer division: a maxValue of 10 gives 5, and 9 gives 4.
			slider.value = (int)slider.maxValue / 2;
			mSliderList.Add (slider);
			mInitSliderValueList.Add ((int)slider.value);
		}

		private void SetPresetValue (int type)
		{
			isPlaySE = false;
			for (int i = 0, max = mSliderList.Count; i < max; ++i)
			{
				// Each preset needs one value per slider.
				mSliderList [i].value = mPresetValueList[type][i];
			}
			isPlaySE = true;
		}

		public void OnChangeSlider ()
		{
			if (isPlaySE)
				SoundUtil.I.CallSysSE_Tap ();
		}

		public void OnCloseButton ()
		{
			isPlaySE = false;
			// Puts back the values from Init, or from Awake if Init wasn't called, so closing
			// discards edits.
			for (int i = 0, max = mSliderList.Count; i < max; ++i)
			{
				mSliderList [i].value = mInitSliderValueList [i];
			}
			isPlaySE = true;
			Close ();
		}

		public void OnOffenseButton ()
		{
			SetPresetValue ((int)PRESET_TYPE.OFFENSE);
		}

		public void OnDefenseButton ()
		{
			SetPresetValue ((int)PRESET_TYPE.DEFENSE);
		}

		public void OnBalanceButton ()
		{
			SetPresetValue ((int)PRESET_TYPE.BALANCE);
		}

		public void OnConfirmButton ()
		{
			var list = new List<int>();
			foreach (var slider in mSliderList)
			{
				// Slider values are truncated to int.
				list.Add ((int)slider.value);
			}

			// The dialog isn't closed here.
			Action.CallOnce (ref mCallback, list);
		}
	}
}
