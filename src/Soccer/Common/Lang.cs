namespace Soccer.Common
{
	/// <summary>
	/// 言語用のキーです. 言語用のファイルに formatted された文字列 を提供します.
	/// </summary>
	public enum Lang
	{
		/// <summary>
		/// 原因不明
		/// </summary>
		ERROR_UNKNOWN = 10001,
		/// <summary>
		/// Every value here is an explicit key into the language file. Changing a number changes
		/// which string is shown, so never renumber existing members.
		/// </summary>
		ERROR_TIME_OUT = 10002,
		/// <summary>
		/// 指定の画像アセットがありません
		/// </summary>
		COMMON_ASSET_ERROR = 10003,
		/// <summary>
		/// 通信環境がありません
		/// </summary>
		ERROR_NOT_REACHABLE = 10004,
		/// <summary>
		/// 致命的なエラーが発生しました。画面を再起動します。
		/// </summary>
		FATAL_RETURN_TO_TITLE = 10005,
		/// <summary>
		/// メッセージのフォーマット
		/// </summary>
		COMMON_ERROR_MESSAGE_FORMAT = 10006,
		/// <summary>
		/// エラーメッセージ
		/// </summary>
		COMMON_ERROR_MESSAGE_WITHOUT_INQUIRY_FORMAT = 10007,
		/// <summary>
		/// エラーメッセージ(リトライ)
		/// </summary>
		COMMON_ERROR_MESSAGE_FORMAT_WITH_RETRY = 10008,
		/// <summary>
		/// エラーメッセージ(リトライ)
		/// </summary>
		COMMON_ERROR_MESSAGE_WITHOUT_INQUIRY_FORMAT_WITH_RETRY = 10009,
		/// <summary>
		/// Value 10010 is used by this key. New entries must take an unused number, because
		/// duplicate values would make two keys resolve to the same string.
		/// </summary>
		COMMON_ASSET_PRELOADED = 10010,
		TUTORIAL_MOVIE_SHOW_PUNICON = 10011,
		/// <summary>
		/// もう一度確認される場合は古いメニューからご確認ください
		/// </summary>
		TUTORIAL_MOVIE_ONCE_AGAIN = 10012,
		/// <summary>
		/// つづける
		/// </summary>
		COMMON_RESUME = 10014,
		/// <summary>
		/// ログインに失敗しました
		/// </summary>
		COMMON_FAILED_LOGIN = 10017,
		/// <summary>
		/// ゲームの再起動をかけてNowLoadingに戻ります
		/// クライアントデータと
		/// サーバデータの整合性が
		/// 合っていない可能性がある
		/// 場合のエラー
		/// </summary>
		COMMON_CONFIRM_CLEAR_CACHE = 10018,
		/// <summary>
		/// 戻る際に始めのメニューに戻る確認
		/// </summary>
		COMMON_GO_BACK_TITLE = 10019,
		/// <summary>
		/// The numbering steps past 10013, 10015 and 10016. Those numbers are simply unused here.
		/// </summary>
		COMMON_REQUIRED_VERSION_UP = 10020,
		/// <summary>
		/// アカウントBody　sample
		/// </summary>
		ACCOUNT_INQUIRY_BODY = 10021,
		/// <summary>
		/// アカウント引き継ぎ　お問い合わせ　タイトル
		/// </summary>
		ACCOUNT_INQUIRY_SUBJECT = 10022,
		/// <summary>
		/// アカウント引き継ぎ　お問い合わせ先
		/// </summary>
		ACCOUNT_INQUIRY_ADDRESS = 10023,
		/// <summary>
		/// アカウント引き継ぎ　お問い合わせ　アカウント種別
		/// </summary>
		ACCOUNT_INQUIRY_ACCOUNT_TYPE = 10024,
		/// <summary>
		/// アカウント引き継ぎ　お問い合わせ　氏名
		/// </summary>
		ACCOUNT_INQUIRY_NAME = 10025,
		/// <summary>
		/// アカウント引き継ぎ　お問い合わせ　レベル
		/// </summary>
		ACCOUNT_INQUIRY_LEVEL = 10026,
		/// <summary>
		/// アカウント引き継ぎ　お問い合わせ　登録メールアドレス
		/// </summary>
		ACCOUNT_INQUIRY_EMAIL = 10027,
		/// <summary>
		/// アカウント引き継ぎ　お問い合わせ　秘密の質問の種類
		/// </summary>
		ACCOUNT_INQUIRY_SECRET_TYPE = 10028,
		/// <summary>
		/// アカウント引き継ぎ　お問い合わせ　秘密の質問への回答
		/// </summary>
		ACCOUNT_INQUIRY_SECRET_ANSWER = 10029,
		/// <summary>
		/// サーバレスポンス存在確認用タイムアウトエラーメッセージ
		/// </summary>
		WEB_SOCKET_HEARTBEAT_TIMEOUT = 10030,
		/// <summary>
		/// Entries up to 10043 are generic and network messages. Disk-related keys continue at
		/// 10101.
		/// </summary>
		WEB_SOCKET_ERROR_OCCURRED = 10031,
		/// <summary>
		/// 確認ダイアログのゲーム終了ボタンのキャプション
		/// </summary>
		COMMON_CONFIRM_APPLICATION_QUIT = 10032,
		/// <summary>
		/// 確認ダイアログのタイトルに戻るボタンのキャプション
		/// </summary>
		COMMON_CONFIRM_GO_BACK_TITLE = 10033,
		/// <summary>
		/// 終了メッセージ
		/// </summary>
		COMMON_APPLICATION_QUIT = 10034,
		/// <summary>
		/// Androidのアカウント選択ダイアログのタイトル
		/// </summary>
		ACCOUNT_SELECT_GOOGLE_ACCOUNT = 10035,
		/// <summary>
		/// 再試行が可能な通信エラー
		/// </summary>
		WEB_SOCKET_NETWORK_ERROR_WITH_RETRY = 10036,
		/// <summary>
		/// Googleアカウント引き継ぎ　お問い合わせBody
		/// </summary>
		ACCOUNT_INQUIRY_BODY_GOOGLE = 10037,
		/// <summary>
		/// ダイヤが足りない
		/// </summary>
		NOT_ENOUGH_DIA = 10038,
		/// <summary>
		/// The trailing comment is the text behind this key.
		/// </summary>
		NOT_GOLD_PASSWORD = 10039,// ゴールドパスワードパスワードが足りない
		TUTORIAL_SKIP_TRAINING = 10040,
		TUTORIAL_SKIP_MATCH = 10041,
		TUTORIAL_SKIP_TRAINING_AFTER = 10042,
		TUTORIAL_SKIP_TAPPASS = 10043,
		/// <summary>
		/// ストレージ容量がない
		/// </summary>
		DISK_FULL = 10101,
		//	アクセスが拒否された
		DISK_NO_ACCESS = 10102,

		/// <summary>
		/// This constant sits outside every other range here and does not follow the HTTP_BASE
		/// arithmetic below.
		/// </summary>
		BESTHTTP_ERROR_NOT_REACHABLE = 129000,

		/// <summary>
		/// This is the base value. Each HTTP key equals this base plus the status code, for example
		/// HTTP_NOT_FOUND = 29000 + 404 = 29404.
		/// </summary>
		HTTP_BASE = 29000,
		/// <summary>
		/// Only 400, 401, 403, 404 and 500 have keys. Another status code gives a number with no
		/// named member.
		/// </summary>
		HTTP_BAD_REQUEST = HTTP_BASE + 400,
		HTTP_UNAUTHORIZED = HTTP_BASE + 401,
		HTTP_FORBIDDEN = HTTP_BASE + 403,
		HTTP_NOT_FOUND = HTTP_BASE + 404,
		HTTP_INTERNAL_SERVER_ERROR = HTTP_BASE + 500,

		/// <summary>
		/// アピールコメント50文字以上を入力してください
		/// </summary>  
		ACCOUNT_INPUT_APPEAL_COMMENT = 30001,
		/// <summary>
		/// 生年月日を入力してください
		/// </summary>
		ACCOUNT_INPUT_BIRTH = 30002,
		/// <summary>
		/// The 3xxxx range holds account, gacha, friend and menu screen text.
		/// </summary>
		ACCOUNT_CONFIRM_INPUT_APPEAL_COMMENT = 30003,
		/// <summary>
		/// 生年月日の年が不正です
		/// </summary>
		ACCOUNT_INPUT_BIRTH_YEAR = 30004,
		ACCOUNT_INPUT_BIRTH_MONTH = 30005,
		INGAME_NO_BATTLE_DATA = 30006,
		SETTING_CONFIRM_INPUT_BIRTH_FORMAT = 30007,
		SETTING_CANNOT_PURCHASE_GOLD = 30008,
		GOLD_PURCHASE_COMPLETE_FORMAT = 30009,
		REGIST_NO_NAME = 30010,
		FRIEND_SEARCH_INVITE_TITLE = 30011,
		FRIEND_SEARCH_INVITE_MESSAGE = 30012,
		FRIEND_SEARCH_NAME_TITLE = 30013,
		FRIEND_SEARCH_NAME_MESSAGE = 30014,
		GACHA_CONFIRM_AGAIN_BY_TICKET_FORMAT = 30015,
		GACHA_CONFIRM_AGAIN_SINGLE_BY_GOLD_FORMAT = 30016,
		GACHA_CONFIRM_BY_TICKET_FORMAT = 30017,
		GACHA_CONFIRM_BY_SINGLE_GOLD_FORMAT = 30018,
		/// <summary>
		/// This member's name is spelled as it stands here. Members are referenced by name, so
		/// renaming it breaks every use.
		/// </summary>
		GACHA_CONFIR_GOLD_TITLE = 30019,
		/// <summary>
		/// ガチャ　クリスタル所持数
		/// </summary>
		COMMON_POSSESSION_FORMAT = 30020,
		ACHIEVEMENT_LOGIN_GOOGLE_TITLE = 30021,
		ACHIEVEMENT_LOGIN_GOOGLE_MESSAGE = 30022,
		/// <summary>
		/// ガチャ単発エラー
		/// </summary>
		GACHA_ERROR_SINGLE = 30023,
		/// <summary>
		/// ガチャ一括エラー
		/// </summary>
		GACHA_ERROR_TEN = 30024,
		/// <summary>
		/// ガチャ説明
		/// </summary>
		GACHA_GACHA_DESCRIPTION_BODY = 30025,
		/// <summary>
		/// ガチャ説明タイトル
		/// </summary>
		GACHA_GACHA_DESCRIPTION_TITLE = 30026,
		/// <summary>
		/// 招待確認
		/// </summary>
		ACCOUNT_INVITE_DESCRIPTION = 30027,
		/// <summary>
		/// Emailで招待
		/// </summary>
		ACCOUNT_INVITE_EMAIL = 30028,
		/// <summary>
		/// LINEで招待
		/// </summary>
		ACCOUNT_INVITE_LINE = 30029,
		/// <summary>
		/// Twitterで招待
		/// </summary>
		ACCOUNT_INVITE_TWITTER = 30030,
		/// <summary>
		/// Emailで招待(iOS)
		/// </summary>
		ACCOUNT_INVITE_EMAIL_IOS = 30031,
		/// <summary>
		/// LINEで招待(iOS)
		/// </summary>
		ACCOUNT_INVITE_LINE_IOS = 30032,
		/// <summary>
		/// Twitterで招待(iOS)
		/// </summary>
		ACCOUNT_INVITE_TWITTER_IOS = 30033,
		/// <summary>
		/// Twitterで招待(Android)
		/// </summary>
		ACCOUNT_INVITE_TWITTER_ANDROID = 30034,
		/// <summary>
		/// 招待メッセージのタイトル文
		/// </summary>
		ACCOUNT_INVITE_HEAD_MESSAGE = 30035,
		/// <summary>
		/// COMMON_GOLD_NAME, COMMON_MONNEY_NAME and COMMON_SPIRIT_NAME are separate keys for
		/// currency names.
		/// </summary>
		COMMON_GOLD_NAME = 30036,
		COMMON_AMOUNT_FORMAT = 30037,
		COMMON_GOLD_PRICE_FORMAT = 30038,
		STOPPER_TITLE = 30039,
		STOPPER_CONFIRM = 30040,
		FRIEND_CONFIRM_CHECK_AGE = 30041,
		FRIEND_CANNOT_USE_MESSAGE_BELOW_THIRTEEN = 30042,
		COMMON_NONE = 30043,
		GACHA_CONFIRM_BY_TEN_GOLD_FORMAT = 30044,
		GACHA_CONFIRM_AGAIN_TEN_BY_GOLD_FORMAT = 30045,
		MESSAGE_REQUIRED_INPUT = 30046,
		MESSAGE_CONFIRM_SEND = 30047,
		/// <summary>
		/// 名前を変更しますか？
		/// </summary>
		MENU_NAME_CHANGE_TITLE = 30048,
		/// <summary>
		/// 名前を
		/// </summary>
		MENU_NAME_CHANGE_BODY = 30049,
		/// <summary>
		/// アピール文が文字数制限を超過しています
		/// </summary>
		MENU_ERROR_OVER_APPEAL_COMMENT = 30050,
		/// <summary>
		/// アピール文を入力してください
		/// </summary>
		MENU_ERROR_COMMENT_EMPTY = 30051,
		/// <summary>
		/// アンケート入力が無効です
		/// </summary>
		OPINION_ERROR_EMPTY = 30052,
		/// <summary>
		/// These spellings are part of the member names as referenced elsewhere, so keep them.
		/// </summary>
		FRIEND_CAPTION_FORROW = 30053,
		FRIEND_CAPTION_FORROWER = 30054,
		FRIEND_CAPTION_SEARCH = 30055,
		FRIEND_NOTFOUND_FORROW = 30056,
		FRIEND_NOTFOUND_FORROWER = 30057,
		FRIEND_NOTFOUND_SEARCH = 30058,
		FRIEND_CAPTION_SEARCH_CLUBNAME = 30059,//⇒ クラブ名でお友達を検索します
		/// <summary>
		/// Listed here out of numeric order, but the value is 30064. It follows
		/// GOLD_PURCHASE_FAILED_FORMAT (30063) in value.
		/// </summary>
		FRIEND_CAPTION_SEARCH_USERNAME=30064,//⇒ ユーザー名で、お友達を検索します
		ITEM_BUY_COMPLETE = 30060,
		COMMON_MONNEY_NAME = 30061,
		COMMON_SPIRIT_NAME = 30062,
		GOLD_PURCHASE_FAILED_FORMAT = 30063,
		/// <summary>
		/// 商品情報更新
		/// </summary>
		GOLD_PRODUCT_CHANGED = 30160,
		/// <summary>
		/// Level-requirement warnings use the 302xx block.
		/// </summary>
		NOT_REACH_TO_TOWNLEVEL = 30200,    // 街レベル不足の警告
		NOT_REACH_TO_GRANDPRIXLEVEL = 30201,  // グランドプリックスクリアレベル不足の警告

		/// <summary>
		/// Present-box acceptance messages use the 303xx block.
		/// </summary>
		MENU_PRESENT_ACCEPT_ADDING_CARDS = 30300,  // カードが追加された場合のメッセージ
		MENU_PRESENT_ACCEPT_ADDING_BUILDING = 30301,  // 施設が追加された場合のメッセージ
		/// <summary>
		///　クエストクリアボーナス
		/// </summary>
		MENU_PRESENT_ACCEPT_ADDING_CARDS_QUEST = 30302,

		/// <summary>
		/// リーグボーナス
		/// </summary>
		MENU_PRESENT_ACCEPT_ADDING_CARDS_LEAGUE = 30303,

		/// <summary>
		/// Purchase prompts use the 304xx block. Each message has separate main and sub keys.
		/// </summary>
		MENU_ITEM_BUY_MESSAGE_MAIN = 30400,  // アイテム購入メッセージのメイン文
		MENU_ITEM_BUY_MESSAGE_SUB = 30401,  // アイテム購入メッセージのサブ文

		MENU_BOOST_BUY_MESSAGE_MAIN = 30402,  // スタミナ回復メッセージのメイン文

		/// <summary>
		/// The 4xxxx range holds team, gacha confirmation, town and parameter-name text.
		/// </summary>
		TEAM_SET_ON_FAVORITE = 40001,
		TEAM_SET_OFF_FAVORITE = 40002,

		// ガチャ

		GACHA_CONFIRM_TICKET = 41001,

		GACHA_CONFIRM_DIA = 41002,

		GACHA_BUY_DIA_CHECK = 41003,

		TOWN_BUILD_COMPLETE = 41004,
		TOWN_BUILD_LEVELUP = 41005,
		TOWN_POWER_UP_MSG = 41006,
		TOWN_USE_DIA_MSG = 41007,
		TOWN_BUILD_DONE = 41008,

		/// <summary>
		/// Town error keys occupy 41010 to 41015. The value 41009 is left unused.
		/// </summary>
		TOWN_ERROR_NO_ITEM = 41010,
		TOWN_ERROR_NO_MONEY = 41011,
		TOWN_ERROR_NO_DIA = 41012,
		TOWN_ERROR_NO_KOUJI_NUM = 41013,
		TOWN_ERROR_NO_CLUB_LEVEL = 41014,
		TOWN_ERROR_BUILD_LEVEL_MAX = 41015,

		TOWN_BUILD_CANCEL = 41016,

		TOWN_ADD_KOUJI = 41017,
		TOWN_CONFIRM_ADD_KOUJI = 41018,
		TOWN_CONFIRM_ADD_KOUJI_MBOX = 41019,
		TOWN_CONFIRM_PIKUP = 41020,

		TOWN_KEEP_COUNT = 41021,

		//未完成

		TOWN_UNDER_CONSTRUCTION = 41022,

		//合成の場

		TOWN_COMBINATION_MSG = 41023,
		TOWN_COMBINATION_KEEP = 41024,

		// クエストイベント

		QUEST_EVENT_TIME_LIMITATION = 41100,

		//攻撃
		COMMON_OFFENSE_NAME = 42001,
		//守備
		COMMON_DEFENSE_NAME = 42002,
		//テクニック
		COMMON_TECHNIQUE_NAME = 42003,
		//速さ
		COMMON_SPEED_NAME = 42004,
		//体力
		COMMON_STAMINA_NAME = 42005,
		//フォロー
		COMMON_FOLLOW_UP_NAME = 42006,
		//人
		COMMON_PERSON_UP_NAME = 42007,

		//おかね
		COMMON_ADD_MONEY_NAME = 42008,
		//ちから
		COMMON_POWER_NAME = 42009,
		/// <summary>
		/// The 420xx block holds parameter names. Rainbow-rank text starts at 42101.
		/// </summary>
		COMMON_ADD_MONE_MAX_NAME = 42010,

		//虹色紹介画面　虹色を取得した注釈
		COMMON_NIJI1_NAME = 42101,
		//それは選手を限界まで鍛えた証だ
		COMMON_NIJI2_NAME = 42102,
		//選手たちからも一目置かれること必至
		COMMON_NIJI3_NAME = 42103,

		/// <summary>
		/// This member carries no text comment here, though the 4210x block otherwise has them.
		/// </summary>
		COMMON_NIJI4_NAME = 42104,

		//練習

		//ダイヤ 集中練習
		TRAINING_BY_DIA = 50001,
		//クリスタル集中練習
		TRAINING_BY_CRYSTAL = 50002,
		//クリスタル集中練習 必要精霊石数
		TRAINING_CRYSTAL_NEEDCOUNT = 50103,

		//集中練習 必要精霊石数
		TRAINING_SPIRITS_NEEDCOUNT = 50100,
		//所持精霊石
		TRAINING_SPIRITS_HAVECOUNT = 50101,
		//所持精霊石　100%を超えています
		TRAINING_SPIRITS_HAVECOUNT_OVER = 50102,

		//能力値の上がる値条件　攻撃
		TRAINING_ABILITY_UNOPEN_NEED_OFFENSE = 50200,
		//守備
		TRAINING_ABILITY_UNOPEN_NEED_DEFENSE = 50201,
		//テクニック
		TRAINING_ABILITY_UNOPEN_NEED_TECHNIQUE = 50202,
		//ちから
		TRAINING_ABILITY_UNOPEN_NEED_POWER = 50203,
		//すばやさ
		TRAINING_ABILITY_UNOPEN_NEED_SPEED = 50204,
		//スタミナ
		TRAINING_ABILITY_UNOPEN_NEED_STAMINA = 50205,

		//  ヒント
		//スターチャンス
		COMMON_HINT_STAR = 50003,
		//ツアー大会
		COMMON_HINT_TOUR = 50004,
		//職人町
		COMMON_HINT_TOWN = 50005,
		//リーグ戦
		COMMON_HINT_LEAGUE = 50006,
		//ガチャ
		COMMON_HINT_GACHA = 50007,


		// クラブ名登録

		REGIST_NAME_LENGTH_ZERO = 60010,
		/// <summary>
		/// Name-length checks use three keys in a fixed sequence: zero length, too short, too long.
		/// The club-name checks at 6003x mirror this pattern.
		/// </summary>
		REGIST_NAME_LENGTH_LOW = 60011,
		REGIST_NAME_LENGTH_OVER = 60012,
		REGIST_NAME_NEED_CHECK_KIYAKU = 60013,
		REGIST_NAME_REGISTERD = 60014,

		// クラブ名登録 - クラブ名入力
		REGIST_CLUBNAME_CAPTION = 60030,
		REGIST_CLUBNAME_LENGTH_ZERO = 60031,
		REGIST_CLUBNAME_LENGTH_LOW = 60032,
		REGIST_CLUBNAME_LENGTH_OVER = 60033,
		/// <summary>
		/// クラブ登録メッセージ
		/// </summary>
		REGIST_REGISTCLUB_CONFIRM = 60040,
		/// <summary>
		/// クラブ登録画面に戻る
		/// </summary>
		REGIST_REGISTCLUB_BACK = 60041,

		// クラブ名登録 - 2016クラブタイプ選択時の注意点

		REGIST_2016_CLUBSELECT_WARNING = 60050,
		/// <summary>
		/// Title labels use 601xx. Tutorial captions move to 70101 onwards.
		/// </summary>
		REGIST_2016_CLUBSELECT_BACK = 60051,
		//ユーザー登録
		REGIST_TITLELABEL_REGISTUSERNAME = 60100,
		//L1クラブ選択
		REGIST_TITLELABEL_SELECTCLUBTYPE = 60101,
		//選手選択
		REGIST_TITLELABEL_SELECTPLAYERS = 60102,
		//クラブ登録
		REGIST_TITLELABEL_REGISTCLUB = 60103,

		// チュートリアル説明

		// ボールを持ってない時の説明
		INGAMETUTORIAL_TUTO_CAPTION_MOVE = 70101,
		// ボールを持ってる時の説明（フリック無し）
		INGAMETUTORIAL_TUTO_CAPTION_KICK = 70102,
		// ボールを持ってる時の説明（シュート）
		INGAMETUTORIAL_TUTO_CAPTION_SHOOT = 70103,
		// ボールを持ってる時の説明（スペシャル）
		INGAMETUTORIAL_TUTO_CAPTION_SKILL = 70104,
		// ボールを持ってる時の説明（ショートフリック）
		INGAMETUTORIAL_TUTO_CAPTION_SHORTFLICK = 70105,
		// ボールを持ってる時の説明（ロングフリック）
		INGAMETUTORIAL_TUTO_CAPTION_LONGFLICK = 70106,

		/// <summary>
		/// The 8xxxx range holds starting-lineup (Stamen) screens: 805xx change-player masks, 806xx
		/// player detail, 807xx equipment.
		/// </summary>
		STAMEN_DECKCOPY_CONFIRM = 80210,

		/// <summary>
		/// 既に「スターメン」登録されています
		/// </summary>
		STAMEN_CHANGEPLAYER_OFFMASK_ALREADY_STAMEN = 80501,
		/// <summary>
		/// 既に配置しています
		/// </summary>
		STAMEN_CHANGEPLAYER_OFFMASK_ALREADY_PERSON = 80502,
		/// <summary>
		/// GKは配置できません
		/// </summary>
		STAMEN_CHANGEPLAYER_OFFMASK_STAMEN_GK = 80503,
		STAMEN_CHANGEPLAYER_OFFMASK_EQUIPPED = 80504,
		STAMEN_PLAYERDETAIL_ABILITY_UNOPEN = 80601,
		STAMEN_PLAYERDETAIL_ABILITY_OPEN_NUM = 80602,
		STAMEN_PLAYERDETAIL_VERSION = 80603,
		STAMEN_PLAYERDETAIL_FRIEND_HAVE = 80604,
		STAMEN_PLAYERDETAIL_FRIEND_NONE = 80605,

		// 武器装備変更

		STAMEN_EQUIP_LASTGKEQUIP = 80700,//最後の一人が装備を外すことはできません。

		STAMEN_EQUIP_CANTBUILD = 80701,//この武器は装備できません。

		STAMEN_EQUIP_REBUILDTEAM = 80702,//スタメンの再編が必要です。
		STAMEN_EQUIP_REEQUIP = 80703,//装備の解除を行ってから次の武器を装備してください。

		STAMEN_EQUIP_ALREADY_REBUILD = 80704,//既にこの武器で再編されています。

		STAMEN_EQUIP_EQUIPTOEQUIP = 80705,//装備武器の変更は再編で行ってください。
		/// <summary>
		/// This member has no text comment, unlike its neighbours in the 807xx block.
		/// </summary>
		STAMEN_EQUIP_GKSKILLIGNORE = 80706,

		STAMEN_EQUIP_NOWEQUIP = 80707,//すでに装備しています
	}
}
