/*
 * Turns a Lang key into display text for the current UI language, with optional string.Format
 * arguments filled in. The Singleton component holds the selected language in m_Language, and Init
 * sets it to Ja. The public Translate method switches on that language and delegates to a private
 * static table class. That class maps each key to a literal string, or to an empty string when the
 * key has no case. The looked-up text passes through ReplaceHTML before any placeholders are
 * filled, so the inserted argument values are not processed by ReplaceHTML.
 */
using UnityEngine;

namespace Soccer.Common{
	/// <summary>
	/// テキストマネージャ
	/// </summary>
	public class TextManager : Singleton<TextManager> {

		/// <summary>
		/// Supported UI languages. Ja is the only member, and its value 0 is also the default of an
		/// uninitialised Language field.
		/// </summary>
		public enum Language
		{
			Ja = 0,
		}

		/// <summary>
		/// Serialized so the value can be set in the inspector, but Init assigns Ja
		/// unconditionally, so whatever was serialized is replaced once Init has run.
		/// </summary>
		[SerializeField]
		Language m_Language;

		/// <summary>
		/// Japanese string table, reachable only through the outer Translate. Adding a language
		/// means adding a sibling class like this one and a matching case in the outer switch;
		/// otherwise that language yields empty text.
		/// </summary>
		static class Lang_Ja
		{
			/// <summary>
			/// Pure lookup with no state: each case returns a constant, except the disk cases,
			/// which build their text from the key's integer value. Placeholders such as {0} are
			/// left in place for the outer Translate to fill, so a caller must pass as many values
			/// as the highest placeholder index plus one.
			/// </summary>
			public static string Translate(Lang lang)
			{
				switch(lang)
				{
				// Entries mix several markup and line-break styles (<br />, \n, <color>, <size>,
				// [rrggbb]...[-], <col ...><colend>). When editing, keep the style already used by
				// other entries shown on the same screen.
				case Lang.ERROR_UNKNOWN: return "予期せぬエラーが発生しました";
				case Lang.ERROR_TIME_OUT: return "タイムアウトしました";
				case Lang.COMMON_ASSET_ERROR: return "エラーが発生しました<br />リトライしますか？<br /><br />お問い合わせ番号【{0}】";
				// This case has no statement of its own, so it falls through and shares the next
				// case's text; both keys produce the same message.
				case Lang.ERROR_NOT_REACHABLE: 
				case Lang.BESTHTTP_ERROR_NOT_REACHABLE:return "ネットワークに接続されていません";
				case Lang.FATAL_RETURN_TO_TITLE: return "エラーが発生しました<br />タイトルに戻ります";
				case Lang.COMMON_ERROR_MESSAGE_FORMAT: return "{0}<br /><br />お問い合わせ番号【{1}】";
				case Lang.COMMON_ERROR_MESSAGE_WITHOUT_INQUIRY_FORMAT: return "{0}";
				case Lang.COMMON_ERROR_MESSAGE_FORMAT_WITH_RETRY: return "{0}<br />リトライしますか？<br /><br />お問い合わせ番号【{1}】";
				case Lang.COMMON_ERROR_MESSAGE_WITHOUT_INQUIRY_FORMAT_WITH_RETRY: return "{0}<br />リトライしますか？";
				case Lang.COMMON_ASSET_PRELOADED: return "ダウンロードが完了しました";
				case Lang.TUTORIAL_MOVIE_SHOW_PUNICON: return "ぷにコンの操作説明を見ますか？";
				case Lang.TUTORIAL_MOVIE_ONCE_AGAIN: return "もう一度見ますか？";
				case Lang.COMMON_RESUME: return "再開します";
				case Lang.COMMON_FAILED_LOGIN: return "アカウント情報が不正です<br />一度セーブデータを消しますか？<br /><br />※ぷにコンサッカーアカウントを登録しておくと再度ログインできます";
				case Lang.COMMON_CONFIRM_CLEAR_CACHE : return "キャッシュを削除しますか？<br />リソースのロードが<br />もう一度行われます";
				case Lang.COMMON_GO_BACK_TITLE: return "タイトルに戻ります";
				case Lang.COMMON_REQUIRED_VERSION_UP: return "この先に進むためにはバージョンアップが必要です<br />バージョンアップしますか？";
				// Uses seven placeholders, {0} through {6}. Calling Translate with fewer than
				// seven values makes string.Format throw a FormatException, while extra values are
				// ignored.
				case Lang.ACCOUNT_INQUIRY_BODY : return "※以下は編集しないで、そのまま送信してください。<br /><br /> 1. 「設定されている名前と現在の話数」<br />{0}, {1}<br /><br /> 2. 「登録メールアドレス」<br />{2}<br /><br />3. 「秘密の質問と質問の答え」<br />{3}<br />{4}<br /><br />{5}<br />{6}";
				case Lang.ACCOUNT_INQUIRY_SUBJECT : return "ぷにコンサッカー【ログイン】";
				case Lang.ACCOUNT_INQUIRY_ADDRESS : return "support@mail.example";
				case Lang.ACCOUNT_INQUIRY_ACCOUNT_TYPE: return "アカウントの種類を選択してください";
				case Lang.ACCOUNT_INQUIRY_NAME: return "名前を入力してください";
				case Lang.ACCOUNT_INQUIRY_LEVEL: return "現在の話数を入力してください";
				case Lang.ACCOUNT_INQUIRY_EMAIL: return "メールアドレスを入力してください";
				case Lang.ACCOUNT_INQUIRY_SECRET_TYPE: return "登録時の秘密の質問を入力してください";
				case Lang.ACCOUNT_INQUIRY_SECRET_ANSWER: return "秘密の質問の答えを入力してください";
				case Lang.WEB_SOCKET_HEARTBEAT_TIMEOUT: return "通信がタイムアウトしました<br />競技を中断します";
				case Lang.WEB_SOCKET_ERROR_OCCURRED: return "ネットワークエラーが発生しました<br />競技を中断します";
				case Lang.COMMON_CONFIRM_APPLICATION_QUIT: return "ぷにコンサッカー <br />を終了しますか？";
				case Lang.COMMON_CONFIRM_GO_BACK_TITLE: return "タイトルへ戻りますか？";
				case Lang.COMMON_APPLICATION_QUIT: return "ぷにコンサッカー <br />を終了します";
				case Lang.ACCOUNT_SELECT_GOOGLE_ACCOUNT: return "Googleアカウントを選択";
				case Lang.WEB_SOCKET_NETWORK_ERROR_WITH_RETRY: return "通信に失敗しました<br />リトライしますか？";
				// The Google variant of the inquiry body uses only {0} through {4}, five values,
				// because the secret question section is absent.
				case Lang.ACCOUNT_INQUIRY_BODY_GOOGLE : return "※以下は編集しないで、そのまま送信してください。<br /><br /> 1. 「設定されている名前と現在の話数」<br />{0}, {1}<br /><br /> 2. 「登録メールアドレス」<br />{2}<br /><br />{3}<br />{4}";
				case Lang.NOT_ENOUGH_DIA: return "Ｊダイヤが足りません<br />購入しますか？" ;
				case Lang.NOT_GOLD_PASSWORD: return "パスワードを入力してください" ;
				case Lang.TUTORIAL_SKIP_TRAINING: return "基本練習をキャンセルして\n試合に進みますか？\n\n<size=24>基本練習は後でプレイ可能です</size>" ;
				case Lang.TUTORIAL_SKIP_MATCH: return "練習試合をキャンセルしますか？" ;
				case Lang.TUTORIAL_SKIP_TRAINING_AFTER: return "基本練習をキャンセルします\nよろしいですか？" ;
				case Lang.TUTORIAL_SKIP_TAPPASS: return "\nタップパス練習をキャンセルして\n先に進みますか？\n\n<size=24><color=#ff0000ff>※注意※\nキャンセルしてもタップパスは\n今後使用可能になりますが\n練習を最後までプレイすることを\n推奨します</color></size>" ;
				// The inquiry number is built here by concatenation from the enum's own integer
				// value, not through a placeholder, so callers pass no value for it. DISK_FULL and
				// DISK_NO_ACCESS share the wording but show different numbers because their enum
				// values differ.
				case Lang.DISK_FULL: return "エラーが発生しました<br />リトライしますか？<br /><br />お問い合わせ番号【" + (int)lang + "】" ;
				case Lang.DISK_NO_ACCESS: return "エラーが発生しました<br />リトライしますか？<br /><br />お問い合わせ番号【" + (int)lang + "】" ;
				case Lang.HTTP_BASE: return "アプリケーションでエラーが発生しました<br />時間をおいてアクセスしてください" ;
				case Lang.HTTP_BAD_REQUEST: return "リクエストが不正です" ;
				case Lang.HTTP_UNAUTHORIZED: return "認証が必要です" ;
				case Lang.HTTP_FORBIDDEN: return "アクセス権がありません" ;
				case Lang.HTTP_NOT_FOUND: return "接続先が見つかりませんでした" ;
				case Lang.HTTP_INTERNAL_SERVER_ERROR: return "アプリケーションでエラーが発生しました<br />時間をおいてアクセスしてください" ;
				case Lang.ACCOUNT_INPUT_APPEAL_COMMENT: return "アピールコメントを入力してください" ;
				case Lang.ACCOUNT_INPUT_BIRTH: return "生年月を入力してください" ;
				case Lang.ACCOUNT_CONFIRM_INPUT_APPEAL_COMMENT: return "コメントを編集します<br />よろしいですか？<br /><br />[ff0000]※コメントは、運営によって内容を確認させていただく場合がございます" ;
				case Lang.ACCOUNT_INPUT_BIRTH_YEAR: return "年が不正です" ;
				case Lang.ACCOUNT_INPUT_BIRTH_MONTH: return "月が不正です" ;
				case Lang.INGAME_NO_BATTLE_DATA: return "データの取得に失敗しました<br />タイトルに戻ります" ;
				case Lang.SETTING_CONFIRM_INPUT_BIRTH_FORMAT: return "{0}年{1}月生まれ<br />でよろしいですか？<br />一度登録すると変更ができません" ;
				case Lang.SETTING_CANNOT_PURCHASE_GOLD: return "13歳未満の人は課金することができません" ;
				case Lang.GOLD_PURCHASE_COMPLETE_FORMAT: return "Ｊダイヤ{0}個の購入が完了しました" ;
				case Lang.REGIST_NO_NAME: return "名前を入力してください" ;
				case Lang.FRIEND_SEARCH_INVITE_TITLE: return "招待コード" ;
				case Lang.FRIEND_SEARCH_INVITE_MESSAGE: return "検索したいユーザーの<br />招待コードを入力してください" ;
				case Lang.FRIEND_SEARCH_NAME_TITLE: return "名前検索" ;
				case Lang.FRIEND_SEARCH_NAME_MESSAGE: return "ユーザー名を入力してください" ;
				case Lang.GACHA_CONFIRM_AGAIN_BY_TICKET_FORMAT: return "ガチャチケット【{0}】を1枚使用して<br />もう一度ガチャをひきますか？" ;
				case Lang.GACHA_CONFIRM_AGAIN_SINGLE_BY_GOLD_FORMAT: return "<color=red>Ｊダイヤ{0}個</color>で<br />もう一度ガチャをひきますか？" ;
				case Lang.GACHA_CONFIRM_BY_TICKET_FORMAT: return "ガチャチケット【{0}】を1枚使用して<br />ガチャをひきますか？" ;
				case Lang.GACHA_CONFIRM_BY_SINGLE_GOLD_FORMAT: return "[ff0000]Ｊダイヤ{0}個[-]で<br />ガチャをひきますか？" ;
				case Lang.GACHA_CONFIR_GOLD_TITLE: return "ガチャ確認" ;
				// {0:#,0} inserts group separators and drops decimals, so 12345 becomes "12,345個"
				// in a culture that groups with commas. The separator follows the current culture
				// because string.Format is called without a provider.
				case Lang.COMMON_POSSESSION_FORMAT: return "{0:#,0}個" ;
				case Lang.ACHIEVEMENT_LOGIN_GOOGLE_TITLE: return "Google Play ゲームにログイン" ;
				case Lang.ACHIEVEMENT_LOGIN_GOOGLE_MESSAGE: return "実績を確認するには<br />Google Play ゲームにログインする必要があります<br /><br />ログインしますか？" ;
				case Lang.GACHA_ERROR_SINGLE: return "ガチャは現在ご利用になれません<br />時間をあけてお試しください" ;
				case Lang.GACHA_ERROR_TEN: return "10連ガチャは現在ご利用になれません<br />時間をあけてお試しください" ;
				case Lang.GACHA_GACHA_DESCRIPTION_BODY: return "◇Ｊダイヤまたは指定するデジタルアイテムを投入して<br />　いただくことにより、「1回ガチャる」で1カード、<br />「10連+1ガチャる」で11カードが出現します。<br />◇★★、★★★、★★★★のいずれかのカードが出現します。<br />◇カードの出現確率は同一ではありません。<br />◇実施回数によって出現確率は変動しません。<br />◇既に所有しているカードと同一のカードが重複して出現<br />　した場合、出現したカードは<br />　『神樹のつぼみ』…（★★のカードの場合）<br />　『神樹の花』………（★★★のカードの場合）<br />　『神樹の果実』……（★★★★のカードの場合）<br />　に変わります。<br />◇出現する可能性のあるカードは、随時追加または削除<br />　されます。追加・削除を行う際は、サービス内で<br />　お知らせいたします。<br />◇お知らせなどサービス内でご紹介しているカードは<br />　あくまで一部のご紹介であり、当該カードが出現する<br />　ことを保証するものではありません。<br />◇ガチャから出現する★★★★カードは<br />　「カード交換所」にて確認できます。" ;
				case Lang.GACHA_GACHA_DESCRIPTION_TITLE: return " <ガチャ説明>" ;
				case Lang.ACCOUNT_INVITE_DESCRIPTION: return "[ffff00]≪友達招待の期限≫<br />2015年7月6日(月)15:59まで<br />・上記期間までにシリアルが入力されていれば、<br />　招待条件の達成は上記期間以降でも有効です[-]<br /><br /><<友達招待のルール>><br />・招待コードを友達に教えよう！<br />・友達がぷにコンサッカー を始めたら<br />　招待コードを入力してもらおう！<br />・友達が試合を第1章の第2話が開放される所まで<br />　クリアすると、招待した人、された人に<br />　コイン10個をプレゼント！<br />・友達は最大で20人まで招待できるよ!<br /><br /><<注意事項>><br />以下の場合、友達招待時の特典を<br />受け取ることができませんのでご注意ください。<br />・招待コードを間違えて入力している<br />・招待した相手が試合を<br />　第1章の第2話まで開放していない<br />・その端末で既に招待を受けている<br />・招待した側、もしくは招待された側が、<br />　Wi-Fi専用端末、電話機能のない端末である<br />・招待人数が上限に達している" ;
				case Lang.ACCOUNT_INVITE_EMAIL: return "友達にぷにコンサッカーを紹介して、このコードを入力してもらいましょう！<br />友達がこのコードを入力すると、あなたと友達に特典が追加されます！<br />友達招待キャンペーンは7月6日(月)15:59まで！<br /><br />招待コード：{0}<br />android版<br />{1}" ;
				case Lang.ACCOUNT_INVITE_LINE: return "ぷにコンサッカーを一緒に楽しもう！<br />友達招待キャンペーンは7月6日(月)15:59まで！<br /><br />招待コード：{0}<br />android版<br />{1}" ;
				case Lang.ACCOUNT_INVITE_TWITTER: return "ぷにコンサッカーを一緒に楽しもう！<br />友達招待キャンペーンは7月6日(月)15:59まで！<br /><br />招待コード：{0}<br />android版<br />{1}" ;
				case Lang.ACCOUNT_INVITE_EMAIL_IOS: return "{0}<br />iOS版<br />{1}" ;
				case Lang.ACCOUNT_INVITE_LINE_IOS: return "{0}<br />iOS版<br />{1}" ;
				case Lang.ACCOUNT_INVITE_TWITTER_IOS: return "{0}<br />iOS版<br />{1}<br />#サッカー" ;
				case Lang.ACCOUNT_INVITE_TWITTER_ANDROID: return "#サッカー" ;
				case Lang.ACCOUNT_INVITE_HEAD_MESSAGE: return "1人招待するごとに<br />コイン[FFFF00]{0}[-]個がもらえるよ！" ;
				case Lang.COMMON_GOLD_NAME: return "Ｊダイヤ" ;
				case Lang.COMMON_AMOUNT_FORMAT: return "{0:#,0}個" ;
				// Same grouping format with a yen sign in front; for example, 1200 becomes
				// "¥1,200".
				case Lang.COMMON_GOLD_PRICE_FORMAT: return "¥{0:#,0}" ;
				case Lang.STOPPER_TITLE: return "使いすぎストッパー" ;
				case Lang.STOPPER_CONFIRM: return "使いすぎストッパーが<br />動作しました<br /><br />購入を続けますか？" ;
				case Lang.FRIEND_CONFIRM_CHECK_AGE: return "年齢認証を行います<br />生年月の入力をお願い致します<br /><br />なお、ご登録は一度のみとなり<br />次回以降の入力は不要です" ;
				case Lang.FRIEND_CANNOT_USE_MESSAGE_BELOW_THIRTEEN: return "13歳未満の人は<br />メッセージ機能を利用することができません" ;
				case Lang.COMMON_NONE: return "なし" ;
				case Lang.GACHA_CONFIRM_BY_TEN_GOLD_FORMAT: return "[ff0000]Ｊダイヤ{0}個[-]で<br />10連ガチャをひきますか？" ;
				case Lang.GACHA_CONFIRM_AGAIN_TEN_BY_GOLD_FORMAT: return "[ff0000]Ｊダイヤ{0}個[-]で<br />もう一度10連ガチャをひきますか？" ;
				case Lang.MESSAGE_REQUIRED_INPUT : return "メッセージを入力してください";
				case Lang.MESSAGE_CONFIRM_SEND : return "メッセージを送信しますか？";
				case Lang.MENU_NAME_CHANGE_TITLE: return "名前変更" ;
				case Lang.MENU_NAME_CHANGE_BODY: return "名前を入力" ;
				case Lang.MENU_ERROR_OVER_APPEAL_COMMENT: return "コメントは最大30文字です" ;
				case Lang.MENU_ERROR_COMMENT_EMPTY: return "コメントを入力してください" ;
				case Lang.OPINION_ERROR_EMPTY: return "ご意見を書き込んでください" ;
				case Lang.FRIEND_CAPTION_FORROW: return "フォローリスト" ;
				case Lang.FRIEND_CAPTION_FORROWER: return "フォロワーリスト" ;
				case Lang.FRIEND_CAPTION_SEARCH: return "フレンド検索" ;
				case Lang.FRIEND_NOTFOUND_FORROW: return "あなたがフォローしているユーザーがいません" ;
				case Lang.FRIEND_NOTFOUND_FORROWER: return "あなたをフォローしているユーザーがいません" ;
				case Lang.FRIEND_NOTFOUND_SEARCH: return "ユーザーがみつかりませんでした" ;
				case Lang.FRIEND_CAPTION_SEARCH_CLUBNAME: return "探したいクラブ名を入力して下さい" ;
				case Lang.FRIEND_CAPTION_SEARCH_USERNAME: return "探したいユーザー名を入力して下さい" ;
				case Lang.ITEM_BUY_COMPLETE : return "アイテムを購入しました" ;
				case Lang.COMMON_MONNEY_NAME: return "ゴールド" ;
				case Lang.COMMON_SPIRIT_NAME: return "スピリッツ" ;
				case Lang.TEAM_SET_ON_FAVORITE: return "お気に入りしました" ;
				case Lang.TEAM_SET_OFF_FAVORITE: return "お気に入りを外しました" ;
				case Lang.GOLD_PRODUCT_CHANGED: return "商品情報が更新されたため再読込します" ;
				case Lang.NOT_REACH_TO_TOWNLEVEL: return "タウンは\nまだ開放されていません\n\nツアーを進めていくことで\n開放されます" ;
				case Lang.NOT_REACH_TO_GRANDPRIXLEVEL: return "グランプリは\nまだ開放されていません\n\nツアーを進めていくことで\n開放されます" ;
				case Lang.GOLD_PURCHASE_FAILED_FORMAT: return "Ｊダイヤの購入に失敗しました" ;
				case Lang.GACHA_CONFIRM_TICKET: return "ガチャチケットを使って\nガチャを引きますか？\n(所持ガチャチケット:{0}枚)" ;
				// Two placeholders: {0} is the diamond count and {1} is the name of what is being
				// drawn, so the arguments go in that order.
				case Lang.GACHA_CONFIRM_DIA: return "<color=red>Ｊダイヤ{0}個</color>で\n{1}を引きますか？" ;
				// {0:0} and {1:0} round to whole numbers, so 3.6 owned and 10 needed renders as 4
				// and 10.
				case Lang.GACHA_BUY_DIA_CHECK: return "Ｊダイヤが不足しています\n所持数：{0:0}個(必要数：{1:0} 個)\nＪダイヤを購入しますか？" ;
				case Lang.TOWN_BUILD_COMPLETE: return "建物が完成しました！" ;
				case Lang.TOWN_BUILD_LEVELUP: return "レベルアップしました！" ;
				// Begins with a particle and has no subject, so it only reads correctly after text
				// that supplies one. TOWN_COMBINATION_KEEP and TOWN_CONFIRM_PIKUP are built the
				// same way.
				case Lang.TOWN_POWER_UP_MSG: return "がアップしました" ;
				case Lang.TOWN_USE_DIA_MSG: return "Ｊダイヤを使って\n今すぐ完成させます\nよろしいですか？" ;
				case Lang.TOWN_BUILD_DONE: return "建設が完了しています" ;
				case Lang.TOWN_ERROR_NO_ITEM: return "建設に必要なアイテムが足りません" ;
				case Lang.TOWN_ERROR_NO_MONEY: return "建設に必要なゴールドが足りません" ;
				case Lang.TOWN_ERROR_NO_DIA: return "Ｊダイヤが足りません" ;
				case Lang.TOWN_ERROR_NO_KOUJI_NUM: return "クレーンが不足しています" ;
				// {0} is the club level required, shown after "Lv"; passing 5 renders "Lv5".
				case Lang.TOWN_ERROR_NO_CLUB_LEVEL: return "建物のレベルアップに必要な\nクラブレベル（Lv{0}）\nに到達していません" ;
				case Lang.TOWN_ERROR_BUILD_LEVEL_MAX: return "レベルが最大です！" ;
				case Lang.TOWN_BUILD_CANCEL: return "建設をキャンセルします\n建設に使用した資金や資材は\n戻りません\n建設をキャンセルしますか？" ;
				case Lang.TOWN_ADD_KOUJI: return "クレーンが増えました";
				case Lang.TOWN_CONFIRM_ADD_KOUJI: return "Ｊダイヤを{0:0}個消費して\nクレーンを追加します\nよろしいですか？" ;
				case Lang.TOWN_CONFIRM_ADD_KOUJI_MBOX: return "Ｊダイヤを消費して\nクレーンを追加します\nよろしいですか？" ;
				case Lang.TOWN_CONFIRM_PIKUP: return "\n\n倉庫にしまいます\nよろしいですか？" ;
				case Lang.TOWN_KEEP_COUNT: return "保管数" ;
				case Lang.TOWN_UNDER_CONSTRUCTION: return "建設中" ;
				case Lang.TOWN_COMBINATION_MSG: return "施設を合成します\nよろしいですか？\n<color=red>※合成した施設は元に戻せません</color>" ;
				case Lang.TOWN_COMBINATION_KEEP: return "\nは倉庫へ送られました" ;
				case Lang.QUEST_EVENT_TIME_LIMITATION: return "期間限定" ;
				case Lang.MENU_PRESENT_ACCEPT_ADDING_CARDS: return "新しい選手が加わったため\nデータを取得します" ;
				case Lang.MENU_PRESENT_ACCEPT_ADDING_BUILDING: return "倉庫に新しい建物が追加されたため\nデータを取得します" ;
				case Lang.MENU_PRESENT_ACCEPT_ADDING_CARDS_QUEST: return "新しい選手が加わったため\nデータを取得します\nクエスト画面に戻ります" ;
				case Lang.MENU_PRESENT_ACCEPT_ADDING_CARDS_LEAGUE: return "新しい選手が加わったため\nデータを取得します\nグランプリのトップ画面に戻ります" ;
				// The placeholders appear out of order in the text: {1} is the diamond price and
				// comes first, while {0} is the item name and comes later. The first argument
				// passed to Translate is therefore the item name.
				case Lang.MENU_ITEM_BUY_MESSAGE_MAIN: return "<color=red>Ｊダイヤ{1}個</color>で\n{0}を購入します\nよろしいですか？" ;
				case Lang.MENU_ITEM_BUY_MESSAGE_SUB: return "<color=red><size=24>※購入完了と同時に\nプランの効果は発動します</size></color>" ;
				// Takes three values in this order: diamond cost, boost duration in minutes, and
				// percentage bonus.
				case Lang.MENU_BOOST_BUY_MESSAGE_MAIN: return "<color=red>Ｊダイヤ{0}個</color>で\nグランプリポイントブースト\n{1}分+{2}%を購入します\nよろしいですか？" ;
				case Lang.COMMON_OFFENSE_NAME: return "オフェンス" ;
				case Lang.COMMON_DEFENSE_NAME: return "ディフェンス" ;
				case Lang.COMMON_TECHNIQUE_NAME: return "テクニック" ;
				case Lang.COMMON_SPEED_NAME: return "スピード" ;
				case Lang.COMMON_STAMINA_NAME: return "スタミナ" ;
				case Lang.COMMON_FOLLOW_UP_NAME: return "フォロー数" ;
				case Lang.COMMON_PERSON_UP_NAME: return "選手保有数" ;
				case Lang.COMMON_ADD_MONEY_NAME: return "ゴールド獲得量" ;
				case Lang.COMMON_POWER_NAME: return "パワー" ;
				case Lang.COMMON_ADD_MONE_MAX_NAME: return "ゴールド貯蓄量" ;
				case Lang.COMMON_NIJI1_NAME: return "虹の結晶";
				case Lang.COMMON_NIJI2_NAME: return "虹のハイ結晶";
				case Lang.COMMON_NIJI3_NAME: return "虹のスター結晶";
				case Lang.COMMON_NIJI4_NAME: return "虹のクラウン結晶";
				case Lang.TRAINING_BY_DIA : return "<color=red>Ｊダイヤ{0}個</color>で\nこの能力を成長させますか？";
				case Lang.TRAINING_BY_CRYSTAL : return "この能力を成長させますか？";
				// TRAINING_CRYSTAL_NEEDCOUNT differs from this entry only by a leading "x". Both
				// group digits the same way.
				case Lang.TRAINING_SPIRITS_NEEDCOUNT : return "{0:#,0}";
				case Lang.TRAINING_CRYSTAL_NEEDCOUNT : return "x{0:#,0}";
				case Lang.TRAINING_SPIRITS_HAVECOUNT : return "所持:{0}";
				// Same text as the entry above, wrapped in a red color tag, so the caller picks
				// this key to highlight the count.
				case Lang.TRAINING_SPIRITS_HAVECOUNT_OVER : return "<color=red>所持:{0}</color>";
				case Lang.TRAINING_ABILITY_UNOPEN_NEED_OFFENSE : return "未開放(オフェンスLv.{0}で開放)";
				case Lang.TRAINING_ABILITY_UNOPEN_NEED_DEFENSE : return "未開放(ディフェンスLv.{0}で開放)";
				case Lang.TRAINING_ABILITY_UNOPEN_NEED_TECHNIQUE : return "未開放(テクニックLv.{0}で開放)";
				case Lang.TRAINING_ABILITY_UNOPEN_NEED_POWER : return "未開放(パワーLv.{0}で開放)";
				case Lang.TRAINING_ABILITY_UNOPEN_NEED_SPEED : return "未開放(スピードLv.{0}で開放)";
				case Lang.TRAINING_ABILITY_UNOPEN_NEED_STAMINA : return "未開放(スタミナLv.{0}で開放)";
				case Lang.COMMON_HINT_STAR :return "スタメンようこそ";
				case Lang.COMMON_HINT_TOUR : return "ツアーようこそ";
				case Lang.COMMON_HINT_TOWN : return "タウンようこそ";
				case Lang.COMMON_HINT_LEAGUE : return "リーグようこそ";
				case Lang.COMMON_HINT_GACHA : return "ガチャようこそ";
				case Lang.REGIST_NAME_LENGTH_ZERO : return "入力欄が空欄です";
				// The limits written in these messages (2 to 8 for user names, 2 to 12 for club
				// names) are plain text only. Changing the actual length checks means updating
				// these strings by hand.
				case Lang.REGIST_NAME_LENGTH_LOW : return "名前が短すぎます\n2文字以上で入力してください";
				case Lang.REGIST_NAME_LENGTH_OVER : return "名前が長すぎます\n8文字以内で入力してください";
				case Lang.REGIST_NAME_NEED_CHECK_KIYAKU : return "利用規約に同意いただけないと\nゲームを開始できません";
				case Lang.REGIST_NAME_REGISTERD : return "<col #ff0000ff>{0}<colend>さんですね！\nステキな名前ですね！";
				case Lang.REGIST_CLUBNAME_CAPTION : return "クラブ名変更";
				case Lang.REGIST_CLUBNAME_LENGTH_ZERO : return "入力欄が空欄です";
				case Lang.REGIST_CLUBNAME_LENGTH_LOW : return "名前が短すぎます\n2文字以上で入力してください";
				case Lang.REGIST_CLUBNAME_LENGTH_OVER : return "名前が長すぎます\n12文字以内で入力してください";
				case Lang.REGIST_REGISTCLUB_CONFIRM : return "クラブの登録を完了します\nよろしいですか？";
				case Lang.REGIST_REGISTCLUB_BACK : return "<size=29>クラブタイプを\n選択する画面へ戻ります\n（変更した内容はリセットされます）\n\nよろしいですか？</size>";
				case Lang.REGIST_2016_CLUBSELECT_BACK :	return "<size=29>クラブタイプの\n継続確認画面へ戻ります\n（変更した内容はリセットされます）\n\nよろしいですか？</size>";
				case Lang.REGIST_2016_CLUBSELECT_WARNING : return	"2016シーズンでも\n現在のクラブタイプで\n継続しますか？\n\n<size=22>※継続しない場合、2016シーズンの\nJ1とJ2のクラブから選択可能です。</size>\n<color=red><size=22>※クラブ登録時の確認画面で\nこの画面に戻ることが出来ます。</size></color>";
				case Lang.REGIST_TITLELABEL_REGISTUSERNAME : return "ユーザー名登録";
				case Lang.REGIST_TITLELABEL_SELECTCLUBTYPE : return "クラブタイプ選択";
				case Lang.REGIST_TITLELABEL_SELECTPLAYERS : return "獲得選手選択";
				case Lang.REGIST_TITLELABEL_REGISTCLUB : return "クラブ登録";
				case Lang.INGAMETUTORIAL_TUTO_CAPTION_MOVE : return "スライドでボールを取ろう！";
				case Lang.INGAMETUTORIAL_TUTO_CAPTION_KICK : return "フリックでキックしよう！";
				case Lang.INGAMETUTORIAL_TUTO_CAPTION_SHOOT : return "フリックでシュートだ！";
				case Lang.INGAMETUTORIAL_TUTO_CAPTION_SKILL : return "敵に近づいてスキルを発動しよう！";
                case Lang.INGAMETUTORIAL_TUTO_CAPTION_SHORTFLICK : return "弱フリックで抑えたキックだ！";
                case Lang.INGAMETUTORIAL_TUTO_CAPTION_LONGFLICK : return "強フリックで強めのキックだ！";

				case Lang.STAMEN_DECKCOPY_CONFIRM:		return "{0}\u3000に\u3000{1}\nをコピーしますか？";
                // Two different keys return identical text here, so a caller cannot tell them
                // apart by the string.
                case Lang.STAMEN_CHANGEPLAYER_OFFMASK_ALREADY_STAMEN:	return "デッキ登録中";
                case Lang.STAMEN_CHANGEPLAYER_OFFMASK_ALREADY_PERSON:	return "デッキ登録中";
		        case Lang.STAMEN_CHANGEPLAYER_OFFMASK_EQUIPPED:	return "覚醒セット中";
                case Lang.STAMEN_CHANGEPLAYER_OFFMASK_STAMEN_GK:	return "GKはGKとのみ交代可能";
				case Lang.STAMEN_PLAYERDETAIL_ABILITY_UNOPEN:	return "未開放";
				case Lang.STAMEN_PLAYERDETAIL_ABILITY_OPEN_NUM:	return "開放数 {0}/{1}";
				case Lang.STAMEN_PLAYERDETAIL_VERSION:	return "({0})";
				case Lang.STAMEN_PLAYERDETAIL_FRIEND_HAVE:	return "<color=#00BFFF>所持</color>";
				case Lang.STAMEN_PLAYERDETAIL_FRIEND_NONE:	return "<color=#FF0000>未所持</color>";
				case Lang.STAMEN_EQUIP_LASTGKEQUIP:	return "セットできません\nGKはチームに一人以上必要です";
				case Lang.STAMEN_EQUIP_CANTBUILD:	return "残りの選手でデッキを\n編成できない為\nセットできません";
				case Lang.STAMEN_EQUIP_REBUILDTEAM:	return "セットした選手が含まれていた\nデッキは自動で再編成されますが\nよろしいですか";
				case Lang.STAMEN_EQUIP_REEQUIP:	return "選択した選手は\n他選手の覚醒にセットされていますが\n変更してよろしいですか";
				case Lang.STAMEN_EQUIP_ALREADY_REBUILD:	return "デッキは自動で再編成されました\n\nデータを取得します";
				case Lang.STAMEN_EQUIP_EQUIPTOEQUIP:	return "覚醒セット中の選手に\n選手のセットはできません。";
				case Lang.STAMEN_EQUIP_GKSKILLIGNORE:	return "キーパーのアクションスキルは\nフィールドプレーヤーでは\n発動できません";
				case Lang.STAMEN_EQUIP_NOWEQUIP:	return "覚醒セット中";
				}
				// Reached for any Lang value with no case above. The result is an empty string
				// rather than an exception, and formatting an empty string also yields an empty
				// string.
				return string.Empty;
			}
		}

