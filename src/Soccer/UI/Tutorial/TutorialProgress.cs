/*
 * Tracks tutorial progress and per-screen first-visit flags, reading both from the cached user
 * model in UserModelCache. Both are written through the same AjaxTutorialController.Clear.Action
 * request, and the user it returns goes back into the cache. Progress is a small integer: the
 * Is... predicates compare it with fixed steps, and IsTutorial treats anything below 7 as still in
 * the tutorial. Most First... methods follow one pattern: ask IsFirst, show a guide dialog keyed
 * by a screen name, and call Visit from the dialog's callback. The two Clear methods wipe the
 * Tutorial and FirstVisit entries from local save data.
 */
using UnityEngine;
using System;

using Soccer.Common;
using Soccer.Common.Util;

namespace Soccer.UI.Tutorial
{
    public class TutorialProgress
    {
        /// <summary>
        /// Named steps for SetProgress.
        /// </summary>
        public static class Event
        {
            /// <summary>
            /// Matches the fallback value of 1 that GetProgress uses once the account is
            /// registered.
            /// </summary>
            public const int CHECK_REGIST_SUCCESS = 1;		// 登録完了（チュートリアル開始）
        }

        /// <summary>
        /// Holds the dialog from FirstStamen so that FirstStamenOpen can open it later. FirstHelper
        /// also writes this field, so FirstStamenOpen opens whichever dialog was stored last.
        /// Nothing here resets it to null.
        /// </summary>
        static UI_TutorialOverlapDescription sTutoStamenWindowDesc = null;

        /// <summary>
        /// Set and read only through SetPortal and GetPortal. Being static, it keeps its value for
        /// the life of the process until it is overwritten.
        /// </summary>
        static int sPortalId = 0;
        /// <summary>
        /// Completes synchronously with true.
        /// </summary>
        public static void CheckProgress(System.Action<bool> onComplete)
        {
            onComplete(true);
        }

        // 進捗取得
        public static int GetProgress()
        {
            // Starts at 0, so an unregistered account counts as being before registration.
            int prog = 0;  // 未登録

            if (Singleton<DataManager>.I.Account.IsRegistered() == true)
            {
                // This value is returned for a registered account unless the cache callback below
                // has already run by the time of return.
                prog = 1;      // チュートリアル開始

                // The lambda captures the local prog. The model's BaseTutorialNumber is used only
                // if Get invokes this callback before GetProgress returns; a later invocation
                // cannot change a value that has already been returned.
                UserModelCache.I.Get((userModel) =>
                {
                    prog = userModel.tutorial.BaseTutorialNumber;
                }, isForce: false);
            }

            return prog;
        }

        public static void SetPortal(int portal_id)
        {
            sPortalId = portal_id;
        }
        public static int GetPortal()
        {
            return sPortalId;
        }

        // 進捗設定
        public static void SetProgress(int new_prog, Action<bool> onComplete)
        {
            // Sends the new step number. On success, the returned user replaces the cached one and
            // onComplete receives true. The two trailing arguments are null, so onComplete is
            // invoked only from the success lambda.
            AjaxTutorialController.Clear.Action(
                new_prog,
                (model) =>
                {
                    UserModelCache.I.Set(model.user, true);
                    Soccer.Common.Util.Action.Call(onComplete, true);
                },
                null,
                null
            );
        }

        // 進捗全１段
        public static void NextProgress(Action<bool> onComplete)
        {
            // Derives the next step from the current one: progress 2 sends 3 to SetProgress. If
            // GetProgress gives only the fallback 1, the step sent is 2.
            int prog = GetProgress();
            prog++;
            SetProgress(prog, onComplete);
        }

        public static void SetAllFinish(Action<bool> onComplete)
        {
        }

        public static bool IsTutorial()
        {
            // Any value below 7, including 0 and negatives, counts as tutorial. IsFirst relies on
            // this to suppress first-visit guides until progress reaches 7.
            return GetProgress() < 7;
        }

