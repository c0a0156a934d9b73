/*
 * Drives one small player card in a list. SetData stores the player's data and fills in the name,
 * level, card art, position icon and rarity marks. After that, SetDispParameter can replace the
 * name with the value for the current sort type. Separate setters switch overlays on and off: the
 * disabled mask, the in-deck or equipped banner, the action skill banner, and the check, favorite
 * and new marks. ShowCardOnly hides all of them, Update swaps the position and rarity groups every
 * second after SetChangeCount(true), and clicks go to onSelect unless SetClickEnable(false) was
 * called.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;
using Soccer.Common;
using Soccer.UIScene;

namespace Soccer.UI.Dialog
{
    public class UI_PlayerSmallCardController : MonoBehaviour,  IPointerClickHandler
    {
        [SerializeField]
        protected Image mCardImage;
        [SerializeField]
        List<GameObject> mPositionList;
        /// <summary>
        /// Parent of the position icons, found in Awake from the first list entry; mRarityListRoot
        /// below is found the same way, and Update and ShowCardOnly show or hide each group through
        /// its root.
        /// </summary>
        GameObject mPositionListRoot;
        [SerializeField]
        List<GameObject> mRarityList;
        GameObject mRarityListRoot;
        [SerializeField]
        Text mPlayerName;
        [SerializeField]
        Text mPlayerLevel;
        [SerializeField]
        GameObject mDisabledMask;
        [SerializeField]
        GameObject mInDeckObj;
        [SerializeField]
        Text mInDeckObjText;
        [SerializeField]
        Image mInDeckObjBg;
        [SerializeField]
        GameObject mIsFavoriteObj;
        [SerializeField]
        GameObject mIsNewObj;
        [SerializeField]
        GameObject mIsCheckedObj;
        [SerializeField]
        protected Image mParamLabel;
        [SerializeField]
        protected List<Sprite> mParamLabelList;
        [SerializeField]
        Text mNameAreaLeftAlignment;
        [SerializeField]
        Text mNameAreaRightAlignment;
        [SerializeField]
        Text mNameAreaCenterAlignment;
        [SerializeField]
        Text mNameAreaNameCenterAlignment;
        [SerializeField]
        GameObject mNameAreaParamTop;
        [SerializeField]
        List<Image> mLimitBreakStars;
        [SerializeField]
        List<Sprite> mLimitBreakStarPictures;

        /// <summary>
        /// The card's own data, set by SetData; SetDispParameter reads it, so SetData must be
        /// called first.
        /// </summary>
        PlayerListData mData = null;

        readonly string PLAYER_LEVEL_STRING_FORMAT = "LV{0}";
        /// <summary>
        /// Seconds between swaps of the position and rarity groups in Update.
        /// </summary>
        readonly float CHANGE_RARITY_AND_LEVEL_SHOW_TIME = 1f;

        /// <summary>
        /// Seconds since the last swap; SetData and SetChangeCount reset it so the cycle restarts.
        /// </summary>
        float mChangeCounter;
        bool mChangeCountStartFlg;

        /// <summary>
        /// False until SetCheckMarkEnable(true) is called; while it is false, SetCheckMark does
        /// nothing.
        /// </summary>
        bool mIsCheckMarkEnable;
        bool mIsClickEnable;

        public System.Action<UI_PlayerSmallCardController> onSelect;

        public PlayerListData playerListData
        {
            get { return mData; }
        }

        void Awake()
        {
            // Expects both lists to hold at least one entry, with each list's entries sharing one
            // parent; that parent becomes the group root.
            mRarityListRoot = mRarityList[0].transform.parent.gameObject;
            mPositionListRoot = mPositionList[0].transform.parent.gameObject;

            mInDeckObj.SetActive(false);
            mIsCheckedObj.SetActive(false);
            mIsFavoriteObj.SetActive(false);
            mIsNewObj.SetActive(false);
            mDisabledMask.SetActive(false);
            mNameAreaParamTop.SetActive(false);

            mChangeCounter = 0f;
            mChangeCountStartFlg = false;
            mIsClickEnable = true;
        }

        void Update()
        {
            if (mChangeCountStartFlg)
            {
                mChangeCounter += Time.deltaTime;

                // Once a second has passed, each root flips its active state; if one starts shown
                // and the other hidden, they trade places every second.
                if (mChangeCounter >= CHANGE_RARITY_AND_LEVEL_SHOW_TIME)
                {
                    mChangeCounter = 0f;
                    mPositionListRoot.SetActive(!mPositionListRoot.activeInHierarchy);
                    mRarityListRoot.SetActive(!mRarityListRoot.activeInHierarchy);
                }
            }
        }

        /// <summary>
        /// Replaces the name line with the figure for the sort type. Everything in the name area is
        /// hidden first, then only the pieces for this type are switched back on, and the player
        /// name is hidden. Types not listed leave the area empty.
        /// </summary>
        public void SetDispParameter(UI_PlayerSortDialog.SORT_TYPE type)
        {
            mNameAreaParamTop.SetActive(true);
            mNameAreaLeftAlignment.enabled = false;
            mNameAreaRightAlignment.enabled = false;
            mNameAreaCenterAlignment.enabled = false;
            mNameAreaNameCenterAlignment.enabled = false;

            foreach (var star in mLimitBreakStars)
            {
                star.enabled = false;
            }
            mParamLabel.enabled = false;


            switch (type)
            {
                case UI_PlayerSortDialog.SORT_TYPE.GET:
                case UI_PlayerSortDialog.SORT_TYPE.RARITY:
                    mNameAreaNameCenterAlignment.enabled = true;
                    mNameAreaNameCenterAlignment.text = mData.fullName;
                    break;

                case UI_PlayerSortDialog.SORT_TYPE.LEVEL:
                    mNameAreaCenterAlignment.enabled = true;
                    // The level is clamped to 1..100 for display, so a level of 0 shows as Lv 1.
                    mNameAreaCenterAlignment.text = "Lv " + Mathf.Clamp(mData.level, 1, 100);
                    break;

                case UI_PlayerSortDialog.SORT_TYPE.ACTIONSKILL:
                    mNameAreaNameCenterAlignment.enabled = true;
                    // Prefers the first name in the list, then the single name field, then a fixed
                    // text when neither has a value.
                    if ((mData.action_skill_names != null) && (mData.action_skill_names.Count > 0))
                    {
                        mNameAreaNameCenterAlignment.text = mData.action_skill_names[0];
                    }
                    else if (string.IsNullOrEmpty(mData.action_skill_name))
                    {
                        mNameAreaNameCenterAlignment.text = "無し";
                    }
                    else
                    {
                        mNameAreaNameCenterAlignment.text = mData.action_skill_name;
                    }
                    break;
                case UI_PlayerSortDialog.SORT_TYPE.LIMIT_OVER:        
                    // Four stars are always switched on. Stars below limitBreakCount get the
                    // second sprite and the rest get the first, so a count of 2 gives stars 0 and
                    // 1 sprite 1, and stars 2 and 3 sprite 0.
                    for (var loop = 0; loop < 4; loop++)
                    {
                        mLimitBreakStars[loop].enabled = true;
                        if (loop >= mData.limitBreakCount)
                        {
                            mLimitBreakStars[loop].sprite = mLimitBreakStarPictures[0];
                        }
                        else
                        {
                            mLimitBreakStars[loop].sprite = mLimitBreakStarPictures[1];
                        }
                    }
                    break;
                case UI_PlayerSortDialog.SORT_TYPE.TOTAL:
                    mNameAreaLeftAlignment.enabled = true;
                    mNameAreaRightAlignment.enabled = true;

                    mNameAreaLeftAlignment.text = "総合力";
                    mNameAreaRightAlignment.text = Mathf.Clamp(mData.total_status, 0, 9999).ToString();
                    break;

                case UI_PlayerSortDialog.SORT_TYPE.OFFENSE:
                case UI_PlayerSortDialog.SORT_TYPE.DEFENSE:
                case UI_PlayerSortDialog.SORT_TYPE.TECHNIQUE:
                case UI_PlayerSortDialog.SORT_TYPE.SPEED:
                case UI_PlayerSortDialog.SORT_TYPE.POWER:
                case UI_PlayerSortDialog.SORT_TYPE.STAMINA:
                    mParamLabel.enabled = true;

                    // The six parameter types map to list indices by subtracting 6 from the enum's
                    // integer value: a type with value 6 reads index 0 and one with value 11 reads
                    // index 5. Both mParamLabelList and player_parameter_list must follow that
                    // order.
                    mParamLabel.sprite = mParamLabelList[(int)type - 6];

                    mNameAreaRightAlignment.enabled = true;
                    mNameAreaRightAlignment.text = Mathf.Clamp(mData.player_parameter_list[(int)type - 6], 0, 999).ToString();
                    break;
            }

            mNameAreaParamTop.SetActive(true);
            mPlayerName.gameObject.SetActive(false);
        }

        /// <summary>
        /// Tries the shared card sprite cache first. On a miss it requests the small card sprite
        /// from an asset bundle and stores the loaded sprite in the cache, so later cards with the
        /// same id hit it. Subclasses override this.
        /// </summary>
        virtual public void SetCardImage(int card_id)
        {
            Sprite findingSprite = ResourceManager.I.GetCardSprite(card_id, false);
            if (findingSprite != null)
            {
                mCardImage.sprite = findingSprite;
                mCardImage.enabled = true;
            }
            else
            {
                mCardImage.SetAssetBundleSpriteWithCallback(AssetBundleManager.PlayerSprite.CardSmall(card_id),
                    (Sprite newSp) => { ResourceManager.I.StoreCardSprite(card_id, newSp, false); }
                );
            }
        }

        public void SetNameColorWhite()
        {
            mPlayerName.color = Color.white;
        }
        public void SetNameColorBlack()
        {
            mPlayerName.color = Color.black;
        }

        /// <summary>
        /// Builds a sprite over the whole texture with its pivot at the bottom-left corner; nothing
        /// happens when no card image is assigned.
        /// </summary>
        public void SetCardImage(Texture2D tex)
        {
            if(mCardImage)
            {
                var spr = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), Vector2.zero);
                mCardImage.sprite = spr;
            }
        }

		public void SetData(PlayerListData data)
        {
            // Card id from the previous SetData, or 0 on the first call. The image is reloaded
            // only when the id changes, so a first card with id 0 loads no image.
            var lastCardId = mData != null ? mData.cardId : 0;

            // Keeps its own new PlayerListData built from data instead of holding the caller's
            // reference.
            mData = new PlayerListData(data);

            string name = data.fullName;
            mPlayerName.text = name;

            if(lastCardId != data.cardId)
            {
                SetCardImage(data.cardId);
            }

            // The level text is optional on this prefab.
            if (mPlayerLevel != null)
            {
                mPlayerLevel.text = string.Format(PLAYER_LEVEL_STRING_FORMAT, data.level);
            }

            for (int i = 0, end = mPositionList.Count; i < end; ++i)
            {
                // positionType counts from 1: a value of 1 shows the first icon, and 0 or a value
                // past the list shows none.
                mPositionList[i].SetActive(i + 1 == data.positionType);
            }

            for (int i = 0, end = mRarityList.Count; i < end; ++i)
            {
                // Shows the rarity marks below the rarity value, so rarity 3 shows entries 0 to 2.
                mRarityList[i].SetActive(i < data.rarity);
            }

            // Restarts the swap timer so the new data gets a full second before Update flips the
            // groups.
            mChangeCounter = 0f;
		}

        /// <summary>
        /// Strips the card down to its image. It stops the swap cycle and hides every overlay, both
        /// icon groups, the name and the parameter area. The check mark call has no effect while
        /// check marks are disabled.
        /// </summary>
        public void ShowCardOnly()
        {
            SetChangeCount(false);
            SetDisableMask(false);
            SetInDeckAndEquip(false, false);
            SetCheckMark(false);
            SetFavoriteMark(false);
            SetNewMark(false);

            mPositionListRoot.SetActive(false);
            mRarityListRoot.SetActive(false);

            mPlayerName.gameObject.SetActive(false);
            mNameAreaParamTop.SetActive(false);
        }

        public void SetClickEnable(bool is_on)
        {
            mIsClickEnable = is_on;
        }

        public void SetChangeCount(bool is_on)
        {
            mChangeCountStartFlg = is_on;
            mChangeCounter = 0f;
        }

        public void SetDisableMask(bool is_on)
        {
            mDisabledMask.SetActive(is_on);
        }

        /// <summary>
        /// Shows the banner when either flag is set; with both set, the equipped text wins because
        /// it is written after the in-deck text.
        /// </summary>
        public void SetInDeckAndEquip(bool is_on, bool is_equip)
        {
            if(is_on || is_equip)
            {
                mInDeckObj.SetActive(true);

                if(is_on)
                {
                    mInDeckObjText.text = "デッキ登録中";
                    mInDeckObjBg.color = new Color(0f, 0f, 0f, 0.75f);
                    mInDeckObjText.color = Color.white;
                }

                if(is_equip)
                {
                    mInDeckObjText.text = TextManager.I.Translate(Lang.STAMEN_EQUIP_NOWEQUIP);
                    mInDeckObjBg.color = new Color(0f, 0f, 0f, 0.75f);
                    mInDeckObjText.color = Color.white;
                }
            }
            else
            {
                mInDeckObj.SetActive(false);
            }
        }

        /// <summary>
        /// Reuses the in-deck banner for an action skill. The background is stretched to fill its
        /// parent with zero offsets and tinted by color_id at half alpha: ids 1 to 6 each have a
        /// color, any other id is black. Text color is set only in the black case, so other ids
        /// keep the previous text color.
        /// </summary>
        public void SetActionSkillName(string asname,int color_id)
        {
            mInDeckObj.SetActive(true);

            RectTransform currentObj = mInDeckObjBg.gameObject.GetComponent<RectTransform>();
            currentObj.offsetMax = new Vector2(0f, 0f);
            currentObj.offsetMin = new Vector2(0f, 0f);

            switch (color_id)
            {
                case 1:
                    mInDeckObjBg.color = new Color(255f / 255f,  69f / 255f,  0f / 255f, 0.5f);
                    break;
                case 2:
                    mInDeckObjBg.color = new Color(0f / 255f, 255f / 255f, 255f / 255f, 0.5f);
                    break;
                case 3:
                    mInDeckObjBg.color = new Color(30f / 255f, 144f / 255f, 255f / 255f, 0.5f);
                    break;
                case 4:
                    mInDeckObjBg.color = new Color(50f / 255f, 205f / 255f,  50f / 255f, 0.5f);
                    break;
                case 5:
                    mInDeckObjBg.color = new Color(255f / 255f, 215f / 255f,  0f / 255f, 0.5f);
                    break;
                case 6:
                    mInDeckObjBg.color = new Color(238f / 255f, 130f / 255f, 238f / 255f, 0.5f);
                    break;
                //特殊技なし
                case 0:
                default:
                    mInDeckObjBg.color = new Color(0f, 0f, 0f, 0.5f);
                    mInDeckObjText.color = Color.white;
                    break;
            }

            mInDeckObjText.text = asname;
        }
        /// <summary>
        /// Undoes SetActionSkillName: insets the background 52 units from top and bottom, hides the
        /// banner, and restores the 0.75 black used by SetInDeckAndEquip.
        /// </summary>
        public void OffSkillName()
        {
            RectTransform bgRect = mInDeckObjBg.gameObject.GetComponent<RectTransform>();
            bgRect.offsetMax = new Vector2(0f, 0f - 52f);
            bgRect.offsetMin = new Vector2(0f, 52f);

			mInDeckObj.SetActive(false);

			mInDeckObjBg.color = new Color(0f, 0f, 0f, 0.75f);

        }

        public void SetCheckMark(bool is_on)
        {
            // Checked cards are drawn white and unchecked ones gray.
            if(mIsCheckMarkEnable)
            {
				mIsCheckedObj.SetActive(is_on);
				if (is_on)
				{
					mCardImage.color = Color.white;
				}
				else
				{
					mCardImage.color = Color.gray;
				}
            }
        }

        public void SetColorWhite()
        {
            mCardImage.color = Color.white;
        }
        /// <summary>
        /// Enabling check marks also resets the card tint to white; disabling them grays it.
        /// </summary>
        public void SetCheckMarkEnable(bool is_on)
        {
            this.mIsCheckMarkEnable = is_on;
            if (is_on)
            {
                mCardImage.color = Color.white;
            }
            else
            {
                mCardImage.color = Color.gray;
            }
        }

        public void SetFavoriteMark(bool is_on)
        {
            mIsFavoriteObj.SetActive(is_on);
        }

        /// <summary>
        /// The mark is shown as an endless yoyo scale between 0.8 and 1, half a second each way.
        /// </summary>
        public void SetNewMark(bool is_on)
        {
            if (is_on)
            {
                mIsNewObj.SetActive(is_on);
                // Kills any running tween first so repeated calls do not stack loops;
                // DOKill(false) stops the tween without jumping to its end.
                mIsNewObj.GetComponent<RectTransform>().DOKill(false);
                mIsNewObj.GetComponent<RectTransform>().localScale = Vector3.one * 0.8f;
                mIsNewObj.GetComponent<RectTransform>()
                         .DOScale(Vector3.one, 0.5f)
                         .SetLoops(-1, DG.Tweening.LoopType.Yoyo);
            }
            else
            {
                mIsNewObj.GetComponent<RectTransform>().DOKill(false);
                mIsNewObj.SetActive(is_on);
            }
        }

        /// <summary>
        /// Forwards the click to onSelect with this card, but only while clicks are enabled.
        /// </summary>
        public void OnPointerClick(PointerEventData eventData)
        {
            if(mIsClickEnable)
            {
				Soccer.Common.Util.Action.Call(onSelect, this);
            }
        }
    }
}