		/// <summary>
		/// Read-only view of the language chosen in Init; only Ja can be returned.
		/// </summary>
		public Language CurrentLanguage { get { return m_Language; } }

		/// <summary>
		/// Adds nothing beyond the base Singleton teardown. The override is only a place for
		/// language-specific cleanup, and base.OnDestroy must keep being called.
		/// </summary>
		protected override void OnDestroy()
		{
			base.OnDestroy();
		}

		/// <summary>
		/// Runs the base Singleton initialisation first and then fixes the language. Translate
		/// depends on m_Language, so text requested before Init has run uses the field's current
		/// value.
		/// </summary>
		protected override void Init()
		{
			base.Init ();	

			// The device language is read into a local, but the selection below does not depend on
			// it.
			SystemLanguage language = Application.systemLanguage;

			// Japanese is chosen for every device regardless of the system language.
			m_Language = Language.Ja;
		}

		/// <summary>
		/// values is a params array, so calling with only a key gives an empty array, and the raw
		/// text, braces included, is returned unformatted. For example,
		/// Translate(Lang.COMMON_ERROR_MESSAGE_FORMAT, "msg", 42) fills {0} and {1} and returns
		/// "msg&lt;br /&gt;&lt;br /&gt;お問い合わせ番号【42】", after ReplaceHTML has already run on the
		/// template.
		/// </summary>
		public string Translate(Lang lang, params object[] values)
		{
			// The key is converted to int and back to Lang before the lookup; the round trip
			// leaves the value unchanged.
			int lang_num = (int)lang;
			// Stays empty if m_Language matches no case below, so an unsupported language yields
			// empty text instead of an error.
			string result = string.Empty;

			switch(m_Language)
			{
			case Language.Ja:
				// ReplaceHTML is applied to the template before formatting, so the argument values
				// inserted afterwards are not processed by it.
				result = Lang_Ja.Translate((Lang)lang_num).ReplaceHTML();
				break;
			}

			// Formatting happens only when at least one value is supplied, so templates with
			// literal braces can still be fetched raw. If a template names more placeholders than
			// values are given, string.Format throws a FormatException.
			if(values.Length > 0)
			{
				return string.Format(result, values);
			}

			// Returned as looked up, including any unfilled {n} placeholders, when no values were
			// passed.
			return result;
		}
	}

}