		public static void ClearTutorialPlayerPrefsForceAll()
		{
			// Removes both the Tutorial and FirstVisit entries under each of the eight storage
			// keys, then calls Save once after all sixteen deletions.
			SaveData.DeleteKey( SaveData.Key.CommonStg5 , "Tutorial" );
            SaveData.DeleteKey( SaveData.Key.CommonStg5, "FirstVisit" );

            SaveData.DeleteKey( SaveData.Key.CommonStg6, "Tutorial" );
            SaveData.DeleteKey( SaveData.Key.CommonStg6, "FirstVisit" );

            SaveData.DeleteKey( SaveData.Key.CommonStg7 , "Tutorial" );
            SaveData.DeleteKey( SaveData.Key.CommonStg7, "FirstVisit" );

            SaveData.DeleteKey( SaveData.Key.CommonStg3 , "Tutorial" );
            SaveData.DeleteKey( SaveData.Key.CommonStg3, "FirstVisit" );

            SaveData.DeleteKey( SaveData.Key.CommonStg4 , "Tutorial" );
            SaveData.DeleteKey( SaveData.Key.CommonStg4, "FirstVisit" );

            SaveData.DeleteKey( SaveData.Key.CommonStg2, "Tutorial" );
            SaveData.DeleteKey( SaveData.Key.CommonStg2, "FirstVisit" );

            SaveData.DeleteKey( SaveData.Key.CommonStg, "Tutorial" );
            SaveData.DeleteKey( SaveData.Key.CommonStg, "FirstVisit" );

			SaveData.DeleteKey( SaveData.Key.CommonLocal, "Tutorial");
			SaveData.DeleteKey( SaveData.Key.CommonLocal, "FirstVisit");

			SaveData.Save();
		}

		public static void ClearTutorialPlayerPrefs()
		{
			// Removes the same two entries as the force-all variant, but only under
			// CommonSaveDataKey.
			SaveData.DeleteKey( SaveData.CommonSaveDataKey , "Tutorial" );
			SaveData.DeleteKey( SaveData.CommonSaveDataKey , "FirstVisit" );

			SaveData.Save();
		}

        /// <summary>
        /// Each predicate below calls GetProgress afresh and compares it with one step: 0
        /// registration, 1 Punicon, 2 VS match, 3 gacha, 4 Stamen, 6 quest. No predicate here tests
        /// 5.
        /// </summary>
        public static bool IsTutorialGacha()
        {
            return GetProgress() == 3;
        }

        public static bool IsTutorialRegist()
        {
            return GetProgress() == 0;
        }
        public static bool IsTutorialStamen()
        {
            return GetProgress() == 4;
        }

        public static bool IsBeforeRegist()
        {
            // Uses <= rather than ==, so negative values also count as before registration, unlike
            // IsTutorialRegist.
            return (GetProgress() <= 0);
        }

        public static bool IsTutorialVSMatch()
        {
            return GetProgress() == 2;
        }

        public static bool IsTutorialPuniconTutorial( )
        {
            return GetProgress( ) == 1;
        }

        public static bool IsTutorialQuest( )
        {
            return GetProgress( ) == 6;
        }


  //                          /////////////////////////////////////////
		//// ここから遷移ごとにチュートリアルが必要かどうか判定する処理 ////
		////                                           /////////////////////////////////////////



