/*
 * Builds one node per club from a hidden template and relays close and club selection events. Init
 * clones mPlayersNodeBase under its parent for every club and flags the club whose clubId equals
 * selected_club_id. It moves that clone to the first sibling position and routes each node's
 * onSelect through OnSelectClubPlayers to onSelectClubPlayers.
 */
using UnityEngine;
using Soccer.UIScene;
using System.Collections.Generic;

namespace Soccer.UI.Dialog
{
	public class UI_SelectPlayersListDialog : UI_DialogAbstract 
	{
        #region member variables
        /// <summary>
        /// Protected so that a subclass can build its own nodes from the same template.
        /// </summary>
        [SerializeField] protected Transform mPlayersNodeBase = null;
        #endregion

		#region delegate
		public System.Action onClose		= null;
		public System.Action<int> onSelectClubPlayers = null; // < クラブ選手情報を選択されたら

		#endregion
		
		
		
		protected override void Awake()
		{
			base.Awake();

			// The template is hidden so that only the activated clones show.
			mPlayersNodeBase.gameObject.SetActive(false);
		}
		
		public override void Open(){}
		
		public override void Close()
		{
			Destroy( this.gameObject );
		}
		
		/// <summary>
		/// 初期化
		/// </summary>
		public void Init( int selected_club_id, List<ClubData> club_list )
		{
			GameObject nodeBase	= this.mPlayersNodeBase.gameObject;
			GameObject parentObj	= this.mPlayersNodeBase.transform.parent.gameObject;
			
			foreach ( var club in club_list )
			{
				GameObject go	= this.InstantiateChild( nodeBase, parentObj );
				go.SetActive( true );

				UI_PlayersNode3 node	= go.GetComponent<UI_PlayersNode3>();
				node.SetNodeData( club, club.clubId == selected_club_id );
				node.onSelect		= this.OnSelectClubPlayers;

				// If no clubId matches, the nodes keep the order of club_list.
				if ( club.clubId == selected_club_id )
				{
					go.GetComponent<RectTransform>().SetAsFirstSibling();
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
		public void OnSelectClubPlayers( int club_id )
		{
			Soccer.Common.Util.Action.Call<int>( this.onSelectClubPlayers, club_id ); 
		}
	}
}
