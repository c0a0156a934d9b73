/*
 * Shows a league ranking of talent cards, fetched through CardRankingAll, as a scrolling list
 * filtered by position, plus a fixed eleven-card formation built from the top entries of each
 * position list. ShowDialog fetches the first result and calls Init. UpdateData fetches again with
 * a new count, stores the result in mAllModel and redraws both views using the position filter
 * chosen last. The ranking view, the formation view and the card detail panel all read mAllModel.
 * The detail panel is opened from the formation view by the name of the clicked image, and it
 * hands control back to that view when it closes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Soccer.Common;
using static Soccer.Common.AjaxLeagueController;
using DG.Tweening;

namespace Soccer.UI.Dialog
{
	public class UI_LeaguePlayerRankingDialog : UI_DialogAbstract
	{
		[SerializeField] LeagueInfoController m_Info;

		[HeaderAttribute("FormationView")]
		[SerializeField] GameObject m_FormationView;
		[SerializeField] Image[] m_Cards;
		[HeaderAttribute("RankingView")]
		[SerializeField] GameObject m_RankingView;
		[SerializeField] ScrollRect m_Scroll;
		[SerializeField] GameObject m_NodeParent;
		[SerializeField] GameObject m_NodePrefab;
		[SerializeField] GameObject m_ElevenButton;
		[HeaderAttribute("CardDetail")]
		[SerializeField] UI_LeaguePlayerDetail m_Detail;
		[HeaderAttribute("Other")]
		[SerializeField] GameObject[] m_ToggleOffs;
		[SerializeField] Button m_RightButton;

		/// <summary>
		/// Holds the last fetched result; every view and lookup reads its position lists and its
		/// cards and persons dictionaries.
		/// </summary>
		CardRankingAll.Model.Param mAllModel;
		CardRankingType m_PositionType;
		/// <summary>
		/// Holds the value last passed to CardRankingAll.Action and starts at 0. The left button
		/// adds one, the right button subtracts one, and the right button is interactable only
		/// while this value is above 0.
		/// </summary>
		int beforeCount;

		System.Action onClose;

		/// <summary>
		/// Holds the position list that ShowRanking drew last.
		/// </summary>
		List<UserLeagueTalentCardModelAbstract.Param> data;

		/// <summary>
		/// The request runs first. When the result arrives, open is invoked at most once, then the
		/// dialog is built, initialised and opened, and close is stored for Close.
		/// </summary>
		public static void ShowDialog(Action open, Action close)
		{
			CardRankingAll.Action(0,
				(retAll) =>
				{
					Util.Action.CallOnce(ref open);
					var dlg = UIManager.I.CreateDialog<UI_LeaguePlayerRankingDialog>(new ResourceInfo("UI/Dialog/League/UI_LeaguePlayerRanking"), true);
					dlg.Init(retAll, close);
					dlg.Open();
				}
			);
		}

		public override void Open()
		{
		}

		/// <summary>
		/// CallOnce clears onClose, so a second Close does not invoke it again.
		/// </summary>
		public override void Close()
		{
			Util.Action.CallOnce(ref onClose);

			Destroy(gameObject);
		}

		/// <summary>
		/// The first view shown is the whole ranking. InitFormation runs after ShowRanking, so both
		/// read the same model.
		/// </summary>
		public void Init(CardRankingAll.Model.Param all, Action close)
		{
			mAllModel = all;
			onClose = close;
			m_FormationView.SetActive( false );
			m_Detail.gameObject.SetActive( false );

			m_Info.SetData( all.league, ()=>{}, true);
			beforeCount = 0;
			m_RightButton.interactable = false;

			ShowRanking( CardRankingType.All );

			InitFormation();
		}

		/// <summary>
		/// beforeCount changes only inside the callback, so it keeps its old value until the
		/// response arrives.
		/// </summary>
		public void UpdateData(int count)
		{
			CardRankingAll.Action(count,
				(all)=>
				{
					mAllModel = all;
					beforeCount = count;
					m_Info.SetData( all.league, ()=>{}, true);
					m_RightButton.interactable = beforeCount > 0;

					ShowRanking( m_PositionType );

					InitFormation();
				}
			);
		}

		/// <summary>
		/// Clears the old rows and picks the list for type; any other type falls back to the whole
		/// ranking. It then builds one row per entry with rank i+1, so the first entry is ranked 1.
		/// </summary>
		public void ShowRanking( CardRankingType type )
		{
			m_PositionType = type;
			m_RankingView.SetActive( true );

			// Unity defers Destroy to the end of the frame, so the loop can keep enumerating while
			// it marks children. The prefab sits under the same parent and is kept as the
			// template.
			foreach ( Transform child in m_NodeParent.transform )
			{
				if ( child == m_NodeParent.transform || child == m_NodePrefab.transform )
				{
					continue;
				}

				Destroy( child.gameObject );
			}

			switch( type )
			{
				case CardRankingType.All:
				{
					data = mAllModel.userLeagueTalentCardsAll;
				} break;
				case CardRankingType.FW:
				{
					data = mAllModel.userLeagueTalentCardsFw;
				} break;
				case CardRankingType.MF:
				{
					data = mAllModel.userLeagueTalentCardsMf;
				} break;
				case CardRankingType.DF:
				{
					data = mAllModel.userLeagueTalentCardsDf;
				} break;
				case CardRankingType.GK:
				{
					data = mAllModel.userLeagueTalentCardsGk;
				} break;
				default:
				{
					data = mAllModel.userLeagueTalentCardsAll;
				} break;
			}

			// The template is switched on only while it is being cloned and switched off
			// afterwards, so it never shows as a row itself.
			m_NodePrefab.SetActive(true);

			for ( int i = 0; i < data.Count; i++ )
			{
				var node = this.InstantiateChild( m_NodePrefab, m_NodeParent );

				node.SetActive( true );

				var talentId = data[i].CardId;
				// Both dictionary lookups need every ranked CardId, and that card's PersonId, to
				// be present in the result.
				var card = mAllModel.cards[talentId];
				var person = mAllModel.persons[card.PersonId];

				node.GetComponent<UI_LeaguePlayerRankingNode>().SetData( card, person, i+1, data[i].TotalPlayPoint );
			}

			m_NodePrefab.SetActive(false);

			// Waits one frame so the layout of the new rows is rebuilt before the scroll is set; a
			// value of 1 is the top of the list.
			StartCoroutine( coSetScrollPos(1) );
		}

		IEnumerator coSetScrollPos( float pos )
		{
			yield return null;
			m_Scroll.verticalNormalizedPosition = pos;
		}

		/// <summary>
		/// A null id list means some position has too few entries, and the eleven button is then
		/// hidden. Otherwise the images are filled in the order FW, MF, DF, GK.
		/// </summary>
		public void InitFormation()
		{
			var cards = GetFormationCardIds();

			if ( cards == null )
			{
				m_ElevenButton.SetActive( false );
				return;
			}

			m_ElevenButton.SetActive( true );

			for ( int i = 0; i < cards.Count && i < m_Cards.Length; i++ )
			{
				// An id of 0 or below disables that image instead of loading a sprite.
				if( cards[i] > 0 )
				{
					m_Cards[i].SetAssetBundleSprite(AssetBundleManager.PlayerCard.CardPath(cards[i], true));
				}
				else
				{
					m_Cards[i].enabled = false;
				}
			}
		}

		public void ShowFormation()
		{
			m_RankingView.SetActive(false);
			m_FormationView.SetActive(true);

			for ( int i = 0; i < m_Cards.Length; i++ )
			{
				// Stops tweens that target the image, so opening the view again restarts the
				// entrance.
				DOTween.Kill( m_Cards[i] );

				m_Cards[i].color = new Color( 1, 1, 1, 0 );
				m_Cards[i].rectTransform.localScale = new Vector3( 1.2f, 1.2f, 1.2f );

				// Each card fades in and shrinks from 1.2 to 1 over one second, staggered by 0.05
				// seconds. The first card starts at 0.1 seconds and the eleventh at 0.6.
				m_Cards[i].DOFade( 1, 1.0f ).SetDelay( 0.1f+i*0.05f );
				m_Cards[i].rectTransform.DOScale( 1, 1.0f ).SetDelay( 0.1f+i*0.05f );
			}

			SoundUtil.I.CallSound( "se_adc_202" );
		}

		public void HiderFormation()
		{
			m_FormationView.SetActive( false );
			m_RankingView.SetActive( true );
		}

		/// <summary>
		/// Takes the first 3 FW, 4 MF, 3 DF and 1 GK ids, 11 in total. It returns null as soon as
		/// any list is too short.
		/// </summary>
		private List<int> GetFormationCardIds()
		{
			List<int> list = new List<int>();

			for ( int i=0; i<3; i++ )
			{
				if ( mAllModel.userLeagueTalentCardsFw.Count > i )
				{
					list.Add( mAllModel.userLeagueTalentCardsFw[i].CardId );
				}
				else
				{
					return null;
				}
			}
			for ( int i=0; i<4; i++ )
			{
				if ( mAllModel.userLeagueTalentCardsMf.Count > i )
				{
					list.Add( mAllModel.userLeagueTalentCardsMf[i].CardId );
				}
				else
				{
					return null;
				}
			}
			for ( int i=0; i<3; i++ )
			{
				if ( mAllModel.userLeagueTalentCardsDf.Count > i )
				{
					list.Add( mAllModel.userLeagueTalentCardsDf[i].CardId );
				}
				else
				{
					return null;
				}
			}

			if ( mAllModel.userLeagueTalentCardsGk.Count > 0 )
			{
				list.Add( mAllModel.userLeagueTalentCardsGk[0].CardId );
			}
			else
			{
				return null;
			}

			return list;
		}

		/// <summary>
		/// Maps an image name to a slot; for example, "MF2" is index 1 of the MF list. A name that
		/// matches no case leaves cardId at -1 before the lookup.
		/// </summary>
		private CardModel.Param GetCardData( string imgname )
		{
			int cardId = -1;

			switch ( imgname )
			{
				case "FW1":
				{
					cardId = mAllModel.userLeagueTalentCardsFw[0].CardId;
				} break;
				case "FW2":
				{
					cardId = mAllModel.userLeagueTalentCardsFw[1].CardId;
				} break;
				case "FW3":
				{
					cardId = mAllModel.userLeagueTalentCardsFw[2].CardId;
				} break;

				case "MF1":
				{
					cardId = mAllModel.userLeagueTalentCardsMf[0].CardId;
				} break;
				case "MF2":
				{
					cardId = mAllModel.userLeagueTalentCardsMf[1].CardId;
				} break;
				case "MF3":
				{
					cardId = mAllModel.userLeagueTalentCardsMf[2].CardId;
				} break;
				case "MF4":
				{
					cardId = mAllModel.userLeagueTalentCardsMf[3].CardId;
				} break;

				case "DF1":
				{
					cardId = mAllModel.userLeagueTalentCardsDf[0].CardId;
				} break;
				case "DF2":
				{
					cardId = mAllModel.userLeagueTalentCardsDf[1].CardId;
				} break;
				case "DF3":
				{
					cardId = mAllModel.userLeagueTalentCardsDf[2].CardId;
				} break;

				case "GK":
				{
					cardId = mAllModel.userLeagueTalentCardsGk[0].CardId;
				} break;
			}

			return mAllModel.cards.GetValueOrNull( cardId );
		}

		/// <summary>
		/// Uses the same name-to-slot mapping as the formation order, but returns the ranking entry
		/// itself, or null for a name that matches no slot.
		/// </summary>
		private UserLeagueTalentCardModelAbstract.Param GetTalentData( string imgname )
		{
			switch ( imgname )
			{
				case "FW1":
				{
					return mAllModel.userLeagueTalentCardsFw[0];
				} break;
				case "FW2":
				{
					return mAllModel.userLeagueTalentCardsFw[1];
				} break;
				case "FW3":
				{
					return mAllModel.userLeagueTalentCardsFw[2];
				} break;

				case "MF1":
				{
					return mAllModel.userLeagueTalentCardsMf[0];
				} break;
				case "MF2":
				{
					return mAllModel.userLeagueTalentCardsMf[1];
				} break;
				case "MF3":
				{
					return mAllModel.userLeagueTalentCardsMf[2];
				} break;
				case "MF4":
				{
					return mAllModel.userLeagueTalentCardsMf[3];
				} break;

				case "DF1":
				{
					return mAllModel.userLeagueTalentCardsDf[0];
				} break;
				case "DF2":
				{
					return mAllModel.userLeagueTalentCardsDf[1];
				} break;
				case "DF3":
				{
					return mAllModel.userLeagueTalentCardsDf[2];
				} break;

				case "GK":
				{
					return mAllModel.userLeagueTalentCardsGk[0];
				} break;
			}

			return null;
		}

		private List<int> GetTestCardids()
		{
			List<int> list = new List<int>();

			list.Add(1);
			list.Add(2);
			list.Add(3);
			list.Add(4);
			list.Add(5);
			list.Add(6);
			list.Add(7);
			list.Add(8);
			list.Add(9);
			list.Add(10);
			list.Add(11);
			
			return list;
		}

		public void OnBackButton()
		{
			Close();
		}

		public void OnClickFormation( bool isOn )
		{
			if ( isOn )
			{
				ShowFormation();
			}
		}

		/// <summary>
		/// Left asks for beforeCount+1 and Right for beforeCount-1; the right button is disabled at
		/// 0.
		/// </summary>
		public void OnClickLeft()
		{
			UpdateData( beforeCount+1 );
		}

		public void OnClickRight()
		{
			UpdateData( beforeCount-1 );
		}

		public void OnClickRankingAll( bool isOn )
		{
			if ( isOn )
			{
				ShowRanking( CardRankingType.All );
				ToggleOff( 0 );
			}
		}
		public void OnClickRankingFW( bool isOn )
		{
			if ( isOn )
			{
				ShowRanking( CardRankingType.FW );
				ToggleOff( 1 );
			}
		}
		public void OnClickRankingMF( bool isOn )
		{
			if ( isOn )
			{
				ShowRanking( CardRankingType.MF );
				ToggleOff( 2 );
			}
		}
		public void OnClickRankingDF( bool isOn )
		{
			if ( isOn )
			{
				ShowRanking( CardRankingType.DF );
				ToggleOff( 3 );
			}
		}
		public void OnClickRankingGK( bool isOn )
		{
			if ( isOn )
			{
				ShowRanking( CardRankingType.GK );
				ToggleOff( 4 );
			}
		}

		/// <summary>
		/// Hides the overlay at offIndex and shows every other one. Indexes 0 to 4 follow All, FW,
		/// MF, DF, GK, as the toggle handlers use them.
		/// </summary>
		public void ToggleOff( int offIndex )
		{
			for ( int i = 0; i < m_ToggleOffs.Length; i++ )
			{
				m_ToggleOffs[i].SetActive( i != offIndex );
			}
		}

		/// <summary>
		/// The GameObject name of the clicked image selects the slot. A null entry, card or person
		/// ends the method here without changing the view.
		/// </summary>
		public void onClickCardDetail( RectTransform m_Image )
		{
			var talent = GetTalentData( m_Image.name );

			if ( talent == null )
			{
				return;
			}

			var card = mAllModel.cards[talent.CardId];

			if ( card == null )
			{
				return;
			}

			var person = mAllModel.persons[card.PersonId];

			if ( person == null )
			{
				return;
			}

			m_FormationView.SetActive(false);
			// The formation view stays hidden while the detail is up, and the callback the detail
			// panel invokes shows it again.
			m_Detail.Show( talent.TotalPlayPoint, card, person, mAllModel.talentActionSkills, mAllModel.actionSkillDangles, ()=>
			{
				m_FormationView.SetActive( true );
			});
		}
	}
}
