/*
 * Shows the captain's skill and the friend's skill side by side, each with a small card, a skill
 * name, a description and a player name. Awake finds the Captain and Friend sections under the
 * window contents, puts a small card in place of each PlayerIcon placeholder and fills in default
 * texts. Init then overwrites only the sections whose data is non-null, so a missing captain or
 * friend keeps the "not set" text. Close and the close button destroy the dialog's object.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Soccer
{
    namespace UI
    {
        namespace Dialog
        {
            using Common = Soccer.Common;
            public class UI_CheckSkillDialog : UI_DialogAbstract
            {
                /// <summary>
                /// After Awake this holds the created card's RectTransform, not the placeholder
                /// that was found by name.
                /// </summary>
                private RectTransform mCaptainPlayerIcon;

                private Text mTextCaptainSkillName;

                private Text mTextCaptainSkillDescription;

                private Text mTextCaptainPlayerName;

                private RectTransform mFriendPlayerIcon;

                private Text mTextFriendSkillName;

                private Text mTextFriendSkillDescription;

                private Text mTextFriendPlayerName;

                protected override void Awake()
                {
                    // Everything below runs once per instance, before Init can fill in any data.
                    base.Awake();

                    // The same small card prefab is instantiated for both sections.
                    var prefab = Resources.Load(Common.ResourceInfo.UI.Card.CreateSmallCard().path) as GameObject;
                    // Child paths such as Captain/TextSkillName are looked up under the window
                    // controller's Contents, so that hierarchy must exist or the lookups fail.
                    var transform = this.GetComponent<UI_DialogWindowController>().Contents.transform;

                    // キャプテンのアイコン
                    var captain_path = "Captain";
                    // The placeholder is found first so its parent and layout can be reused for
                    // the card.
                    mCaptainPlayerIcon = transform.FindChild(string.Format("{0}/PlayerIcon", captain_path)).GetComponent<RectTransform>();
                    var icon = this.InstantiateChild(prefab, mCaptainPlayerIcon.parent.gameObject);
                    // AttachPlayerIcon hides the placeholder and returns the card's transform,
                    // which replaces the field.
                    mCaptainPlayerIcon = this.AttachPlayerIcon(icon, mCaptainPlayerIcon);

                    // キャプテンスキル名
                    mTextCaptainSkillName = transform.FindChild(string.Format("{0}/TextSkillName", captain_path)).GetComponent<Text>();

                    // キャプテンスキルの説明文
                    mTextCaptainSkillDescription = transform.FindChild(string.Format("{0}/TextSkillDescription", captain_path)).GetComponent<Text>();

                    // キャプテン選手名
                    mTextCaptainPlayerName = transform.FindChild(string.Format("{0}/TextPlayerName", captain_path)).GetComponent<Text>();

                    // キャプテンを初期化
                    mTextCaptainSkillName.text = "無し";
                    // These defaults stay visible when Init receives null for the captain.
                    mTextCaptainSkillDescription.text = "無し";
                    mTextCaptainPlayerName.text = "キャプテンが設定されていません";

                    // フレンドのアイコン
                    var friend_path = "Friend";
                    mFriendPlayerIcon = transform.FindChild(string.Format("{0}/PlayerIcon", friend_path)).GetComponent<RectTransform>();
                    icon = this.InstantiateChild(prefab, mFriendPlayerIcon.parent.gameObject);
                    // Same placement as for the captain, using the Friend section's placeholder.
                    mFriendPlayerIcon = this.AttachPlayerIcon(icon, mFriendPlayerIcon);

                    // フレンドスキル名
                    mTextFriendSkillName = transform.FindChild(string.Format("{0}/TextSkillName", friend_path)).GetComponent<Text>();

                    // フレンドスキルの説明文
                    mTextFriendSkillDescription = transform.FindChild(string.Format("{0}/TextSkillDescription", friend_path)).GetComponent<Text>();

                    // フレンド選手名
                    mTextFriendPlayerName = transform.FindChild(string.Format("{0}/TextPlayerName", friend_path)).GetComponent<Text>();

                    // フレンドを初期化
                    mTextFriendSkillName.text = "無し";
                    mTextFriendSkillDescription.text = "無し";
                    mTextFriendPlayerName.text = "フレンドが設定されていません";
                }

                /// <summary> 
                /// 開く
                /// </summary>
                public override void Open()
                {
                }

                /// <summary>
                /// 閉じる
                /// </summary>
                public override void Close()
                {
                    Destroy(this.gameObject);
                }

                /// <summary>
                /// 初期化
                /// </summary>
                public void Init(UIScene.PlayerDetailData captain, UIScene.PlayerDetailData friend)
                {
                    // キャプテンデータを反映
                    if (captain != null)
                    {
                        mTextCaptainSkillName.text = captain.captain_skill_name;
                        mTextCaptainSkillDescription.text = captain.captain_skill_description;
                        mTextCaptainPlayerName.text = captain.player_name;
                        // Looks up the card controller inside the card placed in Awake, so Awake
                        // must have run before Init.
                        var icon_controller = mCaptainPlayerIcon.GetComponentInChildren<UI_PlayerSmallCardController>();
                        icon_controller.SetCardImage(captain.cardId);
                        icon_controller.ShowCardOnly();
                    }

                    // フレンドデータを反映
                    if (friend != null)
                    {
                        // The friend section reads captain_skill_name and
                        // captain_skill_description, the same fields used for the captain.
                        mTextFriendSkillName.text = friend.captain_skill_name;
                        mTextFriendSkillDescription.text = friend.captain_skill_description;
                        mTextFriendPlayerName.text = friend.player_name;
                        var icon_controller = mFriendPlayerIcon.GetComponentInChildren<UI_PlayerSmallCardController>();
                        icon_controller.SetCardImage(friend.cardId);
                        icon_controller.ShowCardOnly();
                    }
                }

                /// <summary>
                /// プレイヤアイコンを添付する
                /// </summary>
                RectTransform AttachPlayerIcon(GameObject dst, RectTransform src)
                {
                    // Copies size, anchors and pivot from the placeholder and puts the card at its
                    // anchor position, then hides the placeholder so only the card shows.
                    var rt = dst.GetComponent<RectTransform>();
                    rt.sizeDelta = src.sizeDelta;
                    rt.anchorMax = src.anchorMax;
                    rt.anchorMin = src.anchorMin;
                    rt.pivot = src.pivot;
                    rt.anchoredPosition = UnityEngine.Vector2.zero;
                    src.gameObject.SetActive(false);
                    return rt;
                }

                public void OnButtonClose()
                {
                    Close();
                }

                public void OnButtonHelp()
                {
                }
            }
        }
    }
}
