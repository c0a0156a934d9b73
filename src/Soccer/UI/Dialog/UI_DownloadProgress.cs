/*
 * Shows progress as a slider plus a whole-number percentage. Awake finds the "Value" number
 * display and the "Guage" slider among its children; Init and UpdateValue set the slider, then
 * refresh the percentage from it.
 */
namespace Soccer.UI.Dialog
{
	using UnityEngine;
	using UnityEngine.UI;

	public class UI_DownloadProgress : MonoBehaviour
	{
		private UI_SpriteNum mNumValue;
		private Slider mGuage;
		private void Awake()
		{
			this.mNumValue = TransformTool.GetTargetTransformEquals(base.transform, "Value", false, false).GetComponent<UI_SpriteNum>();
			this.mGuage = TransformTool.GetTargetTransformEquals(base.transform, "Guage", false, false).GetComponent<Slider>();
			this.mGuage.minValue = 0f;
			this.mGuage.maxValue = 100f;
			this.mGuage.value = 0f;
			this.SetRate();
		}
		public void Init(float max_value, float now_value)
		{
			this.mGuage.maxValue = max_value;
			this.mGuage.value = now_value;
			this.SetRate();
		}
		public void UpdateValue(float now_value)
		{
			this.mGuage.value = now_value;
			this.SetRate();
		}
		/// <summary>
		/// The percentage is rounded up from the slider's value, which the Slider keeps inside its
		/// range: a value of 33 with a max of 200 gives 16.5, shown as 17.
		/// </summary>
		private void SetRate()
		{
			int value = Mathf.CeilToInt(this.mGuage.value * 100f / this.mGuage.maxValue);
			this.mNumValue.Value = value;
		}
	}
}
