namespace Soccer.Common
{
    /// <summary>
    /// Single stadium row; the short field names are the JSON keys, so renaming them breaks
    /// loading.
    /// </summary>
    public class StadiumModel : BaseModel
    {
        public Param result;

        [System.Serializable]
        public class Param : BaseParam
        {
			/// <summary>
			/// Short fields mirror JSON keys; the properties below give readable names over the
			/// same storage.
			/// </summary>
			public int i;									// スタジアムID
			public int lv;									// レベル
			public int smi;									// 球場モデルID
			public int bl;									// 背景(ロング)
			public int bml0;								// 背景(ミドルロング0)
			public int bml1;								// 背景(ミドルロング1)
			public int bms0;								// 背景(ミドルショート0)
			public int bms1;								// 背景(ミドルショート1)
			public int gi;									// ゴールID
			public int ht;									// ホームチーム
			public int at;									// アウェーチーム
			public int hst;									// ホーム側サポーターテクスチャID
			public int ast;									// アウェイ側サポーターテクスチャID
			/// <summary>
			/// Information board image path; may be absent in the data, so it can be null.
			/// </summary>
			public string ib;								// インフォメーションボード

			/// <summary>
			/// スタジアムID
			/// </summary>
			public int Id{ set{ this.i = value; } get{ return this.i; } }

			/// <summary>
			/// レベル
			/// </summary>
			public int Level{ set{ this.lv = value; } get{ return this.lv; } }

			/// <summary>
			/// 球場モデルID
			/// </summary>
			public int ModelId{ set{ this.smi = value; } get{ return this.smi; } }

			/// <summary>
			/// 背景(ロング)
			/// </summary>
			public int BackgroundLarge{ set{ this.bl = value; } get{ return this.bl; } }

			/// <summary>
			/// 背景(ミドルロング0)
			/// </summary>
			public int BackgroundMiddleLarge0{ set{ this.bml0 = value; } get{ return this.bml0; } }

			/// <summary>
			/// 背景(ミドルロング1)
			/// </summary>
			public int BackgroundMiddleLarge1{ set{ this.bml1 = value; } get{ return this.bml1; } }

			/// <summary>
			/// 背景(ミドルショート0)
			/// </summary>
			public int BackgroundMiddleSmall0{ set{ this.bms0 = value; } get{ return this.bms0; } }

			/// <summary>
			/// 背景(ミドルショート1)
			/// </summary>
			public int BackgroundMiddleSmall1{ set{ this.bms1 = value; } get{ return this.bms1; } }

			/// <summary>
			/// ゴールID
			/// </summary>
			public int GoalId{ set{ this.gi = value; } get{ return this.gi; } }

			/// <summary>
			/// ホームチーム
			/// </summary>
			public int HomeTeamId{ set{ this.ht = value; } get{ return this.ht; } }

			/// <summary>
			/// アウェーチーム
			/// </summary>
			public int AwayTeamId{ set{ this.at = value; } get{ return this.at; } }

			/// <summary>
			/// ホーム側サポーターテクスチャID
			/// </summary>
			public int HomeSupporterTextureId{ set{ this.hst = value; } get{ return this.hst; } }

			/// <summary>
			/// アウェイ側サポーターテクスチャID
			/// </summary>
			public int AwaySupporterTextureId{ set{ this.ast = value; } get{ return this.ast; } }

			/// <summary>
			/// インフォメーションボード
			/// </summary>
			public string ImageBoardPath{ set{ this.ib = value; } get{ return this.ib; } }

		}
	}
}
