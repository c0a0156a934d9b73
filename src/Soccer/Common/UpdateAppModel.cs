using UnityEngine;

namespace Soccer.Common
{
	/// <summary>
	/// Update notice from the server telling the client whether and how to prompt an update.
	/// </summary>
	public class UpdateAppModel : BaseModel
	{
		[System.Serializable]
		public new class Param : BaseParam
		{
			public int st;		// ステータス( StatusType )
			public int vt;		// 表示タイプ( ViewType )
			public string mu;	// マーケットURL
			public string msg;	// メッセージ
			public string nu;	// おしらせURL

			/// <summary>
			/// ステータス( StatusType )
			/// </summary>
			public StatusType StatusType
			{
				// Raw ints are cast without checks, so unknown values pass through as undefined
				// enum members.
				get { return (StatusType)this.st; }
			}

			/// <summary>
			/// 表示タイプ( ViewType )
			/// </summary>
			public ViewType ViewType
			{
				get { return (ViewType)this.vt; }
			}

			/// <summary>
			/// マーケットURL
			/// </summary>
			public string MarketURL
			{
				get { return this.mu; }
			}

			/// <summary>
			/// メッセージ
			/// </summary>
			public string Message
			{
				get { return this.msg; }
			}

			/// <summary>
			/// おしらせURL
			/// </summary>
			public string NoURL
			{
				get { return this.nu; }
			}
		}


		/// <summary>
		/// ステータスタイプ
		/// </summary>
		public enum StatusType
		{
			/// <summary>強制アップデート</summary>
			Force = 0,
			/// <summary>推奨アップデート</summary>
			Recommend = 1,

		}


		/// <summary>
		/// 表示タイプ
		/// </summary>
		public enum ViewType
		{
			/// <summary>OK</summary>
			OK = 1,
			/// <summary>YesNo</summary>
			YesNo = 2,

		}
	}
}
