/*
 * Shows one player in a substitution screen and lets a bench player be dragged onto a field player
 * so the two trade places. SetData fills the node from a PlayerChangeData and loads its sprites.
 * Dragging a node that is on the bench both now and at setup hides it and carries a shared proxy
 * node, moveObj, under the pointer. Dropping on an unfocused field node whose goalkeeper status
 * matches swaps data and sprites between the two nodes, focuses the target and reports both idx
 * values through onChangePlayer. Hover, drop and fade tweens all use this GameObject's instance ID
 * as their DOTween id, so one Kill stops any of them, and moveObj must be set before a drag
 * starts.
 */
using DG.Tweening;
using Soccer.Common;
using Soccer.Common.Util;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Soccer.UI.Dialog
{
    /// <summary>
    /// 選手交代で使用する選手用ノードスクリプト
    /// 
    /// プレイヤーチェンジ専用
    /// ギャラでの使用はNG
    /// </summary>
    public class PlayerChangeNode : MonoBehaviour, IDragHandler, IInitializePotentialDragHandler, IDropHandler, IEndDragHandler, IPointerExitHandler, IBeginDragHandler, IPointerEnterHandler
    {
        /// <summary>
        /// Player currently shown; SetData replaces it, and its isBench flag decides whether this
        /// node can be dragged or dropped on.
        /// </summary>
        PlayerChangeData mPlayerData;

        /// <summary> マネージャからペイロードされる UICamera </summary>
        protected Camera mUICamera;

        /// <summary> RectTransform コンポーネント ( キャッシュ取得 ) </summary>
        private RectTransform mMyTransform;

        /// <summary> CanvasGroup コンポーネント ( キャッシュ取得 ) </summary>
        private CanvasGroup mCanvasGroup;

        /// <summary> フォーカス時に表示する親のゲームオブジェクト </summary>
        [SerializeField] GameObject mForcus;

        /// <summary> ヘルパー表示制御用ゲームオブジェクト </summary>
        [SerializeField] GameObject mHelper;

        /// <summary> 選手の名前 テキスト </summary>
        [SerializeField] Text mPlayerName;

        /// <summary> レアリティ表示用のオブジェクトリスト </summary>
        [SerializeField] System.Collections.Generic.List<GameObject> mRarityList;

        /// <summary> ポジション表示用のオブジェクトリスト </summary>
        [SerializeField] System.Collections.Generic.List<GameObject> mPositionList;

        /// <summary> 選手のスタミナを体調ゲージとして使う </summary>
        [SerializeField] Slider mStaminaGuage;

        /// <summary>
        /// Found by name under this node in SetData; they stay null until SetData has run, and the
        /// drag and drop handlers read them.
        /// </summary>
        Image iconImage;
        Image bodyImage;
        Image positionImage;

        /// <summary>
        /// Bench status captured only by the public SetData; the swap overload leaves it alone, so
        /// it keeps the node's starting role after players trade places.
        /// </summary>
        bool isDefaultBench;

        #region PlayerChangeManagerで参照されている
        #region プロパティー
        /// プレイヤーデータプロパティ
        public PlayerChangeData playerDaya { get { return mPlayerData; } }


        /// <summary> Listener用の Action 類 </summary>
        public System.Action<int, int> onChangePlayer = null;
        #endregion

        #region プロパティ
        /// 移動さす用のオブジェクト フィールドから格納される UI_TrainingPlayerNode が PlayerChangeManager で受け取る
        public PlayerChangeNode moveObj {
            // Proxy node that follows the pointer during a drag; OnBeginDrag, OnDrop and OnEndDrag
            // all use it without a null check.
            get;
            set;
        }

        /// シーン中に１回でもドラッグしたか
        public bool isChanged
        {
            // Set on the dragged bench node by a successful drop and turned into hadChanged by
            // that node's OnEndDrag; while true, OnDrop rejects the node as a source.
            get;
            set;
        }

        public bool isForcused
        {
            // Follows the focus object, which a successful drop turns on, so a field slot that
            // already received a substitute refuses further drops; it also reads false when a
            // parent of mForcus is inactive.
            get { return mForcus.activeInHierarchy; }
        }
        #endregion
        #endregion

        #region privete変数

        /// <summary>
        /// Set only after OnBeginDrag passes its checks, so OnDrag ignores drags that were rejected
        /// at the start.
        /// </summary>
        bool isDrag = false;
        /// <summary>
        /// Once true it stays true, so this bench slot is dimmed to half alpha at the end of each
        /// later drag.
        /// </summary>
        bool hadChanged = false;
        /// フェードアニメーション時間
        readonly float FADE_OUT_DURATION = 1f;
        /// フェードアニメーション移動量
        readonly float FADE_OUT_MOVE_TO = 20.0f;
        #endregion


        #region MonoBehaviourメソッド

        /// <summary>
        /// Awake イベント
        /// </summary>
		void Awake()
        {
            // RectTransform コンポーネント 取得
            mMyTransform = GetComponent<RectTransform>();

            // CanvasGroup コンポーネント 取得
            mCanvasGroup = GetComponent<CanvasGroup>();

            // Mane_Scene
            mUICamera = GameObject.Find("UI_Camera").GetComponent<Camera>();

            // Fades the focus image to zero alpha in 0.5 s and back, looping forever (-1 with
            // Yoyo), so the focus frame blinks whenever it is active.
            mForcus.GetComponent<Image>().DOFade(0, 0.5f)
            .SetLoops(-1, LoopType.Yoyo);

            // フォーカス非表示
            SetForcus(false);

            // ヘルパー 非表示
            mHelper.SetActive(false);

            // フラグをまずはfalseに
            isChanged = false;
        }
        #endregion //MonoBehaviourメソッド

        #region Public メソッド


        /// <summary>
        /// データ セット
        /// </summary>
        public void SetData(PlayerChangeData data)
        {
            mPlayerData = new PlayerChangeData(data);

            // Only this overload records the starting bench state, so a node first set up as a
            // field player can never become a drag source.
            isDefaultBench = data.isBench;

            mPlayerName.text = data.name;

            for (int i = 0, max = mPositionList.Count; i < max; i++)
            {
                // Shows the single marker whose index equals positionType; a value outside the
                // list shows none.
                mPositionList[i].SetActive(i == data.positionType);
            }

            for (int i = 0, max = mRarityList.Count; i < max; i++)
            {
                // Rarity is counted from 1: rarity 3 turns on mRarityList[2], while 0 or a value
                // above the list size shows nothing.
                mRarityList[i].SetActive(i == data.rarity - 1);
            }

            // The maximum is set before the value because Slider clamps value to its range;
            // setting the value first against a smaller old max would cut it short.
            mStaminaGuage.maxValue = data.staminaMax;
            mStaminaGuage.value = data.staminaNow;

            mHelper.SetActive(data.isHelper);

            // アイコン画像をドラッグ移動用のオブジェクトへセット
            iconImage = transform.FindChild("IconImage").GetComponent<Image>();
            // Sprites are fetched by id through the asset bundle helpers; the swap overload later
            // reuses these loaded sprites instead of fetching them again.
            iconImage.SetAssetBundleSprite(AssetBundleManager.PlayerSprite.Face(mPlayerData.modelId));

            // ポジション画像をドラッグ移動用のオブジェクトへセット
            positionImage = transform.FindChild("PositionImage").GetComponent<Image>();
            positionImage.SetAssetBundleSprite(AssetBundleManager.PlayerSprite.Position(mPlayerData.positionType));

            // イラスト画像をドラッグ移動用のオブジェクトへセット
            bodyImage = transform.FindChild("BodyImage").GetComponent<Image>();
            // Goalkeepers use a separate body sprite builder; every other position uses BodyPl
            // with the same team, rarity, card type and uniform arguments.
            if(data.positionType == (int)PersonPosition.GK)
            {
                bodyImage.SetAssetBundleSprite(AssetBundleManager.PlayerSprite.BodyGk(data.teamId,data.rarity,data.cardType,data.uniformPath));
            }else
            {
                bodyImage.SetAssetBundleSprite(AssetBundleManager.PlayerSprite.BodyPl(data.teamId,data.rarity,data.cardType,data.uniformPath));
            }

            // 自分の透明度を変更
            mCanvasGroup.alpha = 1;
        }

        /// <summary>
        /// チェンジ制御
        /// </summary>
        void SetData(PlayerChangeData data, Sprite icon, Sprite body, Sprite position)
        {
            // Swap overload: takes the player data plus sprites already loaded by another node,
            // and leaves isDefaultBench unchanged.
            mPlayerData = new PlayerChangeData(data);

            mPlayerName.text = data.name;

            for (int i = 0, max = mPositionList.Count; i < max; i++)
            {
                mPositionList[i].SetActive(i == data.positionType);
            }

            for (int i = 0, max = mRarityList.Count; i < max; i++)
            {
                mRarityList[i].SetActive(i == data.rarity - 1);
            }

            mStaminaGuage.maxValue = data.staminaMax;
            mStaminaGuage.value = data.staminaNow;

            // The helper badge follows the incoming player, since helper status travels with the
            // data during a swap.
            mHelper.SetActive(data.isHelper);
            // アイコン画像をドラッグ移動用のオブジェクトへセット
            iconImage = transform.FindChild("IconImage").GetComponent<Image>();
            iconImage.sprite = icon;

            // イラスト画像をドラッグ移動用のオブジェクトへセット
            bodyImage = transform.FindChild("BodyImage").GetComponent<Image>();
            bodyImage.sprite = body;

            // ポジション画像をドラッグ移動用のオブジェクトへセット
            positionImage = transform.FindChild("PositionImage").GetComponent<Image>();
            positionImage.sprite = position;

            // 自分の透明度を変更
            mCanvasGroup.alpha = 1;
        }

        /// <summary>
        /// Turning focus on is what blocks further drops on this node, through isForcused.
        /// </summary>
        public void SetForcus(bool is_on)
        {
            mForcus.SetActive(is_on);
        }

        /// <summary>
        /// フェードアウトアニメーションを再生
        /// </summary>
        public void FadeOut()
        {
            // Alpha is reset to 1 first, so the fade always starts fully visible whatever state
            // the node was in.
            SetVisible(true);

            // The start position is captured so the node rises by FADE_OUT_MOVE_TO (20 units) over
            // FADE_OUT_DURATION (1 s) while its alpha goes from 1 to 0; Join makes both tweens run
            // together.
            Vector2 anchor = mMyTransform.anchoredPosition;

            // シーケンスで再生
            var seq = DOTween.Sequence();

            // 一意の ID
            seq.SetId<Sequence>(gameObject.GetInstanceID());

            // フェードアウトアニメーションを制作
            seq.Append(//Sequence
                DOTween.To(//Controller.CustomTo<float>
                    () => mCanvasGroup.alpha,//getter
                    (float x) => mCanvasGroup.alpha = x,//setter
                    0,//End type<T>
                    FADE_OUT_DURATION//duration
                )
            );

            // 位置アニメーションを追加
            seq.Join(//Tween seq.Join(Tween);
                  mMyTransform.DOAnchorPos(
                    new Vector2(anchor.x, anchor.y + FADE_OUT_MOVE_TO), 
                    FADE_OUT_DURATION,
                    false
                )
            );
        }

        /// <summary>
        /// フェードアウトアニメーションを強制破棄
        /// </summary>
        public void ForceStopFadeOut()
        {
            // 一意の ID で Kill
            DOTween.Kill(gameObject.GetInstanceID());

            // 表示状態へ復帰
            mCanvasGroup.alpha = 1;
        }

        /// <summary>
        /// 表示ON/OFF
        /// </summary>
        public void SetVisible(bool is_on)
        {
            // Only CanvasGroup alpha changes; the node keeps its place in the layout, and alpha
            // alone does not stop pointer events.
            mCanvasGroup.alpha = is_on ? 1 : 0;
        }
        #endregion //Public メソッド

        #region ポインター 制御メソッド

        /// <summary>
        /// ドラッグ時のしきい値を設定を変更する
        /// </summary>
        public void OnInitializePotentialDrag(PointerEventData eventData)
        {
            // With the threshold off, OnBeginDrag fires on the first pointer movement instead of
            // after the EventSystem's drag distance.
            eventData.useDragThreshold = false; //ドラッグ時のしきい値を有効にしない
        }

        /// <summary>
        /// ドラッグ中の開始 メソッド
        /// </summary>
        public void OnBeginDrag(PointerEventData eventData)
        {
            // Catches a destroyed Unity object, whose overloaded equality reports null while the
            // C# reference still exists.
            if (this == null)
            {
                return;
            }
            // ドラッグができないノードは無視する
            if (!mPlayerData.isBench || !isDefaultBench)
            {
                // Only a node that is on the bench both now and at setup may start a drag; a field
                // node, or a bench slot already swapped out, stops here.
                return;
            }

            // Without a face sprite there is nothing to hand to the proxy, so the drag is not
            // started.
            if (iconImage.sprite == null || bodyImage == null || positionImage == null)
            {
                return;
            }

            // From here on, OnDrag moves the proxy.
            isDrag = true;

            // 操作決定音_選手ドラッグ開始時
            SoundUtil.I.CallSE(105);
                

            // ドラッグ移動用オブジェクトの初期化
            moveObj.ForceStopFadeOut();

            // ドラッグ移動用オブジェクトへ選手のデータを渡して初期化
            moveObj.SetData(mPlayerData, iconImage.sprite , bodyImage.sprite,  positionImage.sprite);

            // ドラッグ移動用オブジェクトをタッチした座標へ移動
            Vector3 to = Vector3.zero;
           // Converts the pointer's screen position into a world point on the plane of this node's
           // RectTransform through the UI camera, so the proxy lands under the finger.
           RectTransformUtility.ScreenPointToWorldPointInRectangle(
                mMyTransform,
                eventData.position,
                mUICamera,
                out to
              );
            // Places the proxy under the pointer; this node is hidden next, so only the proxy is
            // seen moving.
            moveObj.transform.position = to;

            // 自分の表示を不可視に
            SetVisible(false);
        }

        /// <summary>
        /// ドラッグ中イベント
        /// </summary>
        public void OnDrag(PointerEventData eventData)
        {
            // Same destroyed-object guard as in OnBeginDrag.
            if (this == null)
            {
                return;
            }

            // ドラッグ中か
            if (!mPlayerData.isBench || !isDefaultBench)
            {
                // Repeats the bench check from OnBeginDrag, so a node that lost bench status
                // mid-drag stops moving the proxy.
                return;
            }
            if (!isDrag)
            {
                return;
            }

            // ドラッグ移動用オブジェクトをタッチした座標へ移動
            Vector3 to = Vector3.zero;
            RectTransformUtility.ScreenPointToWorldPointInRectangle(mMyTransform, eventData.position, mUICamera, out to);
            // Each drag event projects the pointer again, so the proxy follows continuously.
            moveObj.transform.position = to;
        }

        /// <summary>
        /// ドロップイベント
        /// ドロップ時に移動用オブジェクトを削除する
        /// </summary>
        public void OnDrop(PointerEventData eventData)
        {
            if (this == null)
            {
                return;
            }

            // ドロップ移動先が選手かベンチか
            if (mPlayerData.isBench || isDefaultBench)
            {
                // Only a node that was a field slot both now and at setup accepts a drop; bench
                // nodes ignore it.
                return;
            }

            if (iconImage.sprite == null || bodyImage == null || positionImage == null)
            {
                return;
            }

            // The target must hold a field player, must not be marked changed and must not already
            // show focus from an earlier substitution.
            if (!mPlayerData.isBench && !isChanged && !isForcused)
            {
                // チェンジ元から
                PlayerChangeNode comp = eventData.pointerDrag.GetComponent<PlayerChangeNode>();

                // pointerDrag is the object where the drag began; a source that is not a
                // PlayerChangeNode, or lacks sprites, is ignored.
                if (comp == null || comp.iconImage.sprite == null || comp.bodyImage == null || comp.positionImage == null)
                {
                    return;
                }
                if (comp == null)
                {
                    return;
                }

                // The source must currently hold a bench player and must not still carry the
                // isChanged mark from a finished swap.
                if (!comp.playerDaya.isBench || comp.isChanged)
                {
                    return;
                }

                //gk is 4
                bool self_isPositionType_Goalkeeper = playerDaya.positionType == (int)PersonPosition.GK ? true : false;
                //gk is 4
                bool comp_isPositionType_Goalkeeper = comp.playerDaya.positionType == (int)PersonPosition.GK ? true : false;
                //ゴールキーパーの位置から変更するか変更前がゴールキーパーの時は使えない
                if(self_isPositionType_Goalkeeper != comp_isPositionType_Goalkeeper)
                {
                    // Goalkeepers and outfield players only swap within their own group: GK for
                    // GK, outfield for outfield.
                    return;
                }

                // チェンジ先のインデックスを取得
                int id = 0;
                int playerId = 0;
                // id is the incoming bench player's idx and playerId the outgoing field player's;
                // onChangePlayer receives them in that order.
                id = comp.playerDaya.idx;
                playerId = mPlayerData.idx;

                // 自分をフォーカス ON
                SetForcus(true);

                // 自分のデータを退避
                PlayerChangeData data = new PlayerChangeData(mPlayerData);
                // The target's data and sprites are saved before SetData overwrites them, because
                // they go to the source next.
                Sprite icon = iconImage.sprite;
                Sprite body = bodyImage.sprite;
                Sprite position = positionImage.sprite;
                // チェンジ元の非ベンチメンバーの情報を自分にセット
                comp.playerDaya.isBench = false;
                // The incoming player's data is flagged as off the bench before it is copied into
                // this node.
                SetData(comp.playerDaya, comp.iconImage.sprite, comp.bodyImage.sprite, comp.positionImage.sprite);
                // The source receives the outgoing field player, whose isBench is false, so
                // OnBeginDrag will refuse to drag that slot again.
                comp.SetData(data, icon, body, position);

                // ドラッグ移動用オブジェクトを非表示に
                moveObj.SetVisible(false);

                // 次回、ドラッグ出来るようにフラグを有効に
                comp.isChanged = !isDefaultBench;

                // ドロップ演出を停止
                DOTween.Kill(gameObject.GetInstanceID());
                // Stops the hover pop from OnPointerEnter and settles the target back to scale 1
                // over 0.1 s.
                transform.DOScale(new Vector3(1.0f, 1.0f, 1.0f), 0.1f).SetEase(Ease.OutCubic);

                // Example: dragging bench idx 12 onto field idx 3 calls onChangePlayer with 12 and
                // then 3.
                Action.Call(onChangePlayer, id, playerId);
            }

        }

        /// <summary>
        /// ドラッグ中の終了 メソッド
        /// </summary>
        public void OnEndDrag(PointerEventData eventData)
        {
            if (this == null)
            {
                return;
            }

            // Runs on the dragged node whether or not a drop succeeded; the node is shown again
            // and the proxy hidden.
            isDrag = false;

            // 自分を表示
            SetVisible(true);

            // 移動オブジェクトを非表示に
            moveObj.SetVisible(false);

            // Failure path: a drop that did not swap leaves mPlayerData.isBench true, and a node
            // that started on the field also ends here.
            if (mPlayerData.isBench || !isDefaultBench)
            {
                // ドラッグ失敗音_選手ドロップ失敗時
                SoundUtil.I.CallSE(106);
                return;
            }
            // Trace: after a successful swap OnDrop set isChanged on this bench node; here it
            // becomes hadChanged, and alpha drops to 0.5 to mark the slot as used.
            if (isChanged)
            {
                isChanged = false;
                hadChanged = true;
            }
            if (hadChanged)
            {
                mCanvasGroup.alpha = 0.5f;
            }
        }

        /// <summary>
        /// ポインターが入ってきたイベント
        /// </summary>
        public void OnPointerEnter(PointerEventData eventData)
        {
            if (this == null)
            {
                return;
            }

            // Only a hover during a drag gets the pop; a plain pointer hover does nothing.
            if (eventData.dragging)
            {
                // チェンジ元がnullだったらダメ
                PlayerChangeNode comp = eventData.pointerDrag.GetComponent<PlayerChangeNode>();
                // Drags that did not start on a node with its sprites loaded are ignored.
                if (comp == null || comp.iconImage.sprite == null || comp.bodyImage == null || comp.positionImage == null)
                {
                    return;
                }

                //DOTweenSequenceを取得
                Sequence seq = DOTween.Sequence();

                //シーケンスを一意に設定
                seq.SetId<Sequence>(gameObject.GetInstanceID());

                //ドラッグ中の強調演出
                seq.Append(transform.DOScale(new Vector3(1.5f, 1.5f, 1.0f), 0.2f).SetEase(Ease.OutCubic));
                // Scales up to 1.5 in 0.2 s, then settles at 1.2 in 0.1 s, keeping the target
                // enlarged while hovered; the sequence id lets OnPointerExit or OnDrop kill it.
                seq.Append(transform.DOScale(new Vector3(1.2f, 1.2f, 1.0f), 0.1f).SetEase(Ease.OutCubic));
            }
        }

        /// <summary>
        /// ポインターが出ていった際のイベント
        /// </summary>
        public void OnPointerExit(PointerEventData eventData)
        {
            // ドロップ演出を停止
            DOTween.Kill(gameObject.GetInstanceID());
            // Killing by the instance ID also stops a running FadeOut on this node, since both use
            // the same id; scale then returns to 1 over 0.1 s.
            transform.DOScale(new Vector3(1.0f, 1.0f, 1.0f), 0.1f).SetEase(Ease.OutCubic);
        }
        #endregion //ポインター 制御メソッド
    }
}
