/*
 * Lets the player adjust camera distance with a slider and saves the change to the server when the
 * dialog closes. Init reads the stored zoom from the cached user model and positions the slider.
 * Each slider move writes a 0-to-1 fraction into the config. OnCloseButton turns that fraction
 * back into a 0–100 integer and sends it only if it differs from the stored value. The dialog
 * closes after the reply updates the cache; on error it shows the error and stays open.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Soccer.Common;
using Soccer.UI.Dialog;

namespace Soccer.UI.Dialog
{
	public class UI_CameraSettingDialog : UI_DialogAbstract
	{
		[SerializeField]
		private Slider mCameraSlider;

		private UserExtModel.Param UserSetting;

		public Action onClose;

		private bool isInit = true;

		public override void Open()
		{
		}

		public override void Close()
		{
			Soccer.Common.Util.Action.CallOnce(ref this.onClose);
			UnityEngine.Object.Destroy(base.gameObject);
		}

		public void Init()
		{
			this.isInit = true;
			UserModelCache.I.Get(delegate(UserModel.Param UserModel)
			{
				this.UserSetting = UserModel.ext;
				// The stored zoom is a percentage: with maxValue 10 and CameraZoom 50 the slider
				// is set to 5.
				this.mCameraSlider.value = this.UserSetting.CameraZoom / 100f * this.mCameraSlider.maxValue;
			}, false);
			this.isInit = false;
		}

		public void OnCloseButton()
		{
			bool isChanged = false;
			AjaxUserController.SettingData settingData = new AjaxUserController.SettingData();
			// The fraction becomes a truncated percentage, so 0.505 gives 50.
			int cameraZoom = (int)(Singleton<DataManager>.I.Config.CameraDitance * 100f);
			if (this.UserSetting.CameraZoom != cameraZoom)
			{
				settingData.cameraZoom = new int?(cameraZoom);
				isChanged = true;
			}
			if (isChanged)
			{
				AjaxUserController.UpdateSetting.Action(settingData, delegate(AjaxUserController.UpdateSetting.Model.Param resultModel)
				{
					UserModelCache.I.Set(resultModel.user, true);
					this.Close();
				}, delegate(Error error)
				{
					Singleton<UIManager>.I.UIDialog.Show(error, null);
				}, null);
			}
			else
			{
				this.Close();
			}
		}

		private static Action<Error> cmn;

		public void OnChangeCameraDistance(float value)
		{
			// The config holds a fraction of the slider range: value 5 with maxValue 10 stores
			// 0.5.
			Singleton<DataManager>.I.Config.CameraDitance = value / this.mCameraSlider.maxValue;
			if (!this.isInit)
			{
				Singleton<SoundUtil>.I.CallSysSE_Tap();
			}
		}
	}
}
