/*
 * Lists the selected and default homes as clones of a hidden template node and forwards close and
 * selection events to the caller's delegates. Init clones mHomeNodeBase under its parent for each
 * home with a positive clubId whose homeId matches either id. It marks and moves to the front the
 * selected home and wires each node's onSelect to OnSelectHome, which relays the id to
 * onSelectHome.
 */
using Soccer.Common.Util;
using Soccer.UIScene;
using System.Collections.Generic;
using UnityEngine;

namespace Soccer.UI.Dialog
{
	public class UI_SelectHomeListDialog : UI_DialogAbstract 
	{
        #region member variables
        [SerializeField]
        private Transform mHomeNodeBase = null;
        #endregion

		#region delegate
		public System.Action onClose		= null;
		public System.Action<int> onSelectHome = null; // < ホームを選択されたら

		#endregion
		
		
		
		protected override void Awake()
		{
			base.Awake();

            // The template is hidden so that only the activated clones show.
            mHomeNodeBase.gameObject.SetActive(false);
		}
		
		public override void Open(){}
		
		public override void Close()
		{
			Destroy( this.gameObject );
		}
		
		/// <summary>
		/// 初期化
		/// </summary>
		public void Init(int selected_home_id, int default_home_id, List<HomeData> home_list)
		{
			GameObject nodeBase	= this.mHomeNodeBase.gameObject;
			GameObject parentObj	= this.mHomeNodeBase.transform.parent.gameObject;

            foreach (var home in home_list)
            {
                // Homes with clubId 0 or below are skipped; a home whose id equals both the
                // selected and the default id is still added only once.
                if (0 < home.clubId && (home.homeId == selected_home_id || home.homeId == default_home_id))	// ホームに設定されているクラブのみ
                {
                    GameObject go	= this.InstantiateChild( nodeBase, parentObj );
                    go.SetActive(true);

                    UI_HomeNode node	= go.GetComponent<UI_HomeNode>();
                    node.SetNodeData(home, home.homeId == selected_home_id);
                    node.onSelect		= this.OnSelectHome;

                    if (home.homeId == selected_home_id)
                    {
                        // The selected home becomes the first child, ahead of the others.
                        go.GetComponent<RectTransform>().SetAsFirstSibling();
                    }
                }
            }
        }
		
		/// <summary>
		/// 選択肢押下時のイベント
		/// </summary>
		public void OnClose()
		{
			Soccer.Common.Util.Action.Call( this.onClose );
		}
		
		/// <summary>
		/// クラブ選択
		/// </summary>
		public void OnSelectHome( int home_id )
		{
			Soccer.Common.Util.Action.Call<int>( this.onSelectHome, home_id ); 
		}
	}
}
