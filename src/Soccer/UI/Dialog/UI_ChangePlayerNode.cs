/*
 * Drives one row of a player-swap list. SetInfo copies a PlayerListData into the row's labels,
 * skill scroller and strength grid, and keeps that data so OnButton can pass it back through the
 * callback given to Init. The row holds two content panels, which ChangeView swaps with a vertical
 * squash-and-expand tween. OutView and InView switch the row's graphics off and on without
 * deactivating it. The SetMask methods cover the row with a pulsing message and disable its button
 * until ClearMask runs.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Soccer.Common;
using DG.Tweening;


namespace Soccer.UI.Dialog
{
    public class UI_ChangePlayerNode : MonoBehaviour
    {
        [SerializeField]
        private Text mUIName;
        [SerializeField]
        private Text mUILevel;
        [SerializeField]
        private List<Text> mNumParam;
        [SerializeField]
        private Text mNumTotal;
        [SerializeField]
        private Text mUICaptainSkill;
        [SerializeField]
        private Text mUIActionSkill;
        [SerializeField]
        private UI_LoopScrollSkillname mUIActionSkillMulti;
        [SerializeField]
        private UI_PositionGridController mStrongPoint;
        [SerializeField]
        private Text mUIMaskText;
        [SerializeField]
        private GameObject mObjMask;
        /// <summary>
        /// Two alternative content panels. The hidden one is either inactive or parked at HIDE_POS,
        /// and ChangeView decides which panel is showing by whether mObjCont1 is active and at x 0.
        /// </summary>
        [SerializeField]
        private GameObject mObjCont1;
        [SerializeField]
        private GameObject mObjCont2;
        /// <summary>
        /// Graphics that OutView disables and InView re-enables, while the GameObject and its
        /// layout stay active.
        /// </summary>
        [SerializeField]
        private List<Graphic> mOnOffList;
        [SerializeField]
        private GameObject mIconParent;
        [SerializeField]
        private Image mBGImage;
        /// <summary>
        /// Background sprites: the inside sprite goes with the first panel and the outside sprite
        /// with the second.
        /// </summary>
        [SerializeField]
        private Sprite mBGInside;
        [SerializeField]
        private Sprite mBGOutside;
        /// <summary>
        /// Icon currently parented under mIconParent. The row destroys it when it is replaced or
        /// deleted.
        /// </summary>
        private GameObject mIcon;

        [SerializeField]
        private Button mButton;
        [SerializeField]
        private RectTransform mRectTrans;
        private int mTotal;
        private static readonly Vector3 VECTOR3_ONE = new Vector3(1, 1, 1);
        /// <summary>
        /// Scale target with y at 0, which flattens the row vertically midway through ChangeView.
        /// </summary>
        private static readonly Vector3 VIEW_SCALE = new Vector3(1, 0, 1);
        private static readonly Vector3 SHOW_POS = new Vector3(0, 0, 0);
        /// <summary>
        /// Offset that moves a panel 1000 units along x to take it out of view without deactivating
        /// it.
        /// </summary>
        private static readonly Vector3 HIDE_POS = new Vector3(1000, 0, 0);
        protected readonly string PLAYER_ICON_NAME = "PlayerIcon";
        public int ParamTotal { get { return mTotal; } }
        public UIScene.PlayerListData mMyData;
        private System.Action<UIScene.PlayerListData> mPressedCallback;

        /// <summary>
        /// Reads mMyData, so SetInfo must run first; until then mMyData is null and the access
        /// throws. IsSameUserCardId has the same precondition.
        /// </summary>
        public bool IsSameRegistrationNumber(int regNo)
        {
            return regNo == mMyData.registrationNumber;
        }

        public bool IsSameUserCardId(long user_card_id)
        {
            return mMyData.userCardId == user_card_id;
        }

        /// <summary>
        /// Leaves the first panel active with the inside background and the second panel inactive,
        /// which ChangeView reads as the first panel showing. Also stores the callback that
        /// OnButton uses.
        /// </summary>
        public void Init( System.Action<UIScene.PlayerListData> callback)
        {
            mObjCont1.SetActive(true);
            mObjCont2.SetActive(true);
            mBGImage.sprite = mBGInside;

            mPressedCallback = callback;

            mObjCont2.SetActive(false);
        }

        public void DeleteIcon()
        {
            if (mIcon != null)
            {
                GameObject.Destroy(mIcon);
            }
            mIcon = null;
        }

        /// <summary>
        /// Any previous icon is destroyed first. SetParent keeps the icon's world transform by
        /// default, so scale and anchored position are reset afterwards to seat it at the parent's
        /// anchor at natural size.
        /// </summary>
        public void SetIcon(GameObject icon)
        {
            DeleteIcon();
            mIcon = icon;
            mIcon.transform.SetParent(mIconParent.transform);
            icon.GetComponent<RectTransform>().localScale = Vector3.one;
            icon.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
        }

        public void SetInfo(UIScene.PlayerListData pld)
        {
            mMyData = pld;

            //全部足す
            mTotal = 0;
            // ParamTotal adds every entry in the list, however long it is.
            foreach (int i in pld.player_parameter_list)
            {
                mTotal += i;
            }

            //名前
            mUIName.text = pld.fullName;
            //Lv
            mUILevel.text = "Lv." + Mathf.Clamp(pld.level, 1, 100);

            //能力値
            for(var j = 0;j < mNumParam.Count;j++)
            {
                // The parameter list needs at least as many entries as mNumParam. Each value is
                // clamped to 0..999 for display, so 1200 shows as 999. The total label below adds
                // only the first six entries and clamps to 0..9999.
                mNumParam[j].text = Mathf.Clamp(pld.player_parameter_list[j], 0, 999).ToString();
            }

            //合計値
            mNumTotal.text = Mathf.Clamp(pld.player_parameter_list[0] +
                                         pld.player_parameter_list[1] +
                                         pld.player_parameter_list[2] +
                                         pld.player_parameter_list[3] +
                                         pld.player_parameter_list[4] +
                                         pld.player_parameter_list[5], 0, 9999 ).ToString();

            //キャプテンスキル
            if(string.IsNullOrEmpty(pld.leader_skill_name))
            {
                // A null or empty leader skill name shows the fixed none text.
                mUICaptainSkill.text = "無し";
            }
            else
            {
                mUICaptainSkill.text = pld.leader_skill_name;
            }

            // Collects the names to scroll. The list field wins over the single name, and equipped
            // skill names are appended after either one. Example: an empty list, single name A and
            // equipped [B] give [A, B].
            var action_skills = new List<string>();

            if (pld.action_skill_names != null && 0 < pld.action_skill_names.Count) 
            {
                for(int i = 0, imax = pld.action_skill_names.Count; i < imax; i++) {
                    action_skills.Add(pld.action_skill_names[i]);
                }
            } 
            else if (!string.IsNullOrEmpty(pld.action_skill_name)) 
            {
                action_skills.Add(pld.action_skill_name);
            }

            if (pld.equipActionSkillNames != null && 0 < pld.equipActionSkillNames.Count) 
            {
                for(int i = 0, imax = pld.equipActionSkillNames.Count; i < imax; i++) {
                    action_skills.Add(pld.equipActionSkillNames[i]);
                }
            }

            //アクションスキル
            if(0 < action_skills.Count)
            {
                // With at least one name, the scrolling view replaces the plain label; with none,
                // the plain label shows the none text.
                mUIActionSkill.gameObject.SetActive(false);
                mUIActionSkillMulti.gameObject.SetActive(true);
                mUIActionSkillMulti.SetScrollTexts(action_skills, 1);
            }
            else 
            {
                mUIActionSkill.gameObject.SetActive(true);
                mUIActionSkill.text = "無し";
                mUIActionSkillMulti.gameObject.SetActive(false);
            }

            

            //強み
            mStrongPoint.SetStrongPoint(pld.strong_point_list);
        }

        public void ClearMask()
        {
            mObjMask.SetActive(false);
            mButton.interactable = true;
            // Stops the pulsing fade started by the SetMask methods. The text color stays wherever
            // the tween left it.
            mUIMaskText.DOKill();
        }

        /// <summary>
        /// Each SetMask method shows the mask, disables the button and sets a translated message.
        /// It then resets the color to white and kills any running tween before starting an endless
        /// one-second yoyo between alpha 1 and 0.3, so repeated calls never stack tweens.
        /// </summary>
        public void SetMaskSamePlayer()
        {
            mObjMask.SetActive(true);
            mButton.interactable = false;
            mUIMaskText.text = Singleton<TextManager>.I.Translate(Lang.STAMEN_CHANGEPLAYER_OFFMASK_ALREADY_PERSON);
            mUIMaskText.color = Color.white;
            mUIMaskText.DOKill();
            mUIMaskText.DOColor(new Color(1, 1, 1, 0.3f), 1).SetLoops(-1, LoopType.Yoyo);

        }

        /// <summary>
        /// Reports only the mask's active flag, so a button disabled by SetDisableButton alone does
        /// not count as masked.
        /// </summary>
        public bool IsMasked()
        {
            return mObjMask.activeSelf;
        }

        public void SetMaskStamened()
        {
            mObjMask.SetActive(true);
            mButton.interactable = false;
            mUIMaskText.text = Singleton<TextManager>.I.Translate(Lang.STAMEN_CHANGEPLAYER_OFFMASK_ALREADY_STAMEN);
            mUIMaskText.DOKill();
            mUIMaskText.color = Color.white;
            mUIMaskText.DOColor(new Color(1, 1, 1, 0.3f), 1).SetLoops(-1, LoopType.Yoyo);
        }

        public void SetMaskGKAndOther()
        {
            mObjMask.SetActive(true);
            mButton.interactable = false;
            mUIMaskText.text = Singleton<TextManager>.I.Translate(Lang.STAMEN_CHANGEPLAYER_OFFMASK_STAMEN_GK);
            mUIMaskText.DOKill();
            mUIMaskText.color = Color.white;
            mUIMaskText.DOColor(new Color(1, 1, 1, 0.3f), 1).SetLoops(-1, LoopType.Yoyo);
        }

        public void SetMaskEquipped()
        {
            mObjMask.SetActive(true);
            mButton.interactable = false;
            mUIMaskText.text = Singleton<TextManager>.I.Translate(Lang.STAMEN_CHANGEPLAYER_OFFMASK_EQUIPPED);
            mUIMaskText.DOKill();
            mUIMaskText.color = Color.white;
            mUIMaskText.DOColor(new Color(1, 1, 1, 0.3f), 1).SetLoops(-1, LoopType.Yoyo);
        }

        /// <summary>
        /// Disables the button without showing the mask; ClearMask turns it back on.
        /// </summary>
        public void SetDisableButton()
        {
            mButton.interactable = false;
        }

        /// <summary>
        /// Hides the row's graphics and icon while keeping the row active; InView reverses this.
        /// </summary>
        public void OutView()
        {
            foreach(var i in mOnOffList)
            {
                i.enabled = false;
            }
            if(mIconParent != null)
            {
                mIconParent.SetActive(false);
            }
        }

        /// <summary>
        /// Swaps panels with a squash. It collapses y over 0.1 s, moves the panels while the row is
        /// flat, expands over 0.1 s, then calls end_callback, about 0.2 s in all. The first branch
        /// runs only when the first panel is active and at x 0. Every other state, including the
        /// first panel parked at HIDE_POS, takes the second branch and brings the first panel back.
        /// </summary>
        public void ChangeView(System.Action end_callback)
        {
            if (mObjCont1.activeSelf)
            {
                if (mObjCont1.transform.localPosition.x == SHOW_POS.x)
                {
                    mBGImage.sprite = mBGOutside;
                    mRectTrans.DOScale(VIEW_SCALE, 0.1f).OnComplete(() =>
                    {
                        // The expand tween starts before the panels move, but both happen in the
                        // same callback, so the swap happens while the row has zero height.
                        mRectTrans.DOScale(VECTOR3_ONE, 0.1f).OnComplete(()=>{
                            Util.Action.Call(end_callback);
                        });
                        // A panel that is already active is shown by moving it back to x 0; one
                        // still inactive, as after Init, is just activated.
                        if (mObjCont2.activeSelf)
                        {
                            mObjCont2.transform.localPosition = SHOW_POS;
                        }
                        else
                        {
                            mObjCont2.SetActive(true);
                        }
                        mObjCont1.transform.localPosition = HIDE_POS;
                    });
                    return;
                }
            }
            mBGImage.sprite = mBGInside;
            mRectTrans.DOScale(VIEW_SCALE, 0.1f).OnComplete(() =>
            {
                if (mObjCont1.activeSelf)
                {
                    mObjCont1.transform.localPosition = SHOW_POS;
                }
                else
                {
                    mObjCont1.SetActive(true);
                }
                mObjCont2.transform.localPosition = HIDE_POS;
                mRectTrans.DOScale(VECTOR3_ONE, 0.1f).OnComplete(() =>
                {
                    Util.Action.Call(end_callback);
                });
            });
        }

        public void InView()
        {
            for(int i = 0, max = mOnOffList.Count;i < max;i++)
            {
                mOnOffList[i].enabled = true;
            }
            if (mIconParent != null)
            {
                mIconParent.SetActive(true);
            }
        }

        /// <summary>
        /// Passes the stored row data to the callback set in Init.
        /// </summary>
        public void OnButton()
        {
            Util.Action.Call<UIScene.PlayerListData>(mPressedCallback, mMyData);
        }

        void OnCullStateChanged(bool is_cull)
        {
        }
    }
}
