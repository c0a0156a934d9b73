/*
 * Draws an integer as a row of Image components under SpriteRoot, giving each one a digit, comma
 * or plus sprite. Setting Value or NumColor reruns UpdateSprite, and the Inspector context menu
 * can run it by hand. In left alignment the digits fill slots from index 0, with the ones digit at
 * index length-1 and an optional plus in slot 0. In right alignment index 0 holds the ones digit,
 * every fourth slot can be a comma, and a plus can follow the number. Centering then shifts
 * SpriteRoot by the width of the shown slots.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Soccer.UI.Dialog {
    public class UI_SpriteNum : MonoBehaviour {
        /// <summary>
        /// Selects which of the two layout branches UpdateSprite uses.
        /// </summary>
        public enum Alignment
        {
            LEFT = 0,
            RIGHT,
        };

        /// <summary>
        /// Editing this in the Inspector does not redraw. The "Update" context menu runs
        /// UpdateSprite to do that.
        /// </summary>
        [SerializeField]
        private int value;

        /// <summary>
        /// 数値を各桁の画像に変換して放り込んであるルート
        /// </summary>
        [SerializeField]
        private GameObject SpriteRoot;

        /// <summary>
        /// 各数字に対応する画像
        /// </summary>
        public Sprite[] SourceImages = new Sprite[10];

        /// <summary>
        /// 符号画像
        /// </summary>
        public Sprite SourceSignImage;

        /// <summary>
        /// 区切り画像
        /// </summary>
        public Sprite SourceCommaImage;

        /// <summary>
        /// In both layouts a plus sprite is drawn only when this is set and showSign is true.
        /// </summary>
        public Sprite SourcePlusImage;
        public Sprite SourceMinusImage;

        /// <summary>
        /// 数値の桁数
        /// </summary>
        public int Digit;

        /// <summary>
        /// 画像の固定幅 0以下指定で自動
        /// </summary>
        public float FixedWidth;

        /// <summary>
        /// マイナス符号が必要かどうか
        /// </summary>
        public bool Sign = false;

        /// <summary>
        /// When true, slots beyond the number get the zero sprite instead of being disabled.
        /// </summary>
        public bool ZeroPadding = false;

        /// <summary>
        /// 文字色
        /// </summary>
        public Color Color = Color.white;

        public bool showSign = true;

        /// <summary>
        /// 中央寄せフラグ<br>
        /// アライメントが「右寄せ」かつ「SpriteRootが自身でない」場合のみ有効<br>
        /// （「自身以外」を参照しているかどうかが条件）
        /// </summary>
        [Tooltip("アライメントが「右寄せ」かつ「SpriteRootが自身でない」場合のみ有効")]
        public bool Centering = false;

        /// <summary>
        /// 文字のアライメント
        /// </summary>
        public Alignment Align = Alignment.RIGHT;

        /// <summary>
        /// 数値域
        /// </summary>
        public float MaxWidth { get; private set; }

        /// <summary>
        /// The setter redraws on every assignment, even when the value is unchanged.
        /// </summary>
        public int Value {
            get { return value; }
            set {
                this.value = value;
                UpdateSprite();
            }
        }

	    /// <summary>
        /// 文字色を変更
        /// </summary>
	    public Color NumColor {
	        get { return this.Color; }
            set {
                this.Color = value;
                UpdateSprite();
            }
	    }

        /// <summary>
        /// データ更新
        /// </summary>
        [ContextMenu("Update")]
        void UpdateSprite()
        {
            // val is used up one digit at a time, while Value keeps the original number for the
            // zero checks below.
            int val = Value;

            // Slot indices follow GetComponentsInChildren order. There must be at least Digit
            // images, plus one in left alignment when a plus is drawn.
            var images = SpriteRoot.GetComponentsInChildren<Image>();
            if (images.Length == 0) return;

            //桁数を取得して、桁が先頭になるように調整してやる
            var localDigit = (Value + "").Length;
            var maxDigit = Digit;

            if (Align == Alignment.LEFT)
            {
                // With a plus, slot 0 is reserved and the count grows by one. For example, with
                // Digit 3 and value 42, slot 2 gets 2, slot 1 gets 4, slot 0 keeps the plus and
                // slot 3 is disabled.
                if (SourcePlusImage != null && showSign)
                {
                    if (val > 0)
                    {
                        images[0].enabled = true;
                        images[0].color = Color;
                        images[0].sprite = SourcePlusImage;
                    }
                    else
                    {
                        images[0].enabled = false;
                    }

                    localDigit++;
                    maxDigit += 1;
                }

                //オーバーフローの警告はしない（桁超えでも切り捨てて表示はしてくれる）
                for (int i = maxDigit - 1; 0 <= i; --i)
                {
                    if(val > 0)
                    {
                        if (i <= localDigit-1)
                        {
                            images[i].enabled = true;
                            images[i].color = Color;

                            var digit = val % 10;
                            images[i].sprite = SourceImages[digit];

                            val /= 10;
                        }
                        else
                        {
                            if (ZeroPadding)
                            {
                                images[i].sprite = SourceImages[0];
                            }
                            else images[i].enabled = false;
                        }
                    }
                    else if (Value == 0 && i == localDigit - 1)
                    {
                        images[i].enabled = true;
                        images[i].color = Color;
                        images[i].sprite = SourceImages[0];
                    }
                    else if (Value <= 0)
                    {
                        if (ZeroPadding && i > localDigit - 1)
                        {
                            images[i].sprite = SourceImages[0];
                        }
                        else images[i].enabled = false;
                    }
                }

            }
            else
            {
                // position ends up as the first slot after the number, or Digit-1 with padding,
                // and the plus goes there.
                int position = 0;
                for (int i = 0; i < Digit; i++)
                {
                    if (val > 0)
                    {
                        images[i].enabled = true;
                        images[i].color = Color;

                        // Slots 3, 7, 11 and so on become commas without using up a digit. For
                        // example, with Digit 6 and value 1234, the slots read 4, 3, 2, comma, 1,
                        // and slot 5 is disabled and becomes the plus slot.
                        if (SourceCommaImage != null && (i+1) % 4 == 0)
                        {
                            images[i].sprite = SourceCommaImage;
                        }
                        else
                        {

                            var digit = val % 10;
                            images[i].sprite = SourceImages[digit];

                            val /= 10;
                        }
                    }
                    else if(Value == 0 && i == 0)
                    {
                        images[i].sprite = SourceImages[0];
                    }else{
                        if (ZeroPadding){
                            images[i].sprite = SourceImages[0];
                            position = Digit - 1;

                        }else{
                            images[i].enabled = false;
                            if (position == 0) position = i;
                        }
                    }
                }
                // If the number fills every slot, position stays 0 and no plus is drawn.
                if (SourcePlusImage != null && position > 0 && position < maxDigit && showSign)
                {
                    images[position].enabled = true;
                    images[position].color = Color;
                    images[position].sprite = SourcePlusImage;
                }
            }

            // SpriteRoot's x is set to the slot width times the number of enabled images minus
            // one. For example, a width of 20 with 4 images shown gives x 60.
            if ( Centering && Align == Alignment.RIGHT ) {
                float fixed_value = (FixedWidth > 0) ? FixedWidth : SourceImages[0].rect.width;
                int disp_num = 0;
                foreach( var image  in images ) {
                    if( image.enabled ) { disp_num++; }
                }
                fixed_value *= (disp_num - 1);
                var r = SpriteRoot.GetComponent<RectTransform>();
                r.anchoredPosition = new Vector2(fixed_value, r.anchoredPosition.y);
            }
        }
	}

}
