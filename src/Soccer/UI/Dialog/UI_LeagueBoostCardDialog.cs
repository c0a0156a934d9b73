/*
 * Shows a dialog that lists one card node for each bonus entry. CreateDialog loads the prefab
 * through UIManager, stores the close callback, fills the list through Init and then calls Open.
 * Close runs the stored callback through CallOnce and destroys the dialog object.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Soccer.Common;
using Soccer.Common.Util;
using Soccer.UIScene;

namespace Soccer.UI.Dialog
{
    public class UI_LeagueBoostCardDialog : UI_DialogAbstract
    {
		[SerializeField]
		private GameObject m_Prefab;
		[SerializeField]
		private GameObject m_Parent;

		public System.Action onClose;

        public UI_LeagueBoostCardDialog()
        {

        }

		public static void CreateDialog(List<PlayMemberBonusModel.Param> members, System.Action close = null)
		{
			ResourceInfo res = new ResourceInfo("UI/Dialog/League/UI_LeagueBoostCardDialog");
			var dialog = Singleton<UIManager>.I.CreateDialog<UI_LeagueBoostCardDialog>(res, true);
			dialog.onClose = close;
			dialog.Init(members);
			dialog.Open();
		}

        public override void Open()
        {
        }

        public override void Close()
        {
			Soccer.Common.Util.Action.CallOnce(ref onClose);
            GameObject.Destroy(this.gameObject);
        }

		public void Init(List<PlayMemberBonusModel.Param> param)
		{
			// The template is switched on only while copies are made, so the copies start active.
			// It is then switched off again so that the template itself never shows in the list.
			// An empty list leaves the parent with no children.
			m_Prefab.SetActive(true);
			for (int i = 0; i < param.Count; i++)
			{
				var data = param[i];
				var instance = this.InstantiateChild(m_Prefab, m_Parent);
				var node = instance.GetComponent<UI_LeagueBoostCardNode>();
				node.SetData(data);
			}
			m_Prefab.SetActive(false);
		}

    }
}
