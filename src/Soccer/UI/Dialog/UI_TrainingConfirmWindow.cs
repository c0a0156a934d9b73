/*
 * Shows a confirm panel for one training step. It displays the value before and after, a gauge
 * preview, and either the diamond cost or the crystal notice. Init activates the panel and stores
 * the payment type, target level and callback. Yes hands those to onSubmit and hides the panel; No
 * only hides it. Awake starts the panel hidden.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

using Soccer;
using Soccer.Common;
using Soccer.UIScene;

namespace Soccer.UI.Dialog{
    public class UI_TrainingConfirmWindow : MonoBehaviour {
	#region Private Field

		// View
		[SerializeField] private UI_TrainingLevelController m_LevelController;
		[SerializeField] private Text m_CurrentParam;
		[SerializeField] private Text m_ToParam;
		[SerializeField] private Text m_AlertText;

		[SerializeField] private GameObject m_NeedDiaObj;
		[SerializeField] private Text m_CurrentDia;
        [SerializeField] private GameObject levelObj;

        [SerializeField] private ImageSelector m_paramTitle;

        // ダイヤで猶予してもクリスタルで猶予しても選ばれるレベル
        bool isDia;
        int toLevel;

        System.Action<bool, int> onSubmit;

	#endregion

        void Awake()
        {
            gameObject.SetActive(false);
        }

        public void Init(int targetId, int currentLevel, int toLevel, int maxLevel, int current, int up, List<int> skillOpen, bool isDia, int needDia, int haveDia, System.Action<bool, int> onSubmit)
        {
            gameObject.SetActive(true);

            m_paramTitle.SetImage(targetId);

            m_LevelController.Init(targetId, currentLevel, maxLevel, skillOpen);
            // Marks cells below toLevel that are not yet filled as being added.
            m_LevelController.UpdateGauge(toLevel);

            // For id 6, levels are shown 1-based, so currentLevel 2 shows "3"; other ids show
            // current and current+up.
            if (targetId == 6)
            {
                m_CurrentParam.text = (currentLevel + 1).ToString();
                m_ToParam.text = (toLevel + 1).ToString();
                levelObj.SetActive(true);
            }
            else
            {
                m_CurrentParam.text = current.ToString();
                m_ToParam.text = (current + up).ToString();
                levelObj.SetActive(false);
            }

            // The diamond row appears only for diamond payment, but the owned count is always
            // written, clamped to 0..999999.
            m_NeedDiaObj.SetActive(isDia);

            m_CurrentDia.text = Singleton<TextManager>.I.Translate(Lang.COMMON_POSSESSION_FORMAT,Mathf.Clamp(haveDia,0,999999));

            if (isDia)
            {
                m_AlertText.text = Singleton<TextManager>.I.Translate(Lang.TRAINING_BY_DIA, needDia);
            }
            else
            {
                m_AlertText.text = Singleton<TextManager>.I.Translate(Lang.TRAINING_BY_CRYSTAL);
            }


            this.isDia = isDia;
            this.toLevel = toLevel;
            this.onSubmit = onSubmit;
        }

        public void OnButtonno()
		{
            gameObject.SetActive(false);
		}

		public void OnButtonYes()
		{
            // Sends the stored payment type and target level through CallOnce, which takes
            // onSubmit by reference, then hides the panel.
            Util.Action.CallOnce(ref onSubmit, isDia, toLevel);
            gameObject.SetActive(false);
		}
    }
}
