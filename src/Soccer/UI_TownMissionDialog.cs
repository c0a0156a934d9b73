/*
 * Shows a paged list of town missions in two views, missions being challenged and missions already
 * completed, and lets the player claim rewards or open a mission's link. Awake picks the challenge
 * view and calls UpdateView. UpdateView fetches the current page from the server only when it is
 * not yet cached, appends the raw page to the param lists, rebuilds the display data with
 * CreateMissionData and redraws the nodes through UpdateNodeList. The page caches are indexed by
 * zero-based page, while requests use one-based page numbers. Claiming an ordinary reward clears
 * every cache and reloads from page zero, and switching views resets the page to zero.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Soccer.UIScene;
using Soccer.Common;

namespace Soccer
{
	namespace UI
	{
		namespace Dialog
		{
			public class UI_TownMissionDialog : UI_DialogAbstract
			{
				/// <summary>
				/// The numeric values of this enum index PAGER_POSITIONS, so the challenge view
				/// must stay first and the complete view second.
				/// </summary>
				private enum VIEW_STATE
				{
					CHARANGE_MISSION,       // チャレンジミッション
					COMPLETE_MISSION        // 達成済みミッション
				}
				/// <summary>
				/// 期限無し制限時間
				/// </summary>
				private const int NO_LIMIT_SEC = 3600 * 24 * 365 * 10;  // 10年

				// MissionSort用構造体
				public class MissionSortData
				{
					/// <summary>
					/// remain is EndAt minus the offset time, in seconds; hasPeriod is false only
					/// when remain is larger than NO_LIMIT_SEC.
					/// </summary>
					public long remain;
					public bool hasPeriod;
					public UserTownMissionModelAbstract.Param userTownMission;
					public TownMissionModel.Param townMission;
				}

				/// <summary>
				/// Templates cloned by UpdateNodeList. The event variants are used when a mission's
				/// Event field is nonzero, and the finish variants are used for challenge missions
				/// with status 2.
				/// </summary>
				[SerializeField] private GameObject mCharangeNode;
				[SerializeField] private GameObject mFinishNode;
				[SerializeField] private GameObject mCharangeNodeEvent;
				[SerializeField] private GameObject mFinishNodeEvent;
				[SerializeField] private GameObject mCompleteNode;
				[SerializeField] private GameObject mCompleteNodeEvent;
				[SerializeField] private GameObject mWindowCharange;
				[SerializeField] private GameObject mWindowComplete;
				[SerializeField] private GameObject mCaptionCharange;
				[SerializeField] private GameObject mCaptionComplete;
				[SerializeField] private GameObject mCharangeButtonActive;
				[SerializeField] private GameObject mCompleteButtonActive;
				[SerializeField] private Text mTextDescription;
				/// <summary>
				/// Parents for the cloned nodes; UpdateView toggles each one's parent object so
				/// only the active view's list is visible.
				/// </summary>
				[SerializeField] private GameObject mCharangeListEntry;
				[SerializeField] private GameObject mCompleteListEntry;
				[SerializeField] private GameObject mCautionWindow;
				[SerializeField] private RectTransform mPager;
				[SerializeField] private Text pageNowNum;
				[SerializeField] private Text pageMaxNum;
				/// <summary>
				/// Page buttons; the success step of UpdateView disables the right one on the last
				/// page and the left one on the first page.
				/// </summary>
				[SerializeField] private UI_ButtonController btnRight;
				[SerializeField] private UI_ButtonController btnLeft;
				[Space(10)]
				[SerializeField] private ScrollRect m_ChallengeScroll;
				[SerializeField] private ScrollRect m_CompleteScroll;

				//コールバック
				public System.Action<UserModel.Param> onUpdateUser;
				private readonly string CHARANGE_MISSION_NUM_MESSAGE = "{0}個のミッションに挑戦中！";
				private readonly string COMPLETE_MISSION_NUM_MESSAGE = "{0}個達成！";
				/// <summary>
				/// Pager anchored positions, indexed by the view state, one per view.
				/// </summary>
				private readonly Vector2[] PAGER_POSITIONS = {
					new Vector2( 0f, -535.0f ),
					new Vector2( 0f, -433.5f ),
				};
				/// <summary>
				/// Every cloned node is renamed to this, so UpdateNodeList destroys only the nodes
				/// it created earlier and leaves the other children of the list parent alone.
				/// </summary>
				private readonly string MISSION_NODE_NAME = "MissionNode";

				private VIEW_STATE mViewState;
				private int mCurrentPage;
				/// <summary>
				/// mMaxPage holds the page count of whichever view is shown; UpdateView copies it
				/// from that view's max page each time it runs.
				/// </summary>
				private int mMaxPage;
				/// <summary>
				/// Display data per page, rebuilt from all raw pages on each fetch; a page counts
				/// as cached once Count is larger than its zero-based index.
				/// </summary>
				private List<List<TownMissionData>> mCharangeMissionList = new List<List<TownMissionData>>();
				private List<List<TownMissionData>> mCompleteMissionList = new List<List<TownMissionData>>();
				/// <summary>
				/// Raw server results, one inner list per fetched page in arrival order. The
				/// mission list and the user list at the same page and index describe the same
				/// mission, and CreateMissionData and the button callbacks depend on that.
				/// </summary>
				private List<List<TownMissionModel.Param>> mListTownMissionParam = new List<List<TownMissionModel.Param>>();
				private List<List<UserTownMissionModelAbstract.Param>> mListUserTownMissionParam = new List<List<UserTownMissionModelAbstract.Param>>();
				private List<List<TownMissionModel.Param>> mListTownMissionAcceptedParam = new List<List<TownMissionModel.Param>>();
				private List<List<UserTownMissionModelAbstract.Param>> mListUserTownMissionAcceptedParam = new List<List<UserTownMissionModelAbstract.Param>>();
				private int mTownMissionMaxPage;
				private int mTownMissionNum;
				private int mTownMissionAcceptedMaxPage;
				private int mTownMissionAcceptedNum;

				#region Mono Behaviour.
				protected override void Awake()
				{
					base.Awake();
					// Setting the view and calling UpdateView here starts the first request, for
					// page one of the challenge list, as soon as the dialog exists.
					mViewState = VIEW_STATE.CHARANGE_MISSION;
					mTextDescription.text = string.Empty;
					mCaptionCharange.SetActive( false );
					mCaptionComplete.SetActive( false );
					UpdateView();
				}
				#endregion Mono Behaviour.

				#region UIDialog.
				public override void Open()
				{

				}

				public override void Close()
				{
					// Closing destroys the dialog object; pending request callbacks then see this
					// as null and return.
					Destroy( gameObject );
				}
				#endregion UIDialog.

				#region 外部コールバック
				public void SetOnUpdateUserCallback(System.Action<UserModel.Param> cb)
				{
					onUpdateUser = cb;
				}
				#endregion

				public static UI_TownMissionDialog Create()
				{
					return UIManager.I.CreateDialog<UI_TownMissionDialog>( ResourceInfo.UI.TownDialog.CreateTownMissionDialog(), true );
				}


				#region Http Request
				/// <summary>
				/// 取得済みのミッションをクリア
				/// </summary>
				public void ClearMissionList()
				{
					// 現在のページをリセットする
					mCurrentPage = 0;
					// Emptying every cache forces the next UpdateView to fetch from the server
					// again, because each cached count drops to zero.
					mListTownMissionParam.Clear();
					mListUserTownMissionParam.Clear();
					mListTownMissionAcceptedParam.Clear();
					mListUserTownMissionAcceptedParam.Clear();
					mCharangeMissionList.Clear(); ;
					mCompleteMissionList.Clear();
				}

				/// <summary>
				/// ミッションリストの取得
				/// </summary>
				/// <param name="page"></param>
				/// <param name="onSuccess"></param>
				/// <param name="onError"></param>
				public void SendReqTownMissionList( int page , System.Action onSuccess , System.Action onError )
				{
					// Entries with status 2 in this list are drawn by UpdateNodeList as finish
					// nodes whose selection claims the reward.
					var listType = AjaxTownMissionController.ListType.All;
					// 挑戦中ミッションのリストの取得
					AjaxTownMissionController.List.Action( page , listType ,
						//成功時
					( AjaxTownMissionController.List.Model.Param success ) =>
					{
						//破棄処理が済んでいたら、
						if( this == null ) { return; }
						// Unity's overloaded equality makes this null once the dialog is
						// destroyed, and the check above keeps a late response from touching
						// destroyed UI. Totals are overwritten by each response and the page is
						// appended, so pages must be requested in order for the list index to
						// match the page.
						mTownMissionMaxPage = success.maxPage;
						mTownMissionNum = success.num;
						// 取得完了 - ミッションリスト更新
						mListTownMissionParam.Add( success.townMissions );
						mListUserTownMissionParam.Add( success.userTownMissions );

						//ユーザ情報受け渡し(元シーンへ)
						if(onUpdateUser != null) onUpdateUser( success.user );
						// onSuccess runs after the user is handed back; on error only onError runs
						// and no cache changes.
						onSuccess();
					},
						//失敗時
					( Error error ) =>
					{
						onError();
					});
				}
				public void SendReqTownMissionAcceptedList( int page , System.Action onSuccess , System.Action onError )
				{
					AjaxTownMissionController.listAccepted.Action( page ,
						  //成功時
						( AjaxTownMissionController.listAccepted.Model.Param success ) =>
						{
							//破棄処理が済んでいたら、
							if( this == null ) { return; }
							// Same flow as the challenge request but for completed missions, with
							// no user data passed back.
							mTownMissionAcceptedMaxPage = success.maxPage;
							mTownMissionAcceptedNum = success.num;
							// 取得完了 - ミッションリスト更新
							mListTownMissionAcceptedParam.Add( success.townMissions );
							mListUserTownMissionAcceptedParam.Add( success.userTownMissions );

							onSuccess();
						},
					   //失敗時
					   ( Error error ) =>
					   {
						   onError();
					   } );
				}

				/// <summary>
				/// ミッション情報をUI表示用に加工
				/// </summary>
				public List<List<TownMissionData>> CreateMissionData( List<List<TownMissionModel.Param>> listMissions , List<List<UserTownMissionModelAbstract.Param>> listUserMissions )
				{
					// Walks the raw pages in parallel. listUserMissions must have the same page
					// count and the same length per page as listMissions, since both are read at
					// the same indexes.
					var dest = new List<List<TownMissionData>>();
					// ページ分回す
					for( int index = 0 , count = listMissions.Count; index < count; ++index )
					{
						var pageMission = new List<TownMissionData>();
						// ミッション数分回して追加
						for( int missionIndex = 0 , missionCount = listMissions[index].Count; missionIndex < missionCount; ++missionIndex )
						{
							var mission = listMissions[index][missionIndex];
							var userMission = listUserMissions[index][missionIndex];

							// 報酬情報
							int itemType = 0;
							int itemId = 0;
							int rewardCount = 0;
							// Items holds comma-separated type:id:count entries, and only the
							// first entry is used; for example "3:105:2,4:7:1" gives itemType 3,
							// itemId 105 and count 2. The literal "0" means no items, so the
							// currency fields are checked instead.
							if( mission.Items != "0" )
							{
								var itemsString = mission.Items.Split( new char[] { ',' } );
								var itemInfo = itemsString[0].Split( new char[] { ':' } );
								itemType = int.Parse( itemInfo[0] );
								itemId = int.Parse( itemInfo[1] );
								rewardCount = int.Parse( itemInfo[2] );
							}
							else
							{
								// The first positive currency wins, in the order crystal, money,
								// spirit, marked by itemId -1, -2 and -3 with itemType left at 0;
								// if none is positive, all three values stay 0.
								if( 0 < mission.Crystal )
								{
									itemId = -1;
									rewardCount = mission.Crystal;
								}
								else if( 0 < mission.Money )
								{
									itemId = -2;
									rewardCount = mission.Money;
								}
								else if( 0 < mission.Spirit )
								{
									itemId = -3;
									rewardCount = mission.Spirit;
								}
							}

							bool isNew = false;
							// A mission is new only while its deadline is still ahead and its
							// status is 0; an expired mission with status 0 is not new.
							if( userMission.EndAt - TownObj.GetOffsetTime() > 0 )
							{
								isNew = ( userMission.Status == 0 ) ? true : false;
							}

							// Status 2 is the finished state, which UpdateNodeList shows as a
							// claimable reward in the challenge view.
							bool isFinished = ( userMission.Status == 2 ) ? true : false;
							bool is_event = mission.Event != 0;

							// Progress values are cast to int, and is_limit_over uses the same
							// remaining-time test as MakeTimeLimitStr: it is true once the
							// remaining seconds reach zero.
							var addData = new TownMissionData
							{
								title = mission.Text ,
								is_new = isNew ,
								is_finish = isFinished ,
								now_progress = ( int ) userMission.Value ,
								max_progress = ( int ) userMission.TargetValue ,
								itemType = itemType ,
								itemId = itemId ,
								reward_num = rewardCount ,
								time_limit = MakeTimeLimitStr( userMission.EndAt ) ,
								is_limit_over = ( userMission.EndAt - TownObj.GetOffsetTime() ) <= 0 ,
								is_event = is_event,
								isSecret = mission.IsSecretArea > 0,
								link = mission.Link
							};
							pageMission.Add( addData );
						}
						dest.Add( pageMission );
					}
					return dest;
				}
				/// <summary>
				/// Missions with a deadline come before those without one, and two without a
				/// deadline compare equal. Two with a deadline are ordered by remaining seconds,
				/// soonest first: remain 100 against 3600 returns -3500. The difference is narrowed
				/// to int for the comparer.
				/// </summary>
				public static int SortByPeriod( MissionSortData lhs , MissionSortData rhs )
				{
					if( lhs.hasPeriod && !rhs.hasPeriod )
					{
						return -1;
					}
					else if( !lhs.hasPeriod && !rhs.hasPeriod )
					{
						return 0;
					}
					else if( !lhs.hasPeriod && rhs.hasPeriod )
					{
						return 1;
					}
					return ( int ) ( lhs.remain - rhs.remain );
				}
				/// <summary>
				/// Reorders a page's parallel lists into buckets: status 2, then status 0, then
				/// status 1 with time left below NO_LIMIT_SEC, then status 1 expired, and last
				/// everything else, such as status 1 missions without a deadline. Inside each
				/// bucket the SortByPeriod order is kept. Both out lists stay empty when either
				/// input is null.
				/// </summary>
				public void SortUserTownMission( out List<TownMissionModel.Param> outMission , out List<UserTownMissionModelAbstract.Param> outUser , List<TownMissionModel.Param> srcMission , List<UserTownMissionModelAbstract.Param> srcUser )
				{
					outMission = new List<TownMissionModel.Param>();
					outUser = new List<UserTownMissionModelAbstract.Param>();
					if( srcMission == null || srcUser == null ) { return; }

					var sortList = new List<MissionSortData>();
					var tempList = new List<MissionSortData>();
					// ソート用リストに登録
					for( int i = 0 , count = srcUser.Count; i < count; ++i )
					{
						var data = new MissionSortData();
						// srcMission is read at the indexes of srcUser, so it must be at least as
						// long.
						data.townMission = srcMission[ i ];
						data.userTownMission = srcUser[ i ];
						data.remain = data.userTownMission.EndAt - TownObj.GetOffsetTime();
						data.hasPeriod = true;
						// A remain exactly equal to NO_LIMIT_SEC still counts as having a period;
						// only larger values do not.
						if( NO_LIMIT_SEC < data.remain )
						{
							data.hasPeriod = false;
						}
						sortList.Add( data );
					}
					sortList.Sort( SortByPeriod );

					// 報酬完了
					foreach( var data in sortList )
					{
						if( data.userTownMission.Status == 2 )
						{
							outMission.Add( data.townMission );
							outUser.Add( data.userTownMission );
							tempList.Add( data );
						}
					}
					// 取得
					foreach( var data in sortList )
					{
						if( data.userTownMission.Status == 0 )
						{
							outMission.Add( data.townMission );
							outUser.Add( data.userTownMission );
							tempList.Add( data );
						}
					}
					// 未取得期間あり
					foreach( var data in sortList )
					{
						long remain = data.userTownMission.EndAt - TownObj.GetOffsetTime();
						if( data.userTownMission.Status == 1 && 0 < remain && remain < NO_LIMIT_SEC )
						{
							outMission.Add( data.townMission );
							outUser.Add( data.userTownMission );
							tempList.Add( data );
						}
					}
					// 未取得期限切れ
					foreach( var data in sortList )
					{
						long remain = data.userTownMission.EndAt - TownObj.GetOffsetTime();
						if( data.userTownMission.Status == 1 && remain <= 0 )
						{
							outMission.Add( data.townMission );
							outUser.Add( data.userTownMission );
							tempList.Add( data );
						}
					}
					// Removing the entries already placed leaves only missions that matched no
					// bucket, and those are appended last.
					foreach( var data in tempList )
					{
						sortList.Remove( data );
					}
					// 未取得 - 挑戦中
					foreach( var data in sortList )
					{
						outMission.Add( data.townMission );
						outUser.Add( data.userTownMission );
					}
				}

				/// <summary>
				/// Returns the expired label when no time remains, empty text for deadlines beyond
				/// NO_LIMIT_SEC, and otherwise a prefix followed by MakeRemainText.
				/// </summary>
				private string MakeTimeLimitStr( long endAt )
				{
					long remain = endAt - TownObj.GetOffsetTime();
					if( remain <= 0 )
					{
						return "期限切れ";
					}
					else if( NO_LIMIT_SEC < remain )
					{
						return string.Empty;
					}
					return "あと" + MakeRemainText( remain );
				}
				/// <summary>
				/// Reports remaining seconds in the largest whole unit, truncating the rest: 45
				/// gives seconds, 125 gives 2 minutes, 7200 gives 2 hours, and 200000 is 55 hours,
				/// so it gives 2 days.
				/// </summary>
				public static string MakeRemainText( long remain )
				{
					if( remain < 60 )
					{
						return remain + "秒";
					}
					else if( remain < 60 * 60 )
					{
						return remain / 60 + "分 ";
					}
					else if( remain < 60 * 60 * 24 )
					{
						return remain / 60 / 60 + "時間";
					}
					else
					{
						var tempHour = remain / 60 / 60;
						return tempHour / 24 + "日 ";
					}
				}
				#endregion

				private void UpdateView()
				{
					// The list parents switch at once, but captions, windows, pager and buttons
					// switch only inside success, which runs once the page is available; after a
					// failed request none of them change.
					mCharangeListEntry.transform.parent.gameObject.SetActive( mViewState == VIEW_STATE.CHARANGE_MISSION );
					mCompleteListEntry.transform.parent.gameObject.SetActive( mViewState == VIEW_STATE.COMPLETE_MISSION );
					System.Action success = () =>
					{
						UpdateNodeList();

						mCaptionCharange.SetActive( mViewState == VIEW_STATE.CHARANGE_MISSION );
						mCaptionComplete.SetActive( mViewState == VIEW_STATE.COMPLETE_MISSION );
						mCharangeButtonActive.SetActive( mViewState == VIEW_STATE.CHARANGE_MISSION );
						mCompleteButtonActive.SetActive( mViewState == VIEW_STATE.COMPLETE_MISSION );
						mWindowCharange.SetActive( mViewState == VIEW_STATE.CHARANGE_MISSION );
						mWindowComplete.SetActive( mViewState == VIEW_STATE.COMPLETE_MISSION );
						pageMaxNum.text = mMaxPage.ToString();
						mPager.anchoredPosition = PAGER_POSITIONS[( int ) mViewState];
						mCautionWindow.SetActive( mViewState == VIEW_STATE.COMPLETE_MISSION );
						btnRight.SetBtnInteractive( true );
						btnLeft.SetBtnInteractive( true );
						// With mMaxPage 3 the right button is disabled at index 2; with a single
						// page both buttons end up disabled.
						if( mCurrentPage == mMaxPage - 1 )
						{
							btnRight.SetBtnInteractive( false );
						}
						if( mCurrentPage == 0 )
						{
							btnLeft.SetBtnInteractive( false );
						}

					};

					if( mViewState == VIEW_STATE.CHARANGE_MISSION )
					{
						// ページ分取得する
						if( mCharangeMissionList.Count <= mCurrentPage )
						{
							// 挑戦中ミッションのリストを取得
							SendReqTownMissionList( mCurrentPage + 1 ,
								() =>
								{
									mCharangeMissionList = CreateMissionData( mListTownMissionParam , mListUserTownMissionParam );
									mMaxPage = mTownMissionMaxPage;
									success();
									mTextDescription.text = string.Format( CHARANGE_MISSION_NUM_MESSAGE , mTownMissionNum );
								} ,
								() =>
								{

								} );
						}
						else
						{
							mMaxPage = mTownMissionMaxPage;
							success();
							mTextDescription.text = string.Format( CHARANGE_MISSION_NUM_MESSAGE , mTownMissionNum );
						}
						// The scroll returns to the top right away, before any asynchronous fetch
						// finishes.
						m_ChallengeScroll.verticalNormalizedPosition = 1f;
					}
					else
					{
						// ページ分取得する
						if( mCompleteMissionList.Count <= mCurrentPage )
						{
							// 達成済みミッションのリストを取得
							SendReqTownMissionAcceptedList( mCurrentPage + 1 ,
								() =>
								{
									mCompleteMissionList = CreateMissionData( mListTownMissionAcceptedParam , mListUserTownMissionAcceptedParam );
									mMaxPage = mTownMissionAcceptedMaxPage;
									success();
									mTextDescription.text = string.Format( COMPLETE_MISSION_NUM_MESSAGE , mTownMissionAcceptedNum );
								} ,
								() =>
								{

								} );
						}
						else
						{
							mMaxPage = mTownMissionAcceptedMaxPage;
							success();
							mTextDescription.text = string.Format( COMPLETE_MISSION_NUM_MESSAGE , mTownMissionAcceptedNum );
						}
						m_CompleteScroll.verticalNormalizedPosition = 1f;
					}
				}

				private void UpdateNodeList()
				{
					// nodeIndex is each node's position in the page, given to it through SetData;
					// the select callbacks use the int they receive as an index into the current
					// page of the raw lists.
					uint nodeIndex = 0;
					if( mViewState == VIEW_STATE.CHARANGE_MISSION )
					{
						if( mCharangeListEntry.transform.childCount > 0 )
						{
							foreach( Transform child in mCharangeListEntry.transform )
							{
								if( child.name.Equals( MISSION_NODE_NAME ) )
								{
									// Unity defers Destroy until the end of the frame, so removing
									// children inside this loop does not disturb the iteration.
									Destroy( child.gameObject );
								}
							}
						}
						if( 0 < mCharangeMissionList.Count )
						{
							// The current page is read whenever any page is cached, which relies
							// on UpdateView having fetched up to mCurrentPage before calling this.
							foreach( var mission in mCharangeMissionList[mCurrentPage] )
							{
								GameObject node = this.InstantiateChild(
									mission.is_finish ? ( mission.is_event ? mFinishNodeEvent : mFinishNode ) :
								( mission.is_event ? mCharangeNodeEvent : mCharangeNode ) , mCharangeListEntry );
								node.SetActive( true );
								node.name = MISSION_NODE_NAME;
								UI_TownMissionNode uiChallengeNode = node.GetComponent<UI_TownMissionNode>();
								// Unfinished missions get the full progress setup and open the
								// mission link when selected; finished ones get the reward setup
								// and claim the reward when selected.
								if( !mission.is_finish )
								{
									uiChallengeNode.SetData(
										( int ) nodeIndex ,
										mission.title ,
										mission.now_progress ,
										mission.max_progress ,
										mission.time_limit ,
										mission.itemType ,
										mission.itemId ,
										mission.reward_num ,
										mission.is_new ,
										mission.is_limit_over,
										mission.isSecret,
										!string.IsNullOrEmpty( mission.link )
										);
									uiChallengeNode.onSelect = OnChallengeBtnCallback;
								}
								else
								{
									uiChallengeNode.SetData(
										( int ) nodeIndex ,
										mission.title ,
										mission.itemType ,
										mission.itemId ,
										mission.reward_num ,
										mission.isSecret );
									uiChallengeNode.onSelect = OnGetRewardCallBack;
								}
								nodeIndex++;
							}
						}
					}
					else
					{
						if( mCompleteListEntry.transform.childCount > 0 )
						{
							foreach( Transform child in mCompleteListEntry.transform )
							{
								if( child.name.Equals( MISSION_NODE_NAME ) )
								{
									Destroy( child.gameObject );
								}
							}
						}
						if( 0 < mCompleteMissionList.Count )
						{
							foreach( var mission in mCompleteMissionList[mCurrentPage] )
							{
								GameObject missionNode = this.InstantiateChild( mission.is_event ? mCompleteNodeEvent : mCompleteNode , mCompleteListEntry );
								missionNode.SetActive( true );
								missionNode.name = MISSION_NODE_NAME;
								UI_TownMissionNode uiNode = missionNode.GetComponent<UI_TownMissionNode>();
								uiNode.SetData(
									( int ) nodeIndex ,
									mission.title ,
									mission.itemType ,
									mission.itemId ,
									mission.reward_num ,
									mission.isSecret );
								nodeIndex++;
							}
						}
					}
					// The counter shows the one-based page.
					pageNowNum.text = ( mCurrentPage + 1 ).ToString();
				}


				// 報酬受取ボタン
				private void OnGetRewardCallBack( int node_idx )
				{
					// Reward nodes are created only in the challenge view, so the index is looked
					// up in the challenge lists at the current page.
					AjaxTownMissionController.Accept.Action( ( int ) mListUserTownMissionParam[mCurrentPage][node_idx].Id ,
						( AjaxTownMissionController.Accept.Model.Param success ) =>
						{
							Singleton<SoundUtil>.I.CallSound( "se_sys_009" );
							// Secret area missions store the user mission id in scene data and
							// move to the Quest scene when the alert is confirmed, without
							// reloading the list. Other missions reload from page zero once the
							// alert is open.
							if( mListTownMissionParam[mCurrentPage][node_idx].IsSecretArea > 0 )
							{
								Singleton<DataManager>.I.SceneData.SecretAreaTownMissionId = mListUserTownMissionParam[mCurrentPage][node_idx].Id;
								var alert = UIManager.I.CreateDialog<UI_ConfirmDialog>( ResourceInfo.UI.Common.CreateSingleButtonConfirmDialog() , true );
								alert.message.text = "ミッション達成！\n\nシークレットエリアオープン！";
								alert.SetCallback(
										() =>
										{
											SceneManager.I.ChangeScene( SceneManager.Scene.Quest , true , false );
											alert.Close();
										} ,
										null
									);
								alert.Open();
							}
							else
							{
								var alert = UIManager.I.CreateDialog<UI_ConfirmDialog>( ResourceInfo.UI.Common.CreateSingleButtonConfirmDialog() , true );
								alert.message.text = "ミッション達成！\n\n報酬をGET！\nプレゼントを確認してください";

								alert.SetCallback(
										() =>
										{
											alert.Close();
										} ,
										null
									);
								alert.Open();
								//破棄処理が済んでいたら、
								if( this != null )
								{
									// 再取得
									ClearMissionList();
									UpdateView();
								}
							}
						} ,
						( Error error ) =>
						{

						} );
				}
				private void OnChallengeBtnCallback( int node_idx )
				{
					// Opens the mission's Link through the application manager; node_idx is the
					// node's position within the current page.
					var mission = mListTownMissionParam[mCurrentPage][node_idx];
					Singleton<ApplicationManager>.I.OnUrlHandling( mission.Link );
				}

				public void OnClickButton( UnityEngine.Object button )
				{
					// Buttons are told apart by object name, so renaming a button in the scene
					// stops its handling.
					switch( button.name )
					{
						case "Btn_Charange":
							Singleton<SoundUtil>.I.CallSound( "se_sys_001" );
							// Switching views resets the page to zero; pressing the tab already
							// shown only plays the sound.
							if( mViewState != VIEW_STATE.CHARANGE_MISSION )
							{
								mCurrentPage = 0;
								mViewState = VIEW_STATE.CHARANGE_MISSION;
								UpdateView();
							}
							break;
						case "Btn_Complete":
							Singleton<SoundUtil>.I.CallSound( "se_sys_001" );
							if( mViewState != VIEW_STATE.COMPLETE_MISSION )
							{
								mCurrentPage = 0;
								mViewState = VIEW_STATE.COMPLETE_MISSION;
								UpdateView();
							}
							break;
						case "Btn_Page_Left":
							// Left clamps at zero and still refreshes the view.
							--mCurrentPage;
							if( mCurrentPage < 0 )
							{
								mCurrentPage = 0;
							}
							UpdateView();
							break;
						case "Btn_Page_Right":
							++mCurrentPage;
							// The page is clamped to the last page, and never below 0.
							if( mCurrentPage > mMaxPage - 1 )
							{
								mCurrentPage = Mathf.Max( mMaxPage - 1 , 0 );
								btnLeft.SetBtnInteractive( false );
							}
							UpdateView();
							break;
						case "Btn_Close":
							CloseDialog();
							break;
						default:
							break;
					}
				}
				public void CloseDialog()
				{
					// Closes whichever dialog the UIManager reports as current, which may be a
					// different instance from this one.
					var dialog = UIManager.I.GetCurrentDialog();
					if( dialog != null )
					{
						dialog.Close();
					}
				}

				public override void OnBackButton()
				{
					// The back button goes through the same path as the close button.
					CloseDialog();
				}
			}
		}
	}
}