		public static bool IsFirst( FirstVisitShift s )
		{
            // First-visit guides are suppressed while progress is below 7. This includes an
            // unregistered account, whose progress is 0.
            if(IsTutorial())
            {
                return false;
            }
            
			// A false flag means "not yet visited", which the method reports as a first visit. The
			// flag stays false if the callback does not run before return or if the shift has no
			// case below.
			bool? returnFlg = false; // nullだったら安全側にふる初見扱いにしておく
			if( Singleton<DataManager>.I.Account.IsRegistered() == true)
			{
                // Each case copies one visited flag from the cached tutorial data. Property names
                // differ from enum names in places: LeagueVS reads isLeagueVersus and LeagueClosed
                // reads isLeagueClose.
                UserModelCache.I.Get((userModel) =>
                {
                    // UserModel プロパティ名に応じて取得する。
                    switch ( s )
                    {
                        case FirstVisitShift.Town:
                            returnFlg = userModel.tutorial.isTownTop;
                            break;
                        case FirstVisitShift.Helper:
                            returnFlg = userModel.tutorial.isHelperTop;
                            break;
                        case FirstVisitShift.StamenStatus:
                            returnFlg = userModel.tutorial.isStamenStatus;
                            break;
                        case FirstVisitShift.StamenCoach:
							returnFlg = userModel.tutorial.isStamenCoach;
							break;
                        case FirstVisitShift.StamenTactics:
							returnFlg = userModel.tutorial.isStamenTactics;
							break;
                        case FirstVisitShift.StamenStadium:
							returnFlg = userModel.tutorial.isStamenStadium;
							break;
                        case FirstVisitShift.StamenFormation:
							returnFlg = userModel.tutorial.isStamenFormation;
							break;
                        case FirstVisitShift.StamenAutoOrganize:
							returnFlg = userModel.tutorial.isStamenAutoOrganize;
							break;
						case FirstVisitShift.StamenTraining:
							returnFlg = userModel.tutorial.isStamenTraining;
							break;
                        case FirstVisitShift.StamenTrainingWindow:
							returnFlg = userModel.tutorial.isStamenTrainingWindow;
							break;
                        case FirstVisitShift.StamenPlayerList:
							returnFlg = userModel.tutorial.isStamenPlayerList;
							break;
                        case FirstVisitShift.StamenPlayerSell:
                            returnFlg = userModel.tutorial.isStamenPlayerSell;
                            break;
                        case FirstVisitShift.LeagueTop:
                            returnFlg = userModel.tutorial.isLeagueTop;
                            break;
                        case FirstVisitShift.LeagueVS:
                            returnFlg = userModel.tutorial.isLeagueVersus;
                            break;
                        case FirstVisitShift.LeagueClosed:
                            returnFlg = userModel.tutorial.isLeagueClose;
                            break;
                        case FirstVisitShift.BaseballDeck :
                            returnFlg = userModel.tutorial.isBaseballDeck;
                            break;
                        case FirstVisitShift.AwakenOpen2:
                            returnFlg = userModel.tutorial.isAwakenOpen2;
                            break;
                        case FirstVisitShift.AwakenSet:
                            returnFlg = userModel.tutorial.isAwakenSet;
                            break;
					}

                }, isForce: false);
            }

            // nullだったら安全側にふる初見扱いにしておく
            if ( returnFlg == null )
            {
                returnFlg = false;
            }

			// Inverts the visited flag: a stored true gives false, and a stored false or null
			// gives true.
			return ! returnFlg.Value;
		}

		/// <summary>
		/// 訪問した事通知
		/// </summary>
		/// <param name="s"></param>
		/// <param name="callback"></param>
		public static void Visit( FirstVisitShift s ,  System.Action<bool> callback)
		{
            // Passes the shift's integer value to the same Clear.Action request that SetProgress
            // uses, so shift values and progress steps travel through one call. The returned user
            // replaces the cached one, so later IsFirst calls read whatever flags came back.
            AjaxTutorialController.Clear.Action(
                (int)s,
                (model)=>
                {
                    UserModelCache.I.Set(model.user, true);
                    Soccer.Common.Util.Action.Call(callback, true);
                },
                null,
                null
            );
        }

#region 重複お知らせ画面

		public static void VisitStamen( System.Action<bool> callback = null )
		{
			// Records the StamenStatus visit without showing any guide.
			Visit( FirstVisitShift.StamenStatus , callback);
		}
		/// <summary>
		/// 初めてタウンに移動したかチェック
		/// </summary>
		public static void FirstTown()
		{
			FirstVisitShift check_flag = FirstVisitShift.Town;
			if ( IsFirst( check_flag ) == false )
				return ;

			// The town prefab instance with a Controller child must be in the scene, because it is
			// looked up by path.
			TownController tc = GameObject.Find("/TownMain_prefab(Clone)/Controller").GetComponent<TownController>();
			// Town input stays disabled until the guide is closed, and the visit is then reported
			// to the server.
			tc.enabled = false;

			UI_TutorialOverlapDescription.SetupFirstNavi( "Town", () =>
			{
				// Input comes back as soon as the guide closes, without waiting for the visit
				// response. The enable inside the response callback repeats it.
				tc.enabled = true;
				Visit( check_flag, ( result ) =>
				{
					tc.enabled = true;
				} );
			} );
		}

		public static void FirstHelper()
		{
			FirstVisitShift check_flag = FirstVisitShift.Helper;
			if ( IsFirst( check_flag ) == false )
				return ;

            // Stores the dialog in the same field that FirstStamen uses. The visit is reported
            // from the dialog's callback, and its result is ignored.
            sTutoStamenWindowDesc = UI_TutorialOverlapDescription.SetupFirstNavi( "Helper" ,
                                                                                  ()=>{
                                                                                        Visit( check_flag, ( result ) =>
                                                                                        {
                                                                                        } );});
		}

