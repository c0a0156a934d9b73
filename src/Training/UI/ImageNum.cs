/*
 * Shows an integer as a row of Image objects, one per decimal digit, placed under a child root
 * object, with an optional sign image and unit image. GenerateSprite builds that root and its
 * children, either in Awake when no root exists or from the Generate context menu. When a root
 * already exists, Awake finds its images again by object name. Each change to value, and Start,
 * calls UpdateSprite. UpdateSprite lays the images out leftwards from the root origin and then
 * shifts the root to match the pivot, so width is only valid after a layout.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Training.UI
{
    /// <summary>
    /// 圖片式數字
    /// </summary>
    public class ImageNum : MonoBehaviour
    {
        public enum Pivot
        {
            Left,
            Center,
            Right
        }

        /// <summary>
        /// Awake finds an existing layout by this child name, so generated hierarchies must keep
        /// it.
        /// </summary>
        public const string SpriteRootName = "iroot";

        /// <summary>
        /// Sets how many digit images GenerateSprite creates, which also caps how many digits are
        /// shown: with 5, the value 123456 shows 23456.
        /// </summary>
        public int digit = 5;

        public int depth;

        public Pivot pivot;

        public bool zeroFill;

        // デフォルト値
        public int defaultValue; 

        // 幅固定
        public int fixedWidth;

        /// <summary>
        /// Indexed by digit value, so entry 0 must be the zero image and entry 9 the nine.
        /// </summary>
        public Sprite[] sprites = new Sprite[10];

        public Sprite signSprite;

        public Sprite unitSprite;

        public Color color = Color.white;

		private readonly string SIGN_OBJ_NAME = "sign";
		private readonly string UNIT_OBJ_NAME = "unit";

		private Image[] spriteList;

		private Image mSignSprite;
		private Image mUnitSprite;

		private Transform mNumRoot;

        private int mValue;

        private int mWidth;


        //! 値
        public int value
        {
            get{ return mValue; }
			
            set
            {
                if ( mValue == value ){ return; }
				
                mValue = value;
                UpdateSprite();
            }
        }

        //! 幅
        public int width
        {
            get{ return mWidth; }
        }

		[ContextMenu("Generate")]
		private void Generate(){

			mNumRoot = transform.FindChild(SpriteRootName);
			if(mNumRoot != null){
				// DestroyImmediate removes the old root at once, so only one object with the root
				// name exists after regeneration.
				DestroyImmediate(mNumRoot.gameObject);
			}

			GenerateSprite();
		}

		/// <summary>
		/// Awake this instance.
		/// Editor上で再配置したコンポーネントを初期化時に取得
		/// </summary>
		private void Awake()
		{
			mNumRoot = transform.FindChild(SpriteRootName);
			if( mNumRoot == null){ 
				GenerateSprite();
				return ; 
			}
			
			// Digit images are every Image under the root not named sign or unit, counted first so
			// the array can be sized.
			int length = 0;
			Image[] images = mNumRoot.GetComponentsInChildren<Image>();
			for(int i=0; i<images.Length; i++){
				if(images[i].name.CompareTo(SIGN_OBJ_NAME) != 0
				   && images[i].name.CompareTo(UNIT_OBJ_NAME) != 0 ){
					length++;
				}
			}

			spriteList = new Image[length];
			int digitIndex = 0;

			for(int i=0; i<images.Length; i++){
				if(images[i].name.CompareTo(SIGN_OBJ_NAME) == 0){
					mSignSprite = images[i];
				}
				else if(images[i].name.CompareTo(UNIT_OBJ_NAME) == 0){
					mUnitSprite = images[i];
				}
				else{
					// Digits are stored in the order they are found, which for a generated root is
					// ones digit first, matching the index GenerateSprite gave them.
					spriteList[digitIndex++] = images[i];
				}
			}

		}
	
		private void Start()
		{
			// Layout runs here as well as in the value setter, so a recovered hierarchy is
			// positioned even if value is never set.
			UpdateSprite();
		}
	
		private void GenerateSprite(){

			GameObject go = new GameObject( SpriteRootName );
			go.layer = gameObject.layer;
			
			mNumRoot = go.transform;
			TransformExtender.SetChild ( transform, mNumRoot, false);
			
			mNumRoot.localPosition = Vector3.zero;
			mNumRoot.localScale    = Vector3.one;
			mNumRoot.localRotation = Quaternion.identity;
			
			spriteList = new Image[digit];
			for(int i=0; i<spriteList.Length; i++)
			{
				GameObject spriteGo = new GameObject(i.ToString());
				spriteGo.layer = gameObject.layer;
				
				TransformExtender.SetChild( mNumRoot, spriteGo.transform, false );
				
				spriteGo.transform.localPosition = Vector3.zero;
				spriteGo.transform.localScale = Vector3.one;
				spriteGo.transform.localRotation = Quaternion.identity;
				
				var imgSprite = spriteGo.AddComponent<Image>();
				imgSprite.color = this.color;

				// Digit images stay hidden until UpdateSprite enables the ones it uses.
				imgSprite.enabled = false;
				
				spriteList[i] = imgSprite;
			}

			if( signSprite ){
				GameObject signGo = new GameObject(SIGN_OBJ_NAME);
				signGo.layer = gameObject.layer;

				TransformExtender.SetChild( mNumRoot, signGo.transform, false);
				signGo.transform.localPosition = Vector3.zero;
				signGo.transform.localScale = Vector3.one;
				signGo.transform.localRotation = Quaternion.identity;

				var imgSign = signGo.AddComponent<Image>();
				imgSign.sprite = signSprite;
				imgSign.SetNativeSize();

				mSignSprite = imgSign;
			}

			if( unitSprite ) {
				GameObject unitGo = new GameObject(UNIT_OBJ_NAME);
				unitGo.layer = gameObject.layer;

				TransformExtender.SetChild( mNumRoot, unitGo.transform, false);
				unitGo.transform.localPosition = Vector3.zero;
				unitGo.transform.localScale = Vector3.one;
				unitGo.transform.localRotation = Quaternion.identity;

				var imgUnit = unitGo.AddComponent<Image>();
				imgUnit.sprite = unitSprite;
				imgUnit.SetNativeSize();

				mUnitSprite = imgUnit;
			}

			value = defaultValue;
			
			// Called again explicitly because the setter skips layout when defaultValue equals the
			// current value, such as 0 on a fresh component.
			UpdateSprite();
		}

        private void UpdateSprite()
        {
            if( spriteList == null ){ return ; }
			
            mWidth = 0;
			
            // Running x offset, always zero or negative: each element moves it left by fixedWidth
            // when that is positive, otherwise by its sprite's pixel width, and is then placed at
            // the new offset.
            int width = 0;
			if( mUnitSprite ){

				// The unit is placed first, so it ends up rightmost.
				width -= fixedWidth > 0? fixedWidth : Mathf.FloorToInt(mUnitSprite.sprite.rect.width);

				var trUnit = mUnitSprite.transform;
				var unitPos = trUnit.localPosition;
				unitPos.x = width;
				trUnit.localPosition = unitPos;

			}
			
            int value = mValue;
            int index = 0;
            int max = spriteList.Length;           
			
            // The do-while always runs once, so a value of 0 still shows a single 0. Example with
            // fixedWidth 20 and value 42: the 2 goes to x -20, the 4 to x -40, and the loop stops.
            do
            {
                int digitValue = value % 10;             
                Image imgSprite = spriteList[index];
                imgSprite.enabled = true;
				imgSprite.sprite = sprites[digitValue];
				imgSprite.SetNativeSize();
				
                width -= fixedWidth > 0? fixedWidth : Mathf.FloorToInt(imgSprite.sprite.rect.width);

                var trSprite = imgSprite.transform;
                var pos = trSprite.localPosition;
                pos.x = width;
                trSprite.localPosition = pos;
				
                value /= 10;
                index++;

            } while( value > 0 && index < max);
			
            // Any digit slots left over either show 0 when zeroFill is set or are hidden.
            for(int i=index; i < max; i++)
            {
                if(zeroFill)
                {
                    Image imgSprite = spriteList[i];
                    imgSprite.enabled = true;
                    imgSprite.sprite = sprites[0];
					imgSprite.SetNativeSize();
					
                    width -= fixedWidth > 0 ? fixedWidth : Mathf.FloorToInt(imgSprite.sprite.rect.width);
					
                    var trSprite = imgSprite.transform;
                    var pos = trSprite.localPosition;
                    pos.x = width;
                    trSprite.localPosition = pos;
					
                }
                else
                {
                    spriteList[i].enabled = false;
                }
            }
			
			if( mSignSprite ){

				// The sign goes after all the digits and padding, so it sits leftmost.
				width -= fixedWidth > 0? fixedWidth : Mathf.FloorToInt(mSignSprite.sprite.rect.width);
				
				var trSign = mSignSprite.transform;
				var signPos = trSign.localPosition;
				signPos.x = width;
				trSign.localPosition = signPos;

			}
			
            // Total width as a positive number; for 42 with fixedWidth 20 and nothing else shown,
            // this is 40.
            mWidth = -width;

            var rootPos = mNumRoot.localPosition;

            if(pivot == Pivot.Left)
            {
                // Left moves the root right by the whole width, so the leftmost element starts
                // near the object's origin. With width 40, Center uses 20 and Right uses 0.
                rootPos.x = -width;
            }
            else if(pivot == Pivot.Center)
            {
                rootPos.x = -width * 0.5f;
            }
            else
            {
                rootPos.x = 0;
            }
            mNumRoot.localPosition = rootPos;
        }

		/// <summary>
		/// Swaps only the image of the existing unit object and does no relayout, so it needs a
		/// unit created at generation time. A new sprite of a different width keeps the old spacing
		/// until the next UpdateSprite.
		/// </summary>
		public void ChangeUnitSprite(Sprite sprite){
			if( unitSprite == sprite ){
				return;
			}

			unitSprite = sprite;
			mUnitSprite.sprite = unitSprite;
		}
    }
}
