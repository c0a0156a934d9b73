/*
 * Keeps one trainable parameter row in step with its level: Awake finds the child widgets by path,
 * Init stores the level cap and draws the first level, and UpdateData redraws it later. At or
 * above the cap the number is hidden, a max label shows, and the training button is disabled with
 * its active icon hidden.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Soccer.UI.Dialog
{
	public class UI_TrainingParamController : MonoBehaviour
	{
		private int mTrainingLevelMax;

		private Text mTextParamName;
		private UI_SpriteNum mLevel;
		private GameObject mLabelMaxLevel;
		
		private GameObject mButtonTraining;


		private void Awake()
		{
			Transform t = this.transform;
			// Only the name text is optional; the other lookups use their result directly, so
			// those children must exist.
			Transform tnp = t.FindChild("NamePlate/TextName");
			if (null != tnp)
			{
				mTextParamName = tnp.GetComponent<Text>();
			}

			mLevel = t.FindChild("LevelPlate/Value").GetComponent<UI_SpriteNum>();

			mLabelMaxLevel = t.FindChild("LevelPlate/LabelMax").gameObject;
			mButtonTraining = t.FindChild("ButtonTraining").gameObject;
		}

		public void Init(string param_name, int level, int max_level, System.Collections.Generic.List<bool> skill_open_level_list)
		{
			mTrainingLevelMax = max_level;

			if (null != mTextParamName && !string.IsNullOrEmpty(param_name))
			{
				this.mTextParamName.text = param_name;
			}

			UpdateTrainingLevel(level);
			
		}

		public void UpdateData(int level)
		{
			UpdateTrainingLevel(level);
		}

		private void UpdateTrainingLevel(int new_trained_level)
		{
			// Using >= means a level past the cap also counts as max, e.g. cap 10 with level 12
			// shows the max label.
			bool is_level_max = new_trained_level >= mTrainingLevelMax;

			mLevel.Value = new_trained_level;

			mLevel.gameObject.SetActive(!is_level_max);
			mLabelMaxLevel.SetActive(is_level_max);

			mButtonTraining.GetComponentInChildren<Button>().interactable = !is_level_max;
			
			TransformTool.GetTargetTransformEquals( mButtonTraining.transform, "IconActive", false, false).gameObject.SetActive(!is_level_max);
		}
	}
}