        /// <summary>
        /// Lets callers test StamenStatus ahead of FirstStamen, which repeats the same check.
        /// </summary>
        public static bool IsFirstStamen()
        {
            return IsFirst( FirstVisitShift.StamenStatus );
        }

		public static void FirstStamen()
		{
			FirstVisitShift check_flag = FirstVisitShift.StamenStatus;
			if ( IsFirst( check_flag ) == false )
				return ;

            // Builds the dialog without opening it, so it appears only once FirstStamenOpen is
            // called. The visit is reported only from this dialog's callback.
            sTutoStamenWindowDesc = UI_TutorialOverlapDescription.SetupFirstNaviWithoutOpen("StamenStatus",
                                                                                  ()=>{
                                                                                Visit( check_flag, ( result ) =>
                                                                                {
                                                                                } );});
        }

        public static void FirstStamenOpen()
        {
            // Does nothing if no dialog was ever stored, for example when neither FirstStamen nor
            // FirstHelper found a first visit.
            if(sTutoStamenWindowDesc != null)
            {
                sTutoStamenWindowDesc.Open();
            }
        }

		/// <summary>
		/// Follows the shared pattern: return if already visited, otherwise show the guide named
		/// after the screen and report the visit from its callback, ignoring the result.
		/// </summary>
		public static void FirstStamenCoach()
		{
			FirstVisitShift check_flag = FirstVisitShift.StamenCoach;
			if ( IsFirst( check_flag ) == false )
				return ;

            UI_TutorialOverlapDescription.SetupFirstNavi( "StamenCoach",
                                                          () =>
                                                          {
                                                              Visit( check_flag, ( result ) =>
                                                              {
                                                              } );
                                                          } );
        }
		public static void FirstStamenTactics()
		{
			FirstVisitShift check_flag = FirstVisitShift.StamenTactics;
			if ( IsFirst( check_flag ) == false )
				return ;

            UI_TutorialOverlapDescription.SetupFirstNavi( "StamenTactics",
                                                         () =>
                                                         {
                                                             Visit( check_flag, ( result ) =>
                                                             {
                                                             } );
                                                         } );
        }
		public static void FirstStamenStadium()
		{
			FirstVisitShift check_flag = FirstVisitShift.StamenStadium;
			if ( IsFirst( check_flag ) == false )
				return ;

            UI_TutorialOverlapDescription.SetupFirstNavi( "StamenStadium",
                                                          () =>
                                                          {
                                                              Visit( check_flag, ( result ) =>
                                                              {
                                                              } );
                                                          } );
        }
		public static void FirstStamenFormation()
		{
			FirstVisitShift check_flag = FirstVisitShift.StamenFormation;
			if ( IsFirst( check_flag ) == false )
				return ;

            UI_TutorialOverlapDescription.SetupFirstNavi( "StamenFormation",
                                                          () =>
                                                          {
                                                              Visit( check_flag, ( result ) =>
                                                              {
                                                              } );
                                                          } );
        }
		public static void FirstStamenAutoOrganize()
		{
			FirstVisitShift check_flag = FirstVisitShift.StamenAutoOrganize;
			if ( IsFirst( check_flag ) == false )
				return ;

            UI_TutorialOverlapDescription.SetupFirstNavi( "StamenAutoOrganize",
                                                          () =>
                                                          {
                                                              Visit( check_flag, ( result ) =>
                                                              {
                                                              } );
                                                          } );
        }
		public static void FirstStamenTraining()
		{
			FirstVisitShift check_flag = FirstVisitShift.StamenTraining;
			if ( IsFirst( check_flag ) == false )
            {
                // 初見ではない時はおやじが居るかもしれないのでチェックする
                FirstAwakenOpen2();
                return ;
            }

            // On a first visit, the AwakenOpen2 check runs only after the response to the training
            // visit arrives. The two visit requests are therefore sent one after the other, not
            // together.
            UI_TutorialOverlapDescription.SetupFirstNavi("StamenTraining",
                  () =>
                  {
                      Visit( check_flag, ( result ) =>
                      {
                          FirstAwakenOpen2();
                      });
                  });
		}
		public static void FirstStamenTrainingWindow()
		{
			FirstVisitShift check_flag = FirstVisitShift.StamenTrainingWindow;
			if ( IsFirst( check_flag ) == false )
				return ;

            UI_TutorialOverlapDescription.SetupFirstNavi( "StamenTrainingWindow",
                                                          () =>
                                                          {
                                                              Visit( check_flag, ( result ) =>
                                                              {
                                                              } );
                                                          } );
        }
		public static void FirstStamenPlayerList()
		{
			FirstVisitShift check_flag = FirstVisitShift.StamenPlayerList;
			if ( IsFirst( check_flag ) == false )
				return ;

            UI_TutorialOverlapDescription.SetupFirstNavi( "StamenPlayerList",
                                                          () =>
                                                          {
                                                              Visit( check_flag, ( result ) =>
                                                              {
                                                              } );
                                                          } );
        }
		public static void FirstStamenPlayerSell()
		{
			FirstVisitShift check_flag = FirstVisitShift.StamenPlayerSell;
			if ( IsFirst( check_flag ) == false )
				return ;

            UI_TutorialOverlapDescription.SetupFirstNavi( "StamenPlayerSell",
                                                          () =>
                                                          {
                                                              Visit( check_flag, ( result ) =>
                                                              {
                                                              } );
                                                          } );
        }
        /// <summary>
        /// 初めてリーグトップに遷移したかチェック
        /// </summary>
        public static bool FirstLeagueTop()
        {
            // Unlike the void variants, this returns whether a guide was set up: true for a first
            // visit, false otherwise.
            FirstVisitShift check_flag = FirstVisitShift.LeagueTop;
            if (IsFirst(check_flag))
            {
                // The guide key need not match the shift name: League is used here for LeagueTop,
                // and FirstBaseballDeck uses Baseball.
                UI_TutorialOverlapDescription.SetupFirstNavi("League",
                                                              () =>
                                                              {
                                                                  Visit( check_flag, ( result ) =>
                                                                  {
                                                                  } );
                                                              } );

                 return true;
            }
				return false;
        }
		public static void FirstLeagueVS()
		{
			FirstVisitShift check_flag = FirstVisitShift.LeagueVS;
			if ( IsFirst( check_flag ) == false )
				return ;

            UI_TutorialOverlapDescription.SetupFirstNavi( "LeagueVS",
                                                          () =>
                                                          {
                                                              Visit( check_flag, ( result ) =>
                                                              {
                                                              } );
                                                          } );
        }
		public static void FirstLeagueClosed()
		{
			FirstVisitShift check_flag = FirstVisitShift.LeagueClosed;
			if ( IsFirst( check_flag ) == false )
				return ;

            UI_TutorialOverlapDescription.SetupFirstNavi( "LeagueClosed",
                                                          () =>
                                                          {
                                                              Visit( check_flag, ( result ) =>
                                                              {
                                                              } );
                                                          } );

        }
        /// <summary>
        /// 初めて野球デッキに遷移したかチェック
        /// </summary>
        public static void FirstBaseballDeck()
        {
            FirstVisitShift check_flag = FirstVisitShift.BaseballDeck;
            if (IsFirst(check_flag) == false)
                return;

            UI_TutorialOverlapDescription.SetupFirstNavi( "Baseball",
                                                          () =>
                                                          {
                                                              Visit( check_flag, ( result ) =>
                                                              {
                                                              } );
                                                          } );

        }

