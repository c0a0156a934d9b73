/*
 * Defines the plain data holders that carry player cards between master data, user card records
 * and the deck and player-list screens. PlayerListData and PlayerDetailData are built from model
 * params that are looked up in dictionaries, and DeckPlayerData is built either from a
 * PlayerListData or directly from those params. PlayerDetailData keeps separate base and town
 * parameter lists, and the UpdateData methods of the other two classes add these back together to
 * refresh their stats. An UpdateData call only applies when the userCardId values match. Each
 * class expands the card's GoodArea bit field the same way: PARAM_IDX.MAX * 2 + 1 bits, which is
 * 13, are read into a 25-entry list that is padded with zeros.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Soccer.Common;


namespace Soccer
{
	namespace UIScene
	{
		/// <summary>
		/// One player slot as a deck screen shows it. The constructor used decides how the bench,
		/// goalkeeper, helper and awakened flags are derived.
		/// </summary>
		public class DeckPlayerData
		{
			/// <summary>
			/// Its numeric values are what positionType holds. The PlayerListData constructor
			/// compares positionType against GK to set isGoalKeeper.
			/// </summary>
			public enum POSITION_TYPE
			{
				FW			= 1,// フォワード
				MF			= 2,// ミッドフィルダー
				DF			= 3,// ディフェンダー
				GK			= 4,// ゴールキーパー
			};
			/// <summary>
			/// The friend constructor moves the real id into friendUserCardId and leaves userCardId
			/// at 0. A friend-built entry therefore carries this value in userCardId.
			/// </summary>
			public const int HELPER_USER_CARD_ID_IN_UI = 0;		//ヘルパー用のID

			/// <summary>
			/// The player constructor marks every idx of 11 or more as bench and idx 15 as helper.
			/// A helper at idx 15 is therefore also flagged as bench.
			/// </summary>
			public int idx;			// 11人のプレイヤー、11:補欠 12:ヘルパー
			public long userCardId;		// カード固有のID
			public long friendUserCardId;	// カード固有のID（フレンドデータにくっつけた時はこちらを使う）
			public int userId;			// ユーザーID
			public int cardId;			// カードID
			public int teamId;			// チームID
			public int modelId;			// モデルID（見た目）
			public int rarity;			// レアリティ
			public int level;			// レベル
			public int limitBreakCount;	// 限界突破数
			public int personId;		// ひとりの人物のID
			public int registrationNumber;	// 登録番号
			public string shortName;			// 選手の背番号端末に表示用
			/// <summary>
			/// Holds one of the POSITION_TYPE values, 1 to 4.
			/// </summary>
			public int positionType;	// FW or MF or DF or GK
			public Vector2 position;	// サッカーフィールドでのポジション
			public bool isTray;			// 選手選択のトレイに乗っているかどうか
			public bool isBench;		// ベンチ
			public bool isGoalKeeper;	// ゴールキーパー
			public bool isHelper;		// ヘルパー
			public bool isAwaken;		// 覚醒しているかどうか
			public List<int> strong_point_list;			// 得意なポジション
			public List<int> player_parameter_list;		// 能力値の配列
			public int total_param;						// 能力値の合計
			public string uniformPath;
			public int cardType;                        // カードタイプ

			public DeckPlayerData()
			{

			}

			/// <summary>
			/// Value fields are copied one by one. strong_point_list and player_parameter_list are
			/// List references, so the copy shares them with dpd, and a later UpdateData on either
			/// object rewrites both lists.
			/// </summary>
			public DeckPlayerData( DeckPlayerData dpd )
			{
				this.idx = dpd.idx;
				this.userCardId = dpd.userCardId;
				this.friendUserCardId = dpd.friendUserCardId;
				this.userId = dpd.userId;
				this.cardId = dpd.cardId;
				this.teamId = dpd.teamId;
				this.personId = dpd.personId;
				this.registrationNumber = dpd.registrationNumber;
				this.modelId = dpd.modelId;
				this.rarity = dpd.rarity;
				this.level = dpd.level;
				this.limitBreakCount = dpd.limitBreakCount;
				this.positionType = dpd.positionType;
				this.position = new Vector2( dpd.position.x, dpd.position.y );
				this.isBench = dpd.isBench;
				this.isTray = dpd.isTray;
				this.isGoalKeeper = dpd.isGoalKeeper;
				this.isHelper = dpd.isHelper;
				this.isAwaken = dpd.isAwaken;
				this.strong_point_list = dpd.strong_point_list;
				this.player_parameter_list = dpd.player_parameter_list;
				this.total_param = dpd.total_param;
				this.shortName = dpd.shortName;
				this.uniformPath = dpd.uniformPath;
				this.cardType = dpd.cardType;   // カードタイプ
			}

			/// <summary>
			/// Built from a list entry. position starts at zero, and the bench, helper and tray
			/// flags start off. friendUserCardId keeps its default of 0. The parameter and
			/// strong-point lists are shared with pld, not copied.
			/// </summary>
			public DeckPlayerData( int index, PlayerListData pld, int team_id, string uniformPath )
			{
				idx = index;
				userCardId = pld.userCardId;
				userId = pld.userId;
				cardId = pld.cardId;
				teamId = team_id;
				modelId = pld.modelId;
				rarity = pld.rarity;
				level = pld.level;
				limitBreakCount = pld.limitBreakCount;
				personId = pld.personId;
				registrationNumber = pld.registrationNumber;
				shortName = pld.shortName;
				positionType = pld.positionType;
				position = Vector2.zero;
				isBench = false;
				// Here the goalkeeper flag comes from the card's position type, not from the slot
				// index as in the player constructor.
				isGoalKeeper = (pld.positionType == (int)POSITION_TYPE.GK) ? true : false;
				isHelper = false;
				// Awakened means at least one equip card id is listed. A null or empty list gives
				// false.
				isAwaken = (pld.equipCardIdList != null && pld.equipCardIdList.Count > 0) ? true : false;
				strong_point_list = pld.strong_point_list;
				player_parameter_list = pld.player_parameter_list;
				// The sum is computed here from pld's own list, so that list must not be null. For
				// example, parameters [10, 20, 30] give total_param 60.
				total_param = 0;
				for( int i = 0; i < pld.player_parameter_list.Count; ++i )
				{
					total_param += pld.player_parameter_list[ i ];
				}
				isTray = false;
				this.uniformPath = uniformPath;
				cardType = pld.cardType;       // カードタイプ
			}

			// プレイヤーとして作成
			public DeckPlayerData( int idx, int userId, long userCardId, Vector2 customPosition, CardModel.Param card, PersonModel.Param person, UserCardStatusModel.Param userCardStatusTotal, string uniformPath = "" )
			{
				// Used when a deck is rebuilt from master data. The flags below come only from
				// idx, whatever the person's position is.
				this.idx = idx;
				this.userCardId = userCardId;
				this.userId = userId;
				cardId = card.Id;
				personId = card.PersonId;
				registrationNumber = person.RegistrationNumber;
				teamId = person.TeamId;
				modelId = person.ModelId;
				rarity = card.Rarity;
				level = userCardStatusTotal.Level;
				limitBreakCount = userCardStatusTotal.LimitBreakCount;
				positionType = person.Position;
				position = new Vector2( customPosition.x, customPosition.y );
				// Slots 0 to 10 are the starting eleven, and any idx from 11 up counts as bench.
				isBench = ( idx >= 11 );
				// Only slot 0 is the goalkeeper. A person whose position is GK but who sits in
				// another slot gets false.
				isGoalKeeper = ( idx == 0 );
				isHelper = ( idx == 15 );
				isAwaken = false;
				// Bit i of GoodArea becomes entry i, for i from 0 to 12. For example, GoodArea 5
				// (binary 101) sets entries 0 and 2 to 1 and the rest to 0.
				int good_area = card.GoodArea;
				strong_point_list = new List<int>( 25 );
				for( int i = 0; i < ( (int)PlayerDetailData.PARAM_IDX.MAX * 2 + 1 ); i++ )
				{
					if( ( good_area & ( 1 << i ) ) != 0 )
					{
						strong_point_list.Add( 1 );
					}
					else
					{
						strong_point_list.Add( 0 );
					}
				}
				// Pads entries 13 to 24 with zeros, so the list always has exactly 25 entries.
				for( int i = ( (int)PlayerDetailData.PARAM_IDX.MAX * 2 + 1 ); i < 25; i++ )
				{
					strong_point_list.Add( 0 );
				}
				player_parameter_list = userCardStatusTotal.GetParameterList();
				// Unlike the PlayerListData constructor, the total here comes from GetTotalPower
				// and is not summed from the list.
				total_param = userCardStatusTotal.GetTotalPower();
					
				shortName = person.ShortName;
				isTray = false;
				// A null or empty path is stored as string.Empty, so uniformPath is never null
				// after this constructor.
				if( string.IsNullOrEmpty( uniformPath ) )
				{
					this.uniformPath = string.Empty;
				}
				else
				{
					this.uniformPath = uniformPath;
				}

				this.cardType = card.CardType;
				
			}

			// フレンドを作成
			public DeckPlayerData( int idx, FriendModel.Param friend, string uniformPath = "" )
				:this( idx, friend.userCommon.Id, friend.userCardStatusTotal.Id, Vector2.zero, friend.card, friend.person, friend.userCardStatusTotal, uniformPath )
			{
				// The chained constructor has already stored userCardStatusTotal.Id in userCardId.
				// It is moved here to friendUserCardId, and userCardId drops to 0. As a result,
				// CheckEquip and UpdateData only match this entry against records whose id is also
				// 0.
				this.friendUserCardId = userCardId;
				this.userCardId = 0;
			}

			// 装備が変更されていたら再設定
			public void CheckEquip( Soccer.UIScene.PlayerListData pld )
			{
				// Only refreshes isAwaken, and only when pld describes the same userCardId.
				// Otherwise the call does nothing.
				if( pld.userCardId == userCardId )
				{
					isAwaken = ( pld.equipCardIdList != null && pld.equipCardIdList.Count > 0 ) ? true : false;
				}
			}

			/// <summary>
			/// Returns false and changes nothing when dtl belongs to another card. On a match,
			/// rarity, level, the parameters and their total are rewritten, and true is returned.
			/// </summary>
			public bool UpdateData( PlayerDetailData dtl )
			{
				if( dtl.userCardId != userCardId )
				{
					return false;
				}

				rarity				= dtl.rarity;			// レアリティ

				total_param = 0;
				// The loop runs over this object's own list length and indexes both dtl lists with
				// it. Both lists must be at least that long, and player_town_param_list must not
				// be null. For example, base 50 plus town 5 stores 55.
				for( int i = 0; i < player_parameter_list.Count; ++i )
				{
					player_parameter_list[ i ] = dtl.player_base_param_list[ i ] + dtl.player_town_param_list[ i ];
					total_param += dtl.player_base_param_list[ i ] + dtl.player_town_param_list[ i ];
				}

				level = dtl.player_level;

				return true;
			}
		};


		/// <summary>
		/// One card as the player-list screen shows it. It is filled from the database params and
		/// then refreshed by UpdateData and SetEquipCardListAndEquipped.
		/// </summary>
		public class PlayerListData
		{
			public long userCardId;			// カードID
			public int userId;				// ユーザーID
			public int cardId;				// カードID
			public int personId;			// ひとりの人物のID
			public int registrationNumber;	// 登録番号
			public int modelId;				// モデルID（見た目）
			public string shortName;		// 名前(ショート)
			public string fullName;			// 名前(フルネーム)
			public int positionType;		// FW or MF or DF or GK
			public int rarity;				// レアリティ
			public int version;				// シーズン
			public bool in_deck;			// デッキに登録されているかどうか
			public List<int> deck_no_list;	// 所属するデッキ
			public bool isFavorite;			// お気に入り
			public bool isNew;				// 新規カード
			public List<int> strong_point_list;		// 得意なポジション
			public List<int> player_parameter_list;	// 能力値
			public int level;				// レベル
			public int max_level;			// 限界値
			public int teamId;				// チームのID
			public long getdate;			// 取得日時
			public int limitBreakCount;		// 限界突破数
			public int total_status;		// 総合力
			public int convertItem;			// 進化に必要なアイテム
			public int convertItemNum;		// 進化に必要なアイテムの個数
			public int action_skill_level;	// アクションスキルのレベル
			public string action_skill_name;		// アクションスキルの名前
			public List<string> action_skill_names;	// プレイヤーごとの希望アクションスキルの名前
			public List<int> action_skill_categories;// アクションスキルのカテゴリ
			public string leader_skill_name;		// リーダースキルの名前
			public string leader_skill_desc;		// リーダースキルの説明
			public bool is_same_user_card_id;		// カードについて同じかどうか(選択されたカードについて)
			public bool is_same_registration_number;// 登録番号について同じかどうか(選択されたカードについて)
			public bool is_gk_is_change_only_gk;	// GKが置き換わっているかどうか
			public int cardType;					// カードタイプ
			public List<int> equipCardIdList;		// 装着しているカードIDリスト
			public int equipAwakenCount;			// 覚醒可能数
			public bool isEquipped;					// 装備カードとして選択されているか
			public List<string> equipActionSkillNames;	// プレイヤーごとの希望アクションスキルの名前


			public PlayerListData()
			{

			}

			//
			// DBから読み込んだデータを展開
			//
			// 他は入っていないデータを更新
			public PlayerListData( UserCardModel.Param userCard, CardModel.Param card, PersonModel.Param person, UserCardStatusModel.Param userCardStatusTotal, List<UserDeckModel.Param> userDecks, Dictionary<int, LeaderSkillModel.Param> leaderSkills, Dictionary<int, ActionSkillModel.Param> actionSkills, Dictionary<int, SkillTreeModel.Param> skillTrees, Dictionary<int, ActionSkillDangleModel.Param> actionSkillDangles )
				:this( card, person )
			{
				// The chained (card, person) constructor has already set the names, rarity, strong
				// points, convert item and cardType. This body adds the data that depends on the
				// user's own card.
				this.registrationNumber = person.RegistrationNumber;
				
				userCardId = userCard.Id;
				userId = userCard.UserId;
				isFavorite = ( userCard.IsFavorite == 1 );
				isNew = ( userCard.Status == 1 );
				deck_no_list = new List<int>();
				// Each slot of each deck that holds this card's id adds that deck's DeckNo. For
				// example, a card in decks 1 and 3 gives [1, 3]. If the same id appears twice in
				// one deck, that deck number is added twice.
				for( int i = 0; i < userDecks.Count; i++ )
				{
					for( int j = 0; j < userDecks[ i ].UserCardIds.Length; j++ )
					{
						if( userCard.Id == userDecks[ i ].UserCardIds[ j ] )
						{
							deck_no_list.Add( userDecks[ i ].DeckNo );
						}
					}
				}
				in_deck = ( deck_no_list.Count > 0 );
				getdate = userCard.AcquiredAt;

				player_parameter_list = userCardStatusTotal.GetParameterList();
				total_status = userCardStatusTotal.GetTotalPower();
				level = userCard.Level;
				limitBreakCount = userCard.LimitBreakCount;
				// Stored as one more than ActionSkillLv. UpdateData applies the same +1 to
				// dtl.action_skill_level, so the two paths stay consistent.
				action_skill_level = userCardStatusTotal.ActionSkillLv + 1;
				action_skill_categories = new List<int>();

				ActionSkillModel.Param actionSkill;
				// A missing action skill leaves action_skill_name empty and the category list
				// empty.
				if( actionSkills.TryGetValue( card.ActionSkillId, out actionSkill ) )
				{
					action_skill_name = actionSkill.Name;
					action_skill_categories.Add( actionSkill.CategoryColor );
				}
				else
				{
					action_skill_name = string.Empty;
				}

				action_skill_names = new List<string>();

				ActionSkillDangleModel.Param preferredActionSkillModel;
				// When the skill has a dangle entry, its skill list replaces the category list and
				// fills action_skill_names. action_skill_name still holds the single skill's name.
				// Without a dangle entry, action_skill_names stays empty.
				if( actionSkillDangles.TryGetValue( card.ActionSkillId, out preferredActionSkillModel ) )
				{
					action_skill_categories.Clear();
					for( int i = 0, max = preferredActionSkillModel.SkillIdList.Count; i < max; ++i )
					{
						if( actionSkills.TryGetValue( preferredActionSkillModel.SkillIdList[ i ], out actionSkill ) )
						{
							action_skill_names.Add( actionSkill.Name );
							action_skill_categories.Add( actionSkill.CategoryColor );
						}
					}
				}

				LeaderSkillModel.Param leaderSkillModel;
				// A missing leader skill gives empty strings for both the name and the
				// description.
				leader_skill_name = leaderSkills.TryGetValue( card.LeaderSkillId, out leaderSkillModel ) == true ? leaderSkillModel.Name : string.Empty;
				leader_skill_desc = leaderSkills.TryGetValue( card.LeaderSkillId, out leaderSkillModel ) == true ? leaderSkillModel.Description : string.Empty;
				// The dictionary indexer throws KeyNotFoundException if the card's SkillTreeId has
				// no entry.
				max_level = skillTrees[ card.SkillTreeId ].LevelMax;
				cardType = card.CardType;						// カードタイプ

				// Equip state starts cleared. equipCardIdList was set to null by the chained
				// constructor and is only filled by SetEquipCardListAndEquipped.
				isEquipped = false;
				equipAwakenCount = 0;
			}


			// カードデータから名前と顔情報と部分ステータスを考慮して作成する
			public PlayerListData( CardModel.Param card, PersonModel.Param person )
			{
				// Fills only the data derived from the card and the person. The user-specific
				// fields keep their defaults, and the lists other than strong_point_list stay
				// null.
				cardId			= card.Id;		//カードId
				shortName		= person.ShortName;	//短縮名
				personId		= card.PersonId;	//プレイヤーId
				modelId			= person.ModelId;		// モデルID（見た目）
				registrationNumber = person.RegistrationNumber;

				positionType	= person.Position;	//ポジション
				rarity			= card.Rarity;		//レアリティ
				version			= person.VersionId;
				fullName		= person.Name;

				// Same 13-bit expansion as in DeckPlayerData, padded to 25 entries.
				int good_area = card.GoodArea;
				strong_point_list = new List<int>( 25 );
				for( int i = 0; i < ( (int)PlayerDetailData.PARAM_IDX.MAX * 2 + 1 ); ++i )
				{
					if( ( good_area & ( 1 << i ) ) != 0 )
					{
						strong_point_list.Add( 1 );
					}
					else
					{
						strong_point_list.Add( 0 );
					}
				}
				for( int i = ( (int)PlayerDetailData.PARAM_IDX.MAX * 2 + 1 ); i < 25; ++i )
				{
					strong_point_list.Add( 0 );
				}
				teamId			= person.TeamId;		// チームID
				// ConvertItem must hold two comma-separated integers. A value such as "7,2" gives
				// convertItem 7 and convertItemNum 2. A missing part or a non-number makes the
				// indexing or int.Parse throw.
				string[] conv_item_and_num = card.ConvertItem.Split( ',' );
				convertItem		= int.Parse( conv_item_and_num[ 0 ] );		// 進化に必要なアイテム
				convertItemNum	= int.Parse( conv_item_and_num[ 1 ] );		// 進化に必要なアイテムの個数

                cardType        = card.CardType;                            // カードタイプ

				// 装備カード
				equipCardIdList = null;
				equipActionSkillNames = null;
			}


			//
			// データクラスのコピー
			//
			// このコンストラクタに情報を追加したらSetEquipmentCardData（合成画面のコード）にも情報を追加して下さい
			public PlayerListData( PlayerListData data )
			{
				// deck_no_list, strong_point_list, player_parameter_list and
				// action_skill_categories are copied into new lists, which throws if any of them
				// is null in data. action_skill_names is shared by reference. isEquipped,
				// equipAwakenCount and the is_same_* flags are not copied, so they start at false
				// or 0.
				userId			= data.userId;
				fullName		= data.fullName;
				version			= data.version;
				shortName		= data.shortName;
				userCardId		= data.userCardId;
				personId		= data.personId;
				registrationNumber = data.registrationNumber;
				modelId			= data.modelId;
				cardId			= data.cardId;
				positionType	= data.positionType;
				rarity			= data.rarity;
				in_deck			= data.in_deck;
				deck_no_list	= new List<int>( data.deck_no_list );
				getdate			= data.getdate;

				strong_point_list		= new List<int>( data.strong_point_list );
				player_parameter_list	= new List<int>( data.player_parameter_list );
				level			= data.level;

				max_level		= data.max_level;
				teamId			= data.teamId;
				isFavorite		= data.isFavorite;
				isNew			= data.isNew;
				limitBreakCount	= data.limitBreakCount;
				total_status	= data.total_status;
				convertItem		= data.convertItem;
				convertItemNum	= data.convertItemNum;
				action_skill_name		= data.action_skill_name;
				action_skill_level		= data.action_skill_level;
				action_skill_names		= data.action_skill_names;
				leader_skill_name		= data.leader_skill_name;
				leader_skill_desc		= data.leader_skill_desc;
				action_skill_categories = new List<int>( data.action_skill_categories );
				cardType = data.cardType;							// カードタイプ

				// 装備カード
				equipActionSkillNames = null;
				// The equip skill names are copied only when the equip id list exists. When the
				// source has names but no id list, both fields end up null.
				if( data.equipCardIdList != null )
				{
					equipCardIdList = new List<int>( data.equipCardIdList );

					if( data.equipActionSkillNames != null )
					{
						equipActionSkillNames = new List<string>( data.equipActionSkillNames );
					}
				}
				else
				{
					equipCardIdList = null;
				}
			}

			/// <summary>
			/// Same id check as DeckPlayerData.UpdateData. This version also refreshes isNew,
			/// limitBreakCount, cardType and the action skill level, and it writes the parameter
			/// total into total_status.
			/// </summary>
			public bool UpdateData( PlayerDetailData dtl )
			{
				if( dtl.userCardId != userCardId )
				{
					return false;
				}

				rarity = dtl.rarity;
				isNew = dtl.isNew;

				// ステータスを更新
				int total_status = 0;
				// The same length rules hold as in DeckPlayerData: both dtl lists must cover this
				// list's length, and the town list must not be null.
				for( int i = 0; i < player_parameter_list.Count; ++i )
				{
					player_parameter_list[ i ] = dtl.player_base_param_list[ i ] + dtl.player_town_param_list[ i ];
					total_status += player_parameter_list[ i ];
				}
				this.total_status = total_status;

				// レベル関係を更新
				level = dtl.player_level;
				// Keeps the +1 offset that the database constructor applies to ActionSkillLv.
				action_skill_level = dtl.action_skill_level + 1;
				limitBreakCount = dtl.limitBreakCount;
				cardType = dtl.cardType;	// カードタイプ

				return true;
			}

			/// <summary>
			/// 装備カードIDリストと装備中の状態を設定する
			/// </summary>
			/// <returns>相違があった場合はtrue</returns>
			/// <param name="userCardEquips">userCardEquips.</param>
			/// <param name="userCards">userCards.</param>
			public bool SetEquipCardListAndEquipped( List<UserCardEquipmentModelAbstract.Param> userCardEquips, Dictionary<long, UserCardModel.Param> userCards, Dictionary<int, CardModel.Param > cards, Dictionary<int, ActionSkillModel.Param> actionSkills, Dictionary<int, ActionSkillDangleModel.Param> actionSkillDangles )
			{
				// ユーザーのデッキ情報とユーザーの装備してるかを調べる.

				if( userCards == null || userCardEquips == null ){ return false; }

				// Saved so that the return value reports only whether isEquipped changed. Changes
				// to equipCardIdList alone return false. When either input is null, the method has
				// already returned false and left every field untouched.
				bool isOldEquipped = isEquipped; //変更前isEquippedを退避

				// Set when any record in userCardEquips belongs to this card. If no record does,
				// both equip lists are cleared to null below.
				bool bIsEquipe = false;
				isEquipped = false;
				for( int i = 0, iMax = userCardEquips.Count; i < iMax; i++ )
				{

					// This record describes the equip slots owned by this card. If several records
					// match, the last one wins, because each match replaces equipCardIdList.
					if( userCardEquips[ i ].UserCardId == userCardId )
					{
						// このプレイヤーカードの装備情報
						equipCardIdList = new List<int>( userCardEquips[ i ].SlotNum );
						bIsEquipe = true;
						equipAwakenCount = userCardEquips[ i ].SlotNum;


						// 装備カードを装備していた場合
						if( ( userCardEquips[ i ].SlotNum > 0 ) && ( userCardEquips[ i ].EquipCard1 > 0 ) )
						{
							if( userCards.ContainsKey( userCardEquips[ i ].EquipCard1 ) == true )
							{
								equipCardIdList.Add( userCards[ userCardEquips[ i ].EquipCard1 ].CardId );
							}
						}

						if( userCardEquips[ i ].SlotNum > 1 && ( userCardEquips[ i ].EquipCard2 > 0 ) )
						{
							if( userCards.ContainsKey( userCardEquips[ i ].EquipCard2 ) == true )
							{
								equipCardIdList.Add( userCards[ userCardEquips[ i ].EquipCard2 ].CardId );
							}
						}
						if( userCardEquips[ i ].SlotNum > 2 && ( userCardEquips[ i ].EquipCard3 > 0 ) )
						{
							if( userCards.ContainsKey( userCardEquips[ i ].EquipCard3 ) == true )
							{
								equipCardIdList.Add( userCards[ userCardEquips[ i ].EquipCard3 ].CardId );
							}
						}
						if( userCardEquips[ i ].SlotNum > 3 && ( userCardEquips[ i ].EquipCard4 > 0 ) )
						{
							if( userCards.ContainsKey( userCardEquips[ i ].EquipCard4 ) == true )
							{
								equipCardIdList.Add( userCards[ userCardEquips[ i ].EquipCard4 ].CardId );
							}
						}

					}

					// いずれかの装備カードで装備中と設定する	//装備カードとして選択されているかどうか
					if( userCardEquips[ i ].SlotNum > 0 && ( userCardEquips[ i ].EquipCard1 == userCardId ) )
					{
						isEquipped = true;
					}
					else
						if( userCardEquips[ i ].SlotNum > 1 && ( userCardEquips[ i ].EquipCard2 == userCardId ) )
					{
						isEquipped = true;
					}
					else if( userCardEquips[ i ].SlotNum > 2 && ( userCardEquips[ i ].EquipCard3 == userCardId ) )
					{
						isEquipped = true;
					}
					else if( userCardEquips[ i ].SlotNum > 3 && ( userCardEquips[ i ].EquipCard4 == userCardId ) )
					{
						isEquipped = true;
					}
				}
				


				// 装備カードが存在しなかった場合.
				if( bIsEquipe == false )
				{
					equipCardIdList = null;
					equipActionSkillNames = null;
				}
				else
				{
					// 装備カードの覚醒アクションスキル
					equipActionSkillNames = new List<string>();

					for( int i = 0, iMax = equipCardIdList.Count; i < iMax; i++ )
					{
						ActionSkillDangleModel.Param preferredActionSkillModel;
						if( actionSkillDangles.TryGetValue( cards[ equipCardIdList[ i ] ].ActionSkillId, out preferredActionSkillModel ) )
						{
							for( int j = 0, jMax = preferredActionSkillModel.SkillIdList.Count; j < jMax; ++j )
							{
								ActionSkillModel.Param actionSkill;
								if( actionSkills.TryGetValue( preferredActionSkillModel.SkillIdList[ j ], out actionSkill ) )
								{
									equipActionSkillNames.Add( actionSkill.Name );
								}
							}
						}
						else
						{
							ActionSkillModel.Param actionSkill;
							if( actionSkills.TryGetValue( cards[ equipCardIdList[ i ] ].ActionSkillId, out actionSkill ) )
							{
								equipActionSkillNames.Add( actionSkill.Name );
							}
						}
					}

				}

				//ユーザー装備カードとして選択されているかどうか 変更があったかどうかを判断する
				if( isEquipped != isOldEquipped )
				{
					return true;
				}else return false;


			}
		};

		// DB内のプレイヤー情報構造体
		public class FriendlyPlayerData
		{
			/// <summary>
			/// Filled elsewhere. PlayerDetailData only creates friendly_icon_list as an empty list
			/// of these entries.
			/// </summary>
			public int teamId;
			public int personId;
			public int modelId;
			public int position;
			public string name;
			public string shortName;
			public string version;
		}

		/// <summary>
		/// Full detail of one card. Its base and town parameter lists are what both UpdateData
		/// methods add back together.
		/// </summary>
		public class PlayerDetailData
		{
			/// <summary>
			/// MAX equals the count of parameters, 6. The GoodArea expansion uses MAX * 2 + 1,
			/// which is 13 bits.
			/// </summary>
			public enum PARAM_IDX
			{
				OFFENSE,
				DEFENSE,
				TECHNIQUE,
				SPEED,
				POWER,
				STAMINA,

				MAX,
			};
			public enum PARAM_VALUE_IDX
			{
				BASE,
				TOWN,
				PASSIVE,
				TOTAL,

				MAX,
			};

			public int cardId;				// カードID
			public int personId;			// ひとりの人物のID
			public PersonCustomModel.Param person;	// 人物データ
			public int teamId;				// チームID
			public int modelId;				// モデルID（見た目）
			public int positionType;		// FW or MF or DF or GK
			public int rarity;				// レアリティ
			public string player_name;
			public string player_furigana;
			public int player_number;
			public string player_birthday;
			public string player_birthplace;
			public float player_height;
			public float player_weight;
			public string player_specialname;
			public string release_date;
			public string player_club_name;
			public List<int> strong_point_list;	// 得意なポジション
			public string action_skill_name;
			public List<string> action_skill_names;
			public string action_skill_description;
			public List<int> action_skill_area;
			public string captain_skill_name;
			public string captain_skill_description;
			public List<string> passive_skill_name_list;
			public List<string> passive_skill_desc_list;
			public List<int> player_base_param_list;
			public List<FriendlyPlayerData> friendly_icon_list;
			public int convertItem;			// 進化に必要なアイテム
			public int convertItemNum;		// 進化に必要なアイテムの個数
            public int cardType;            // カードタイプ

			/* カードIDから設定. */
			public long userCardId;			// ユーザーカードID
			public bool in_deck;			// デッキに登録されているかどうか
			public List<bool> friendly_same_deck_list;		// いずれかのデッキに含まれているかどうか
			public bool is_favorite;
			public bool isNew;
			public int player_level;		// レベル
			public int player_level_max;	// 最大レベル
			public int action_skill_level;	// アクションスキルのレベル
			public int limitBreakCount;		// 限界突破数
			/// <summary>
			/// Null when the detail was built without a base status. Both UpdateData methods index
			/// this list, so they need it set.
			/// </summary>
			public List<int> player_town_param_list;

			// 表示用モデルデータ
			// DataManagerCharaLoadから情報を取得し、後でロード出来るように情報を保持しておく
			public CharaLoadDataPlayer charaLoadDataPlayer;
			public CharaLoadDataGK charaLoadDataGK;

            public PlayerDetailData()
			{

			}

			// DBから読み込んだデータを展開
			public PlayerDetailData( Soccer.Common.AjaxDeckController.SkillTreeActionModel.Param sta )
				:this( sta.userCard, sta.card, sta.person, sta.userCardStatusTotal, sta.userCardStatusBase, sta.teams, sta.leaderSkills, sta.actionSkills, sta.passiveSkills, sta.skillTrees, sta.actionSkillDangles )
			{
			}

			/// <summary>
			/// userCard may be null. In that case userCardId is 0, the favorite and new flags are
			/// false, and level, limit break and the action skill fields keep their defaults.
			/// totalStatus must be non-null. teams and skillTrees must contain the person's team
			/// and the card's skill tree, because their indexers throw otherwise.
			/// </summary>
			public PlayerDetailData( UserCardModel.Param userCard, CardModel.Param card, PersonCustomModel.Param person, UserCardStatusModel.Param totalStatus, UserCardStatusModel.Param baseStatus, Dictionary<int, TeamModel.Param> teams, Dictionary<int, LeaderSkillModel.Param> leaderSkills, Dictionary<int, ActionSkillModel.Param> actionSkills, Dictionary<int, PassiveSkillModel.Param> passiveSkills, Dictionary<int, SkillTreeModel.Param> skillTrees, Dictionary<int, ActionSkillDangleModel.Param> actionSkillDangles )
			{
				// The load descriptors are built before any other field. They only keep the person
				// and fixed arguments so that the model can be loaded later.
				charaLoadDataPlayer = new CharaLoadDataPlayer( person, 0, true, CharaLoadData.CharaAnimType.Town );
				charaLoadDataGK = new CharaLoadDataGK( person, 0, true, CharaLoadData.CharaAnimType.Town );


				// カード情報から
				cardId			= card.Id;			//カードId
				personId		= card.PersonId;	//プレイヤーID
				this.person		= person;
				teamId			= person.TeamId;	// チームID
				modelId			= person.ModelId;	// モデルID（見た目）
				rarity			= card.Rarity;		//カードのレアリティ
				positionType	= person.Position;	//ポジション

				player_furigana	= person.KanaName;
				player_name		= person.Name;						//プレイヤー名
				player_birthday	= person.BirthDayString;				//誕生日
				player_birthplace = person.Prefecture;					//出身地
				player_height	= person.Height;
				if( userCard != null )
				{
					player_level	= userCard.Level;
				}
				player_number	= person.UniformNumber;					//背番号
				player_specialname = card.SpecialName;				//カード名
				player_weight	= person.Weight;
				release_date	= person.VersionId.ToString();

				// チーム情報から
				TeamModel.Param team = teams[ person.TeamId ];
				// The teams indexer throws KeyNotFoundException when the person's TeamId is
				// missing.
				player_club_name = team.Name;				//所属チーム名

				// Same "item,count" format and throwing rules as in PlayerListData.
				string[] conv_item_and_num = card.ConvertItem.Split( ',' );
				convertItem		= int.Parse( conv_item_and_num[ 0 ] );		// 進化に必要なアイテム
				convertItemNum	= int.Parse( conv_item_and_num[ 1 ] );		// 進化に必要なアイテムの個数

                cardType        = card.CardType;							// カードタイプ

				//  ビットに詰め込まれた情報を展開
				int good_area = card.GoodArea;
				strong_point_list = new List<int>( 25 );
				// Same 13-bit GoodArea expansion into 25 entries as the other classes.
				for( int i = 0; i < (int)PARAM_IDX.MAX * 2 + 1; ++i )
				{
					if( ( good_area & ( 1 << i ) ) != 0 )
					{
						strong_point_list.Add( 1 );
					}
					else
					{
						strong_point_list.Add( 0 );
					}
				}
				for( int i = (int)PARAM_IDX.MAX * 2 + 1; i < 25; ++i )
				{
					strong_point_list.Add( 0 );
				}

				// カード依存の情報を追加する
				userCardId = ( userCard != null ) ? userCard.Id : 0;
				is_favorite = ( userCard != null ) ? ( userCard.IsFavorite == 1 ) : false;
				isNew = ( userCard != null ) ? ( userCard.Status == 1 ) : false;

				// あとで別処理で更新をかける
				friendly_icon_list = new List<FriendlyPlayerData>();
				// Six entries, all false until they are filled by a later step.
				friendly_same_deck_list = new List<bool>( 6 ) { false, false, false, false, false, false };

				if( userCard != null )
				{
					// Stored without the +1 offset. PlayerListData.UpdateData adds 1 when it
					// copies this value.
					action_skill_level = userCard.SkillUpCountActionSkill;
					ActionSkillDangleModel.Param preferredActionSkillModel;
					action_skill_names = new List<string>();
					// With a dangle entry, only action_skill_names is filled, and
					// action_skill_name, the description and action_skill_area stay null.
					if( actionSkillDangles.TryGetValue( card.ActionSkillId, out preferredActionSkillModel ) )
					{
						for( int i = 0; i < preferredActionSkillModel.SkillIdList.Count; ++i )
						{
							ActionSkillModel.Param actionSkill;
							if( actionSkills.TryGetValue( preferredActionSkillModel.SkillIdList[ i ], out actionSkill ) )
							{
								action_skill_names.Add( actionSkill.Name );
							}
						}
					}
					else
					{
						ActionSkillModel.Param actionSkillModel;
						if( actionSkills.TryGetValue( card.ActionSkillId, out actionSkillModel ) )
						{
							action_skill_names.Add( actionSkillModel.Name );
							action_skill_name = actionSkillModel.Name;			//アクションスキル名
							action_skill_description = actionSkillModel.Description;	//アクションスキルの説明

							// Bit i of PlayerGridArea becomes entry i of a 25-entry area list. For
							// example, PlayerGridArea 3 sets entries 0 and 1.
							int skill_area	= actionSkillModel.PlayerGridArea;
							action_skill_area = new List<int>( 25 );
							for( int i = 0; i < 25; i++ )
							{
								if( ( skill_area & ( 1 << i ) ) != 0 )
								{
									action_skill_area.Add( 1 );
								}
								else
								{
									action_skill_area.Add( 0 );
								}
							}
						}
						else
						{
							action_skill_name = string.Empty;
							action_skill_description = string.Empty;
						}
					}


					limitBreakCount	= userCard.LimitBreakCount;		//被設定された限界突破数
				}

				// 共通な情報
				LeaderSkillModel.Param leaderSkill = leaderSkills.TryGetValue( card.LeaderSkillId, out leaderSkill ) == true ? leaderSkills[ card.LeaderSkillId ] : null;
				// A missing leader skill leaves both captain strings empty.
				captain_skill_name			= leaderSkill != null ? leaderSkill.Name : string.Empty;				//キャプテンスキル名
				captain_skill_description	= leaderSkill != null ? leaderSkill.Description : string.Empty;		//キャプテンスキルの説明
				// Exactly six entries always go into each list, one for each passive slot from 1
				// to 6. When the card's slot skill is unknown, both strings are empty. When it is
				// known, the list shows the total status's skill for that slot, or "未開放" when that
				// skill is not found.
				passive_skill_name_list		= new List<string>( 6 );		//パッシブスキル名
				passive_skill_desc_list		= new List<string>( 6 );		//各スキルの効果を詳細に記述
				for( int position = 1; position <= 6; ++position )
				{
					int passiveSkillId = card.GetPasiveSkillId( position );
					PassiveSkillModel.Param passiveSkill;
					if( passiveSkills.TryGetValue( passiveSkillId, out passiveSkill ) )
					{
						PassiveSkillModel.Param valuePassiveSkill = passiveSkills.TryGetValue( totalStatus.GetPasiveSkillId( position ), out valuePassiveSkill ) == true ? passiveSkills[ totalStatus.GetPasiveSkillId( position ) ] : null;
						if( valuePassiveSkill != null )
						{
							passive_skill_name_list.Add( valuePassiveSkill.Name );
							passive_skill_desc_list.Add( valuePassiveSkill.Description );
						}
						else
						{
							passive_skill_name_list.Add( "未開放" );
							passive_skill_desc_list.Add( "未開放" );
						}

					}
					else
					{
						passive_skill_name_list.Add( string.Empty );
						passive_skill_desc_list.Add( string.Empty );
					}
				}

				// ステータス情報
				List<int> totalParameterList = totalStatus.GetParameterList();
				// With a base status, the town list is derived from the total and base lists
				// through GetSubParameterList, and UpdateData later adds base and town back
				// together. Without one, the base list holds the totals and the town list stays
				// null.
				if( baseStatus != null )
				{
					List<int> baseParameterList = baseStatus.GetParameterList();
					player_base_param_list = baseParameterList;
					player_town_param_list = Common.UserCardStatusModel.Param.GetSubParameterList( totalParameterList, baseParameterList );
				}
				else
				{
					player_base_param_list = totalStatus.GetParameterList();
				}

				// 変化しにくいパラメータ
				SkillTreeModel.Param currentSkillTree = skillTrees[ card.SkillTreeId ];
				// The skillTrees indexer throws if the card's SkillTreeId is missing.
				player_level_max = currentSkillTree.LevelMax;
			}

		}
	}
}
