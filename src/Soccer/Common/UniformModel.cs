using UnityEngine;

namespace Soccer.Common
{
	/// <summary>
	/// Apply converts the hex colors and builds the UV mapping data after base loading.
	/// </summary>
	public class UniformModel : UniformModelAbstract
	{
		public Param result;

		public override void Apply()
		{
			base.Apply();
			// result must be set first; SetExtParams reads the fields filled by base.Apply.
			result.SetExtParams();
		}


		/// <summary>
		/// 名前、背番号展開UV情報
		/// </summary>
		[System.Serializable]
		public class UniformMappingData
		{
			/// <summary>
			/// X方向開始UV位置（ピクセル）
			/// </summary>
			public float su;
			/// <summary>
			/// Y方向開始UV位置（ピクセル）
			/// </summary>
			public float sv;
			/// <summary>
			/// X方向終了UV位置（ピクセル）
			/// </summary>
			public float eu;
			/// <summary>
			/// Y方向終了UV位置（ピクセル）
			/// </summary>
			public float ev;
			/// <summary>
			/// マッピング反転フラグ
			/// </summary>
			public int rev;
			/// <summary>
			/// カラー情報
			/// </summary>
			public Color col;

			/// <summary>
			/// コンストラクタ
			/// </summary>
			/// <param name="su">X方向開始UV位置（ピクセル）</param>
			/// <param name="sv">Y方向開始UV位置（ピクセル）</param>
			/// <param name="eu">X方向終了UV位置（ピクセル）</param>
			/// <param name="ev">Y方向終了UV位置（ピクセル）</param>
			/// <param name="rev">マッピング反転フラグ</param>
			/// <param name="col">カラー情報</param>
			public UniformMappingData( float su, float sv, float eu, float ev, int rev, Color col )
			{
				this.su = su;
				this.sv = sv;
				this.eu = eu;
				this.ev = ev;
				this.rev = rev;
				this.col = col;
			}
		}

		/// <summary>
		/// Converted colors and mapping data are derived, not loaded, so they stay empty until
		/// SetExtParams runs.
		/// </summary>
		[System.Serializable]
		public new class Param : UniformModelAbstract.Param
		{
			/// <summary>
			/// カラーコードを変換したUniform名用のカラー
			/// </summary>
			public Color nameColorConverted;
			/// <summary>
			/// カラーコードを変換したUniform背番号背用のカラー
			/// </summary>
			public Color numberBackrColorConverted;
			/// <summary>
			/// カラーコードを変換したUniform背番号胸用のカラー
			/// </summary>
			public Color numberChestColorConverted;
			/// <summary>
			/// カラーコードを変換したUniform背番号足用のカラー
			/// </summary>
			public Color numberLegColorConverted;

			/// <summary>
			/// Uniform名用　展開UV情報
			/// </summary>
			public UniformMappingData name;
			/// <summary>
			/// Uniform背番号背用　展開UV情報
			/// </summary>
			public UniformMappingData num_back;
			/// <summary>
			/// Uniform背番号胸用　展開UV情報
			/// </summary>
			public UniformMappingData num_chest;
			/// <summary>
			/// Uniform背番号足用　展開UV情報
			/// </summary>
			public UniformMappingData num_leg;

			/// <summary>
			/// 拡張パラメータの設定
			/// </summary>
			public void SetExtParams()
			{
				// Colors are converted first because the mapping data below copies them.
				this.nameColorConverted = ConvertColorByHex( NameColor );
				this.numberBackrColorConverted = ConvertColorByHex( NumberBackrColor );
				this.numberChestColorConverted = ConvertColorByHex( NumberChestColor );
				this.numberLegColorConverted = ConvertColorByHex( NumberLegColor );

				this.name = new UniformMappingData( NameStartU, NameStartV, NameEndU, NameEndV, NameReverse, this.nameColorConverted );
				// The back number uses the NumberReverse flag rather than a back-specific one.
				this.num_back = new UniformMappingData( NumberBackStartU, NumberBackStartV, NumberBackEndU, NumberBackEndV, NumberReverse, this.numberBackrColorConverted );
				this.num_chest = new UniformMappingData( NumberChestStartU, NumberChestStartV, NumberChestEndU, NumberChestEndV, NumberChestReverse, this.numberChestColorConverted );
				this.num_leg = new UniformMappingData( NumberLegStartU, NumberLegStartV, NumberLegEndU, NumberLegEndV, NumberLegReverse, this.numberLegColorConverted );
			}
		}
	}
}