        /// <summary>
        /// おやじ２出現チェック
        /// </summary>
        public static void FirstAwakenOpen2()
        {
            FirstVisitShift check_flag = FirstVisitShift.AwakenOpen2;
            if( IsFirst(check_flag) == false)
            {
                return;
            }

            // ここはまだダイアログ無い
            Visit( check_flag , (res)=>{ });
        }

        /// <summary>
        /// おやじ変更チェック
        /// </summary>
        public static void FirstAwakenSet()
        {
            FirstVisitShift check_flag = FirstVisitShift.AwakenSet;
            if( IsFirst(check_flag) == false)
            {
                return;
            }
            // ここはまだダイアログ無い
            Visit( check_flag , (res)=>{ });

        }

        /// <summary>
        /// Takes the guide content as a TutorialSO and the shift as a parameter, so one method
        /// serves any screen. Otherwise it behaves like the named First... methods.
        /// </summary>
        public static void FirstLocalCheck( TutorialSO so , FirstVisitShift check_flag)
        {
            if (IsFirst(check_flag) == false)
                return;

            UI_TutorialOverlapDescription.SetupFirstNavi( so ,
                                                          () =>
                                                          {
                                                              Visit( check_flag, ( result ) =>
                                                              {
                                                              } );
                                                          } );
        }
#endregion 重複お知らせ画面

    }
}
