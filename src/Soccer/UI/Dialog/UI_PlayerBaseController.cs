/*
 * Shows one player card in a UI dialog. Awake looks up the named child objects and the UI camera.
 * SetCardIcon then loads a body sprite (goalkeeper or field player variant) and a face sprite from
 * asset bundles without waiting for them. Both images stay hidden until both loads have finished,
 * and a request counter discards results that belong to an earlier SetCardIcon call. The other
 * setters toggle the focus frame, selected mark, changed label, gray mask and raycast blocking,
 * and a click is passed to onClickCallBack. Awake must run before any setter, because each setter
 * uses the references it caches.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System.IO;
using Soccer.Common;

namespace Soccer.UI.Dialog
{
	public class UI_PlayerBaseController : MonoBehaviour, IPointerClickHandler, IInitializePotentialDragHandler
	{
	    protected RectTransform mTransform;
	    protected CanvasGroup mCanvasGroup;
	    protected Camera mUICamera;
	    
	    /// <summary>
	    /// Awake overwrites this serialized value with the image found on the BlankCard child.
	    /// </summary>
	    [SerializeField] private Image mBlankIcon;
	    private Image mPlayerBodyImage;
	    private Image mPlayerFaceImage;
	    private Image mPlayerPositionImage;
	    private Image mPlayerFrameImage;
	    protected GameObject mForcusFrame;
	    protected GameObject mSelectedMark;
        protected GameObject mLabelChanged;
	    protected Image[] mTensionList;

	    protected bool mIsEnable;
	    /// <summary>
	    /// Defaults to false, so SetSeletedMark does nothing until SetSelectedMarkEnable(true) has
	    /// been called.
	    /// </summary>
	    protected bool mIsSelectedMarkEnable;
        
        protected Sprite mFaceSprite;
        protected Sprite mBodySprite;
        /// <summary>
        /// Each SetCardIcon call increments this counter, and every load callback compares the id
        /// it captured against the current value.
        /// </summary>
        private int mIconRequestId;

        public System.Action onClickCallBack;
	    
	    protected virtual void Awake()
	    {
	        mTransform = GetComponent<RectTransform>();
	        mCanvasGroup = GetComponent<CanvasGroup>();
	        // GameObject.Find returns null when no object has this name, so Awake throws here if
	        // the scene has no UI_Camera.
	        mUICamera = GameObject.Find ("UI_Camera").GetComponent<Camera>();
	        mForcusFrame = transform.FindChild("Forcused").gameObject;
	        mForcusFrame.SetActive(false);
	        mSelectedMark = transform.FindChild("Selected").gameObject;
	        mSelectedMark.SetActive(false);

	        mBlankIcon = transform.FindChild("BlankCard").GetComponent<Image>();
	        mPlayerBodyImage = transform.FindChild("PlayerBodyImage").GetComponent<Image>();
	        mPlayerFaceImage = transform.FindChild("PlayerFaceImage").GetComponent<Image>();
	        mPlayerPositionImage = transform.FindChild("PlayerPositionImage").GetComponent<Image>();
	        mPlayerFrameImage = transform.FindChild("PlayerFrameImage").GetComponent<Image>();
            mLabelChanged = transform.FindChild("LabelChanged").gameObject;
            mLabelChanged.SetActive(false);

            mIsEnable = true;
	    }

        public void SetCardIcon(int user_team_id, int model_id, int rarity, int cardType, int position_type, string name, string uniformPath = "")
	    {
            // Turns a null uniformPath into an empty string before it is passed to the body path
            // builders.
            if (string.IsNullOrEmpty(uniformPath)) {
                uniformPath = string.Empty;
            }
			// A team id of 0 is treated as team 1 when the body sprite path is built.
			if (user_team_id == 0) {
				user_team_id = 1;
			}

	        // Hides both images and clears the cached sprites, so the new card never shows a
	        // sprite left over from the previous one.
	        mPlayerBodyImage.enabled = false;
            mPlayerFaceImage.enabled = false;
	        mBodySprite = null;
	        mFaceSprite = null;
	        // For example, if calls A and B get ids 1 and 2, a face sprite for A that arrives
	        // after B has started sees 1 != 2 and is dropped.
	        int requestId = ++mIconRequestId;

            string path;
            if (position_type == (int)PersonPosition.GK) 
            {
                path = AssetBundleManager.PlayerSprite.BodyGk (user_team_id, rarity, cardType, uniformPath);
                AssetBundleManager.I.LoadAsset(path, Path.GetFileName(path), (UnityEngine.Object asset) => {
                    // Unity's overloaded == reports a destroyed component as null, so a callback
                    // that arrives after the icon was destroyed returns here.
                    if (this == null || this.gameObject == null || requestId != mIconRequestId)
                    {
                        return;
                    }

                    mBodySprite = ImageExtensions.CreateSpriteFromTexture2d(asset);
                    // Whichever of the body and face loads finishes last shows both images
                    // together, so the card never shows a body without a face.
                    if(mFaceSprite != null)
                    {
                        mPlayerFaceImage.sprite = mFaceSprite;
                        mPlayerFaceImage.enabled = true;
                        mPlayerBodyImage.sprite = mBodySprite;
                        mPlayerBodyImage.enabled = true;
                    }

                }, "prefab");

            }
            else 
            {
                path = AssetBundleManager.PlayerSprite.BodyPl (user_team_id, rarity, cardType, uniformPath);
                AssetBundleManager.I.LoadAsset(path, Path.GetFileName(path), (UnityEngine.Object asset) => {
                    if (this == null || this.gameObject == null || requestId != mIconRequestId)
                    {
                        return;
                    }

                    mBodySprite = ImageExtensions.CreateSpriteFromTexture2d(asset);
                    if(mFaceSprite != null)
                    {
                        mPlayerFaceImage.sprite = mFaceSprite;
                        mPlayerFaceImage.enabled = true;
                        mPlayerBodyImage.sprite = mBodySprite;
                        mPlayerBodyImage.enabled = true;
                    }

                }, "prefab");
            }

			path = AssetBundleManager.PlayerSprite.Face(model_id);
			AssetBundleManager.I.LoadAsset(path, Path.GetFileName(path), (UnityEngine.Object asset) => {
				if (this == null || this.gameObject == null || requestId != mIconRequestId)
				{
					return;
				}

				mFaceSprite = ImageExtensions.CreateSpriteFromTexture2d(asset);
                if(mBodySprite != null)
                {
                    mPlayerFaceImage.sprite = mFaceSprite;
                    mPlayerFaceImage.enabled = true;
                    mPlayerBodyImage.sprite = mBodySprite;
                    mPlayerBodyImage.enabled = true;
                }

			}, "prefab");

	        // The position and frame sprites are set separately and are not checked against the
	        // request counter.
	        mPlayerPositionImage.SetAssetBundleSprite(AssetBundleManager.PlayerSprite.Position(position_type));
            mPlayerFrameImage.SetAssetBundleSprite (AssetBundleManager.PlayerSprite.Frame(rarity));
            
	        SetName(name);
	        // Any successful setup hides the blank placeholder card.
	        SetBlankCardIcon(false);
	    }
	    
	    public void SetBlankCardIcon(bool is_on)
	    {
	        if(mBlankIcon != null)
	        {
	            mBlankIcon.gameObject.SetActive(is_on);
	        }
	    }
	    
	    
	    public void ChangeShowForcus(bool flg)
	    {
	        mForcusFrame.SetActive(flg);
	    }
	    
	    public void SetSeletedMark(bool is_on)
	    {
	        // The mark changes only while selection marking is enabled; otherwise its current
	        // state stays as it is.
	        if (mIsSelectedMarkEnable == true)
	        {
	            mSelectedMark.SetActive(is_on);
	        }
	    }
	    
	    public void SetDisabledMask(bool is_on)
	    {
	        // Masking tints all four images gray, and unmasking restores white, which leaves each
	        // sprite's own colors unchanged.
	        mIsEnable = !is_on;
	        Color maskColor = is_on ? Color.gray : Color.white;
	        mPlayerBodyImage.color = maskColor;
            mPlayerFaceImage.color = maskColor;
	        mPlayerPositionImage.color = maskColor;
            mPlayerFrameImage.color = maskColor;
	    }
	    
	    public void SetSelectedMarkEnable(bool is_on)
	    {
	        mIsSelectedMarkEnable = is_on;
	    }
	    
	    public void SetRaycastBlock(bool is_on)
	    {
	        mCanvasGroup.blocksRaycasts = is_on;
	    }
	    
        public void SetChanged(bool is_on)
	    {
	        mLabelChanged.SetActive(is_on);
	    }

		protected void SetName(string name)
		{
			// The name label is looked up on every call instead of being cached in Awake.
			GameObject go = transform.FindChild("PlayerIconName").gameObject;
			Text textName = go.GetComponent<Text>();

			textName.text = name;
		}
		
		public void EnableName()
		{
			GameObject go = transform.FindChild("PlayerIconName").gameObject;
			Text textName = go.GetComponent<Text>();
			
			textName.gameObject.SetActive(true);
		}
		
		public void OnInitializePotentialDrag(PointerEventData eventData)
		{
			// With the drag threshold turned off, a drag begins as soon as the pointer moves at
			// all.
			eventData.useDragThreshold = false;
		}
		
		public virtual void OnPointerClick(PointerEventData eventData)
		{
			// A click does nothing on its own; it only passes control to the callback the owner
			// assigned.
			Util.Action.Call(this.onClickCallBack);
		}

    }
}
