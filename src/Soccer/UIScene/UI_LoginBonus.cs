/*
 * Holds data containers for league standings and roulette rewards, and runs the login-bonus scene.
 * UI_Logbo loads the login-bonus model bundle on Awake. On Open it hides header and footer, spawns
 * the Logbo prefab and hands it the static areaParam. On Close it destroys that instance and
 * releases the bundle. CreateTestLoginBonusData builds a filled-in sample parameter set that can
 * be assigned to areaParam.
 */
using DG.Tweening;
using Soccer.Common;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Soccer.UIScene
{
	/// <summary>
	/// Per-league snapshot: group number, play and daily result counts, an open/close window stored
	/// as longs, a nested weekly record and balloon parameters.
	/// </summary>
	public class LeagueData
	{
		public int league_id;
		public int league_group_no;
		public int play_num;
		public int daily_win_num;
		public int daily_lose_num;
		public int daily_draw_num;
		public long openAt;
		public long closeAt;
		public LeagueRecordData league_record_data;

		public LeagueBalloonModelAbstract.Param league_balloonFirst;
		public List<LeagueBalloonModelAbstract.Param> league_balloonLoops;

		public LeagueData ()
		{
		}

		/// <summary>
		/// Copies every field from data. The record gets its own new LeagueRecordData, so later
		/// edits to it don't reach the source. league_balloonFirst is assigned directly, and
		/// league_balloonLoops is the same List object as in data, so changes to that list show in
		/// both. Both data and data.league_record_data must be non-null, or this throws
		/// NullReferenceException.
		/// </summary>
		public LeagueData (LeagueData data)
		{
			league_id = data.league_id;
			league_group_no = data.league_group_no;
			play_num = data.play_num;
			daily_win_num = data.daily_win_num;
			daily_lose_num = data.daily_lose_num;
			daily_draw_num = data.daily_draw_num;
			openAt = data.openAt;
			closeAt = data.closeAt;

			league_record_data = new LeagueRecordData (data.league_record_data);

			league_balloonFirst = data.league_balloonFirst;
			league_balloonLoops = data.league_balloonLoops;
		}
	}

	public class LeagueRecordData
	{
		public int weekly_win;
		public int weekly_lose;
		public int weekly_draw;
		public long league_point;
		public int ranking_class_id;
		public int league_rank;

		public LeagueRecordData ()
		{
		}

		/// <summary>
		/// Field-by-field copy. Every member is an int or a long, so the copy shares nothing with
		/// data.
		/// </summary>
		public LeagueRecordData (LeagueRecordData data)
		{
			weekly_win = data.weekly_win;
			weekly_lose = data.weekly_lose;
			weekly_draw = data.weekly_draw;
			league_point = data.league_point;
			ranking_class_id = data.ranking_class_id;
			league_rank = data.league_rank;
		}
	}

	public class RouletteData
	{
		public int Id;
		public RouletteRewardsModel.RouletteType type;
		public int cost;
		public List<RouletteGoodsData> goodsList;
		public List<PersonCustomModel.Param> listPersons;
		public List<CardModel.Param> listCards;
		public string url;
	}

	//アイテム詳細
	public class RouletteGoodsData
	{
		public int itemId;
		public RouletteItemModel.RouletteItemType itemType;
		public int num;
		public string name;
		public string description;
		public bool isMainFeature;
		public ItemModelAbstract.Param item;
		public CardModel.Param cardCard;
		public PersonModel.Param cardPerson;
		public GachaTicketModelAbstract.Param gachaTicket;
	}


	public class UI_Logbo : UI_Scene<UI_Logbo>
	{
		/// <summary>
		/// Input for the next Open: InitRequest passes it to Logbo.Open as it stands at that
		/// moment. It stays null until something assigns it, for example the result of
		/// CreateTestLoginBonusData.
		/// </summary>
		public static AjaxQuestController.Area.Model.Param areaParam = null;

		[SerializeField] private Prefab Logbo_prefab;

		private GameObject mLogboGo = null;


		protected override void Awake()
		{
			base.Awake();

			// Loads the login-bonus model before Open. The matching ReleaseObject for the same
			// ModelType is in DestroyGameObject.
			Singleton<ModelUIManager> .I.LoadObjectFromAssetBundle ( ModelUIManager.ModelType.LoginBonus, 1, 1, 1 );
		}

		public override void Open( Action<bool> onComplete )
		{
			UIManager.I.SetDisplayFooter( false );
			UIManager.I.SetDisplayHeader( false );
			UIManager.I.SetDisplayScreenTap( true );

			InitRequest( onComplete );
		}

		private void InitRequest( Action<bool> onComplete )
		{
			// The whole prefab instance is kept in mLogboGo so Close can destroy it. The Logbo
			// component may sit on a child, hence GetComponentInChildren.
			mLogboGo = Instantiate<GameObject>(Logbo_prefab.gameObject);
			Logbo logbo = mLogboGo.GetComponentInChildren<Logbo>();
			logbo.Open( areaParam, null );
		}

		private void OnDlgFinish()
		{
			Singleton<SceneManager> .I.ChangeScene ( SceneManager.Scene.Quest, false, false );
		}

		private void DestroyGameObject()
		{
			// The null check and the reset let Close run twice without destroying twice. The
			// bundle release below runs on every call.
			if ( mLogboGo != null )
			{
				Destroy ( mLogboGo );
				mLogboGo = null;
			}
			Singleton<ModelUIManager> .I.ReleaseObject ( ModelUIManager.ModelType.LoginBonus );

		}

		public override void Close()
		{
			DestroyGameObject();
			// The prefab instance and the model bundle are released before the base class closes
			// the scene.
			base.Close();
		}

		public static AjaxQuestController.Area.Model.Param CreateTestLoginBonusData()
		{
			AjaxQuestController.Area.Model.Param param = new AjaxQuestController.Area.Model.Param ();

			param.loginBonusDailyParam = new LoginBonusDailyModelAbstract.Param ();
			// Random.Range with int arguments excludes the upper bound, so DayIndex is 1 to 6, and
			// Type below is 1 to 3.
			param.loginBonusDailyParam.DayIndex = UnityEngine.Random.Range(1, 7);
			param.loginBonusUpdateDaily = true;
			param.loginBonusDailyMessage = "ログインボーナス\n<color=\"#ff0000ff\">Ｊダイヤ ×5</color> もらいました\n(合計1日目)";

			param.loginBonusDailyParam.Amount = 1;
			param.loginBonusDailyParam.Type = UnityEngine.Random.Range(1, 4);

			param.loginBonusUpdateTotal = true;
			param.loginBonusTotalMessage = "通算ログイン100日\n<color=\"#ff0000ff\">Ｊダイヤ ×２５</color> もらいました";

			param.loginBonusUpdateEvent = true;
			param.loginBonusEventMessages = new List<string> ();
			// Two pages of event text, numbered 1 / 2 and 2 / 2 inside the strings themselves.
			param.loginBonusEventMessages.Add ( "イベント名\nアイテム　×５\nアイテム　×５\nアイテム　×５\nアイテム　×５\n(1 / 2)");
			param.loginBonusEventMessages.Add ( "イベント名\nアイテム　×５\nアイテム　×５\nアイテム　×５\nアイテム　×５\n(2 / 2)");

			param.person = null;

			// Seven day entries whose Type cycles 1, 2, 3, 1, 2, 3, 1. Only Type is set; every
			// other field keeps its default.
			param.loginBonusDailyWeekParams = new List<LoginBonusDailyModelAbstract.Param> ();
			LoginBonusDailyModelAbstract.Param itemParam;

			itemParam = new LoginBonusDailyModelAbstract.Param ();
			itemParam.Type = 1;
			param.loginBonusDailyWeekParams.Add ( itemParam );
			itemParam = new LoginBonusDailyModelAbstract.Param ();
			itemParam.Type = 2;
			param.loginBonusDailyWeekParams.Add ( itemParam );
			itemParam = new LoginBonusDailyModelAbstract.Param ();
			itemParam.Type = 3;
			param.loginBonusDailyWeekParams.Add ( itemParam );
			itemParam = new LoginBonusDailyModelAbstract.Param ();
			itemParam.Type = 1;
			param.loginBonusDailyWeekParams.Add ( itemParam );
			itemParam = new LoginBonusDailyModelAbstract.Param ();
			itemParam.Type = 2;
			param.loginBonusDailyWeekParams.Add ( itemParam );
			itemParam = new LoginBonusDailyModelAbstract.Param ();
			itemParam.Type = 3;
			param.loginBonusDailyWeekParams.Add ( itemParam );
			itemParam = new LoginBonusDailyModelAbstract.Param ();
			itemParam.Type = 1;
			param.loginBonusDailyWeekParams.Add ( itemParam );

			return param;
		}
	}
}
