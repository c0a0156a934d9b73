/*
 * Fills the inherited list with one node per player card, labelling each node with the team and
 * person looked up from the two dictionaries. Each card's PersonId indexes person_dic, and that
 * person's TeamId indexes team_dic. The team's Id and Name, plus a one-element list holding the
 * person's name, go to the node. Nodes whose team Id equals selected_club_id are marked and moved
 * to the front. Selection reuses the base class's OnSelectClubPlayers.
 */
using UnityEngine;
using Soccer.UIScene;
using System.Collections.Generic;
using Soccer.Common;

using Soccer.Common.Util;
namespace Soccer.UI.Dialog
{
	public class UI_SelectPlayersListForPQDialog : UI_SelectPlayersListDialog 
	{
		List<CardModel.Param> mPlayersList;
		
		/// <summary>
		/// 初期化
		/// </summary>
		public void Init( int selected_club_id, List<CardModel.Param> player_list,
		                 Dictionary<int, PersonCustomModel.Param> person_dic, Dictionary<int, TeamModel.Param> team_dic )
		{
			GameObject nodeBase	= this.mPlayersNodeBase.gameObject;
			GameObject parentObj	= this.mPlayersNodeBase.transform.parent.gameObject;
			
			foreach ( var player in player_list )
			{
				GameObject go	= this.InstantiateChild( nodeBase, parentObj );
				go.SetActive( true );
				
				UI_PlayersNode node	= go.GetComponent<UI_PlayersNode>();
				// Both lookups must succeed, because a missing key throws KeyNotFoundException.
				// Every player of the selected team is moved to the front in turn, so the last one
				// processed ends up first.
				bool isSelect = ( team_dic[ person_dic[ player.PersonId ].TeamId ].Id == selected_club_id );
				node.SetNodeData(
					team_dic[person_dic[player.PersonId].TeamId].Id,
				    team_dic[person_dic[player.PersonId].TeamId].Name,
				    new List<string>{ person_dic[player.PersonId].Name},
				    isSelect);
				node.onSelect		= this.OnSelectClubPlayers;
				
				if ( isSelect )
				{
					go.GetComponent<RectTransform>().SetAsFirstSibling();
				}
			}
		}
	}
}
