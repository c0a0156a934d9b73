using UnityEngine;

namespace Soccer.Network
{
	/// <summary>
	/// ErrorCode
	/// </summary>
	public enum Error
	{
		/// <summary>
		/// Codes are grouped into numeric bands. Custom codes run from 1 to 9999, custom warnings
		/// from 10000 to 99999, and fixed client errors start at 100000.
		/// </summary>
		None                    = 0,
		Success                 = None,	///< 成功
		CustomMin               = 1,		///< カスタマイズdefinedの最小値
		/// <summary>
		/// This value lies inside the custom band of 1 to 9999, so codes from 9000 to 9999 are
		/// still custom codes.
		/// </summary>
		CustomRequireReloadMin  = 9000,
		CustomMax               = 9999,		///< カスタマイズdefinedの最大値
		CustomWarningMin        = 10000,	///< カスタマイズ警告の最小値
		/// <summary>
		/// This value lies inside the warning band of 10000 to 99999.
		/// </summary>
		CustomWarningNothingDo  = 99900,	///< 警告表示のみブロックなし
		CustomWarningMax        = 99999,	///< カスタマイズ警告の最大値
		Unknown                 = 100000,	///< 原因不明
		TimeOut                 = 100001,	///< タイムアウト

		/// <summary>
		/// Fixed client errors are grouped by thousands: 101xxx request, 102xxx decode, 105xxx
		/// asset, 107xxx crypto, 109xxx debug.
		/// </summary>
		InvalidURL              = 101001,	///< URLが間違ってる
		NullRequest             = 101002,	///< リクエストがヌル
		NotReachable            = 101003,	///< 通信環境がありません
		DecodeFailed            = 102001,	///< ファイルデコード失敗
		EmptyRecord             = 102002,	///< レコードが0件

		AssetNotFound           = 105001,	///< 指定のアセットなし
		AssetLoadFailed         = 105002,	///< アセットロード失敗
		AssetLoadCancel         = 105003,	///< アセットロードキャンセル

		DecryptFailed           = 107001,	///< 復号化失敗
		DecryptResponceIsNull   = 107002,	///< 復号したレスポンスがnull
		DecryptFailedByDefaultKey = 107003,	///< デフォルトキーの復号化
		UncompressFailed        = 107011,	///< 解凍失敗
		SignatureIsNull         = 107021,	///< 署名がnull
		VerifySignatureFailed   = 107022,	///< 署名検証失敗
		InvalidSignature        = 107023,	///< 署名が無効

		DebugForceError         = 109001, ///< デバッグ強制エラー

		/// <summary>
		/// These two bases sit above every fixed code, so they cannot collide with the 1xxxxx
		/// values.
		/// </summary>
		DetectHttpError         = 200000,
		DetectAssetHttpError    = 300000,
	}
}
