/*
 * Describes a popup by its view type, message, title, image URL, follow-up message and the URLs
 * tied to yes and no, with read-only properties over short fields.
 */
using System;
using UnityEngine;

namespace Soccer.Common
{
    /// <summary>
    /// ポップアップモデル
    /// </summary>
    public class PopupModel : BaseModel
    {
        [System.Serializable]
        public new class Param : BaseParam
        {
            /// <summary>ビュータイプ(ViewType)</summary>
			public int vt;
            /// <summary>メッセージ</summary>
            public string m;
			/// <summary>はいを押した場合URL</summary>
			public string yu;
			/// <summary>いいえを押した場合URL</summary>
			public string nu;
            /// <summary>タイトル</summary>
            public string t;
            /// <summary>画像URL</summary>
            public string iu;
			/// <summary>決定後メッセージ</summary>
			public string am;

			/// <summary>
			/// Cast without validation, so a vt of 1 gives OK, 2 gives YesNo, and any other number
			/// yields an unnamed ViewType value.
			/// </summary>
			public ViewType ViewType { get { return (ViewType)this.vt; } }
			public string Message { get { return this.m; } }
			public string YesURL { get { return this.yu; } }
			public string NoURL { get { return this.nu; } }
            public string Title { get { return this.t; } }
            public string ImageURL { get { return this.iu; } }
			public string AfterMessage { get { return this.am; } }

        }

        /// <summary>
        /// ビュータイプ
        /// </summary>
        public enum ViewType
        {
		    /// <summary>
		    /// These numbers are what vt is cast into, so renumbering them changes how stored vt
		    /// values map to view types.
		    /// </summary>
		    OK = 1,
		    YesNo = 2
        }
    }
}
