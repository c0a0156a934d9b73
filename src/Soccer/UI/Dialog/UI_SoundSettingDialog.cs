/*
 * Edits sound settings live and saves them to the server when the dialog is closed. Init copies
 * the user's stored settings into the slider and toggles. After that, each control writes straight
 * into the DataManager config and plays a tap sound. OnCloseButton compares the config against the
 * stored user settings and sends only the fields that differ. On success it caches the returned
 * user and closes, and on error it shows the error and leaves the dialog open.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

using Soccer.Common;


namespace Soccer.UI.Dialog
{
	public class UI_SoundSettingDialog : UI_DialogAbstract
	{
		[SerializeField]
		Slider mVolumeSlider;
		[SerializeField]
		Toggle mBgmToggle;
		[SerializeField]
		Toggle mSeToggle;
		[SerializeField]
		Toggle mCheerToggle;
		[SerializeField]
		Toggle mVoiceToggle;

		UserExtModel.Param UserSetting;

		public System.Action onClose;

		/// <summary>
		/// While set, the change handlers ignore events so that loading values into the controls
		/// does not write to the config.
		/// </summary>
		bool isInit = false;
		
		public override void Open() {
		}
		
		public override void Close() {
			Soccer.Common.Util.Action.CallOnce(ref onClose);
			GameObject.Destroy(this.gameObject);
		}

		public void Init() {
			isInit = true;
			
			UserModelCache.I.Get ((UserModel.Param UserModel) => {
				UserSetting = UserModel.ext;
				
				// The stored volume is a 0–100 value scaled to the slider range. For example, 50
				// with a maxValue of 10 gives 5.
				mVolumeSlider.value = UserSetting.SoundVolume * mVolumeSlider.maxValue / 100;

				// A toggle that is on means muted, matching a stored value of 1.
				mBgmToggle.isOn = (UserSetting.isBgmMute == 1);
				mSeToggle.isOn = (UserSetting.isSeMute == 1);
				mCheerToggle.isOn = (UserSetting.isCheerMute == 1);
				mVoiceToggle.isOn =  (UserSetting.isVoiceMute == 1);
			}, false);

			mBgmToggle.onValueChanged.AddListener(OnBgmToggleChange);
			mSeToggle.onValueChanged.AddListener(OnSeToggleChange);
			mCheerToggle.onValueChanged.AddListener(OnCheerToggleChange);
			mVoiceToggle.onValueChanged.AddListener(OnVoiceToggleChange);
			isInit = false;
		}

		public void OnCloseButton() {
			
			bool needSave = false;
			
			AjaxUserController.SettingData param = new AjaxUserController.SettingData();
			
			// Reverses the Init scaling. A config volume of 5 with a maxValue of 10 gives 5 * 100
			// / 10 = 50, and the int cast truncates any fraction.
			int bbfVolume = (int)(Singleton<DataManager>.I.Config.VolumeSound * 100 / mVolumeSlider.maxValue);
			if(UserSetting.SoundVolume != bbfVolume) {
				param.Volume = bbfVolume;
				needSave = true;
			}
			
			int bbfBgmMute = Singleton<DataManager>.I.Config.IsMuteBGM ? 1 : 0;
			if(UserSetting.isBgmMute != bbfBgmMute) {
				param.bgmMute = Singleton<DataManager>.I.Config.IsMuteBGM;
				needSave = true;
			}
			
			int bbfSeMute = Singleton<DataManager>.I.Config.IsMuteSE ? 1 : 0;
			if(UserSetting.isSeMute != bbfSeMute) {
				param.seMute = Singleton<DataManager>.I.Config.IsMuteSE;
				needSave = true;
			}
			
			int bbfCheerMute = Singleton<DataManager>.I.Config.IsMuteCheer ? 1 : 0;
			if(UserSetting.isCheerMute != bbfCheerMute) {
				param.cheerMute = Singleton<DataManager>.I.Config.IsMuteCheer;
				needSave = true;
			}

			int bbfVoiceMute = Singleton<DataManager>.I.Config.IsMuteVoice ? 1 : 0;
			if(UserSetting.isVoiceMute != bbfVoiceMute) {
				param.voiceMute = Singleton<DataManager>.I.Config.IsMuteVoice;
				needSave = true;
			}
			
			// Nothing is sent when every value matches, and the dialog simply closes.
			if(needSave) {
				AjaxUserController.UpdateSetting.Action(param,
				                                        (AjaxUserController.UpdateSetting.Model.Param resultModel) => {
					UserModelCache.I.Set(resultModel.user);
					
					Close();
				}, (Error error)=> {
					
					Singleton<UIManager>.I.UIDialog.Show(error);
					
				});
			} else {
				Close ();
			}

		}
		
		public void OnChangeMainVolume(float value) {
			if(!isInit) {
				// The slider value is truncated to an int before it is stored.
				Singleton<DataManager>.I.Config.VolumeSound = (int)value;
				Singleton<SoundUtil>.I.CallSysSE_Tap();
			}
		}
		
		public void OnBgmToggleChange(bool isOn) {
			if(!isInit) {
				Singleton<DataManager>.I.Config.IsMuteBGM = isOn;
				Singleton<SoundUtil>.I.CallSysSE_Tap();
			}
		}

		public void OnSeToggleChange(bool isOn) {
			if (!isInit) {
				// When SE mute is switched on, the tap plays first and the mute is applied 0.275
				// seconds later, so the tap is still heard. Switching it off unmutes before
				// tapping.
				if(isOn) {
					Singleton<SoundUtil>.I.CallSysSE_Tap();
					StartCoroutine(coSeOff());
				}
				else {
					Singleton<DataManager>.I.Config.IsMuteSE = isOn;
					Singleton<SoundUtil>.I.CallSysSE_Tap();
				}
			}
		}
		
		IEnumerator coSeOff() {
			const float mutePeriod = 0.275f;

			// Uses real time, so the delay does not depend on Time.timeScale.
			float goal = Time.realtimeSinceStartup + mutePeriod;
			while(goal > Time.realtimeSinceStartup) {
				yield return null;
			}

			Singleton<DataManager>.I.Config.IsMuteSE = true;
			yield break;
		}
		
		void InvokeSEOFF() {
			Singleton<DataManager>.I.Config.IsMuteSE = true;
		}
		
		public void OnCheerToggleChange(bool isOn) {
			if(!isInit) {
				Singleton<DataManager>.I.Config.IsMuteCheer = isOn;
				Singleton<SoundUtil>.I.CallSysSE_Tap();
			}
		}

		public void OnVoiceToggleChange(bool isOn) {
			if(!isInit) {
				Singleton<DataManager>.I.Config.IsMuteVoice = isOn;
				Singleton<SoundUtil>.I.CallSysSE_Tap();
			}
		}
	}
}
