/*
 * Turns the stadium type record's integer flags into booleans for the background layers, supporter
 * textures and information board a stadium uses. Each flag counts as set only when its stored
 * value is exactly 1, so 2 or -1 read as unused. UseBgMiddle and UseSupporterTexture are true when
 * either of their paired flags is set.
 */
namespace Soccer.Common
{
    public class StadiumTypeModel : StadiumTypeModelAbstract
    {
        public Param result;

        [System.Serializable]
        public class Param : StadiumTypeModelAbstract.Param
        {

			/// <summary>
			/// 使用Flag(背景LONG)
			/// </summary>
			public bool UseBgLong{ get { return this.iubl == 1; } }

			/// <summary>
			/// 使用Flag(背景MIDDLE:ロング)
			/// </summary>
			public bool UseBgMiddleLarge{ get { return this.iubml == 1; } }

			/// <summary>
			/// 使用Flag(背景MIDDLE:ショート)
			/// </summary>
			public bool UseBgMiddleSmall{ get { return this.iubms == 1; } }

			/// <summary>
			/// 使用Flag(背景MIDDLE:ロング/ショート)
			/// </summary>
			public bool UseBgMiddle{ get { return this.UseBgMiddleLarge || this.UseBgMiddleSmall; } }

			/// <summary>
			/// 使用Flag(ホーム側サポーターテクスチャ)
			/// </summary>
			public bool UseHomeSupporterTexture{ get { return this.iuhst == 1; } }

			/// <summary>
			/// 使用Flag(アウェイ側サポーターテクスチャ)
			/// </summary>
			public bool UseAwaySupporterTexture{ get { return this.iuast == 1; } }

			/// <summary>
			/// 使用Flag(ホーム側/アウェイ側サポーターテクスチャ)
			/// </summary>
			public bool UseSupporterTexture{ get { return this.UseHomeSupporterTexture || this.UseAwaySupporterTexture; } }

			/// <summary>
			/// 使用Flag(インフォメーションボード)
			/// </summary>
			public bool UseAd{ get { return this.iua == 1; } }
        }
    }
}
