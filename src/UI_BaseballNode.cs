/*
 * Makes one player card in the baseball lineup screen draggable between a pool and member slots.
 * Dragging hides the card and moves a floating copy (m_MovingObj) under the pointer. Dropping on
 * another node makes that node's OnDrop swap data into whichever side is a member slot, while
 * dropping elsewhere empties a member slot or slides a pool card back. isLock blocks new drags and
 * drops until the move tweens finish, and onUpadteMember tells the owner the lineup changed. A
 * press held past intervalAction without dragging opens the player's status dialog.
 */
using DG.Tweening;
using Soccer.Common;
using Soccer.Common.Util;
using Soccer.UI.Dialog;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UI_BaseballNode : MonoBehaviour, IPointerDownHandler, IDragHandler, IPointerUpHandler, IDropHandler, IBeginDragHandler, IEndDragHandler, IPointerExitHandler
{
    private RectTransform m_RectTransform;
    private RectTransform MyRect
    {
        get
        {
            if (m_RectTransform == null)
            {
                m_RectTransform = GetComponent<RectTransform>();
            }
            return m_RectTransform;
        }
    }

    private RectTransform m_MoveRect;
    private RectTransform MoveRT
    {
        get
        {
            if (m_MoveRect == null)
            {
                m_MoveRect = m_MovingObj.GetComponent<RectTransform>();
            }
            return m_MoveRect;
        }
    }

    private CanvasGroup m_cg;
    public CanvasGroup CG
    {
        get
        {
            if (m_cg == null)
            {
                m_cg = GetComponentInChildren<CanvasGroup>();
            }
            return m_cg;
        }
    }

    /// <summary>
    /// Raised after any change to a member slot's contents.
    /// </summary>
    public System.Action onUpadteMember;

    /// <summary>
    /// Called with true at drag start and false at drag end, along with this card's position minus
    /// one and its rarity.
    /// </summary>
    public Action<bool, int, int> onDragging;

    /// <summary>
    /// Floating copy shown under the pointer while dragging; CopyData fills only its visuals.
    /// </summary>
    [SerializeField]
    UI_BaseballNode m_MovingObj;
    /// <summary>
    /// Member slots take data in SwapData and empty themselves when dragged off; pool nodes keep
    /// their card.
    /// </summary>
    [SerializeField]
    bool isMember;
    /// <summary>
    /// Set while a move or fade tween runs; a locked node can neither be dragged nor accept a drop.
    /// </summary>
    [HideInInspector]
    public bool isLock;
    /// <summary>
    /// Set by CheckSelected when this card must not be dragged: it is already chosen, its person is
    /// already used, or the node is empty.
    /// </summary>
    bool isDuplicatePerson;

    /// <summary>
    /// A negative person id marks an empty node, which CheckSelected hides.
    /// </summary>
    private int personId = -1;
    public int PersonId
    {
        get
        {
            return personId;
        }
        set
        {
            personId = value;
        }
    }

    /// <summary>
    /// A value of 0 or less means no card; dragging, the detail dialog and swaps all ignore such
    /// nodes.
    /// </summary>
    [SerializeField]
    private long userCardId = -1;
    public long UserCardId
    {
        get
        {
            return userCardId;
        }
        set
        {
            userCardId = value;
        }
    }

    private int userId;

    [SerializeField]
    UnityEngine.UI.Image m_BodyView;
    [SerializeField]
    UnityEngine.UI.Image m_FaceView;
    [SerializeField]
    UnityEngine.UI.Image m_FrameView;
    [SerializeField]
    UnityEngine.UI.Image m_PositionView;
    [SerializeField]
    UnityEngine.UI.Text m_PlayerName;
    [SerializeField]
    UnityEngine.UI.Text m_Selected;

    /// <summary>
    /// Position category (1-based) and rarity, sent through onDragging and swapped along with the
    /// card.
    /// </summary>
    private int m_position;
    private int m_rarity;

    /// <summary>ドラッグ開始時の位置と、判定したポインタの位置との差分</summary>
    private Vector2 offset;

    /// <summary>
    /// Camera used to turn pointer screen positions into world positions; Start finds it by object
    /// name.
    /// </summary>
    public Camera mUICamera;

    void Start()
    {
        mUICamera = GameObject.Find("UI_Camera").GetComponent<Camera>();
    }

    /// <summary>
    /// Unity calls Reset when the component is added or reset in the editor; it wires the views
    /// from children with exactly these names.
    /// </summary>
    public void Reset()
    {
        m_BodyView = transform.FindChild("BodyImage").GetComponent<Image>();
        m_FrameView = transform.FindChild("CircleImage").GetComponent<Image>();
        m_FaceView = transform.FindChild("IconImage").GetComponent<Image>();
        m_PositionView = transform.FindChild("PositionImage").GetComponent<Image>();
        m_PlayerName = transform.FindChild("PlayerName").GetComponent<Text>();
        m_Selected = transform.FindChild("Selected").GetComponent<Text>();
    }


    public void SetData(int userId, long userCardId, int cardId, int personId, int teamId, int rarity, int cardType, int position, string folderpath, string playername)
    {
        this.userId = userId;
        this.userCardId = userCardId;
        this.personId = personId;

        m_position = position;
        m_rarity = rarity;

        // Goalkeepers get the goalkeeper body art, and every other position uses the field-player
        // body.
        if (position == (int)ROLE_CATEGORY.GK)
        {
            m_BodyView.SetAssetBundleSprite(AssetBundleManager.PlayerSprite.BodyGk(teamId, rarity, cardType, folderpath));
        }
        else
        {
            m_BodyView.SetAssetBundleSprite(AssetBundleManager.PlayerSprite.BodyPl(teamId, rarity, cardType, folderpath));
        }
        m_FrameView.SetAssetBundleSprite(AssetBundleManager.PlayerSprite.Frame(rarity));
        m_FaceView.SetAssetBundleSprite(AssetBundleManager.PlayerSprite.Face(cardId));
        m_PositionView.SetAssetBundleSprite(AssetBundleManager.PlayerSprite.Position(position));
        m_PlayerName.text = playername;
        // A freshly filled node is fully visible until CheckSelected dims or hides it.
        CG.alpha = 1f;
    }

    /// <summary>
    /// Fades from 0 up to the alpha the node already had, so a dimmed or hidden state set earlier
    /// survives the animation; Kill first stops any earlier fade on this target.
    /// </summary>
    public void ShowAnimation(float delay)
    {
        var alpha = CG.alpha;
        DOTween.Kill(this, false);
        CG.alpha = 0f;
        CG.DOFade(alpha, 1f).SetDelay(delay).SetTarget(this);
    }

    /// <summary>
    /// Checks run in this order. A card that is already chosen shows the Selected label at half
    /// alpha, an empty node is hidden, and another card of an already chosen person is dimmed
    /// without the label. Each of these blocks dragging; only the last branch makes the card
    /// draggable at full alpha.
    /// </summary>
    public void CheckSelected(List<int> personIds, List<long> userCardIds)
    {
        if (userCardIds.Contains(UserCardId))
        {
            if (m_Selected != null)
            {
                m_Selected.enabled = true;
            }
            isDuplicatePerson = true;
            CG.alpha = 0.5f;
        }
        else if(personId < 0)
        {
            if (m_Selected != null)
            {
                m_Selected.enabled = false;
            }
            isDuplicatePerson = true;
            CG.alpha = 0f;
        }
        else if (personIds.Contains(PersonId))
        {
            if (m_Selected != null)
            {
                m_Selected.enabled = false;
            }
            isDuplicatePerson = true;
            CG.alpha = 0.5f;
        }
        else
        {
            if (m_Selected != null)
            {
                m_Selected.enabled = false;
            }
            isDuplicatePerson = false;
            CG.alpha = 1f;
        }
    }


    public void OnBeginDrag(PointerEventData data)
    {
        // Starting a drag cancels the long-press timer so the detail dialog does not open
        // mid-drag.
        pressed = false;
        pressedTime = 0;
        if (isLock || UserCardId <= 0 || isDuplicatePerson)
        {
            return;
        }
        // Position is sent as m_position - 1, so position 1 is sent as 0.
        this.onDragging.Call(true, m_position - 1, m_rarity);
        var se = Singleton<SoundUtil>.I;
        se.CallSE(SoundUtil.SE.CARD_DRAG_START);
        CopyData(m_MovingObj);

        // The real card goes transparent while the copy, now carrying this card's visuals, appears
        // at its spot.
        CG.alpha = 0f;
        m_MovingObj.gameObject.SetActive(true);
        MoveRT.position = transform.position;

        offset = MoveRT.anchoredPosition - data.position;

        var worldPoint = Vector3.zero;
        // Places the copy at the world point under the pointer on this node's plane.
        RectTransformUtility.ScreenPointToWorldPointInRectangle(MyRect, data.position, mUICamera, out worldPoint);

        MoveRT.position = worldPoint;
    }

    public void OnDrag(PointerEventData data)
    {
        if (isLock || UserCardId <= 0 || isDuplicatePerson)
        {
            return;
        }
        var worldPoint = Vector3.zero;
        RectTransformUtility.ScreenPointToWorldPointInRectangle(MyRect, data.position, mUICamera, out worldPoint);
        MoveRT.position = worldPoint;
    }

    public void OnEndDrag(PointerEventData data)
    {
        // These run even when the drag was blocked, so listeners always get the end signal and the
        // copy is always hidden.
        this.onDragging.Call(false, m_position - 1, m_rarity);
        m_MovingObj.gameObject.SetActive(false);
        var se = Singleton<SoundUtil>.I;
        se.CallSE(SoundUtil.SE.CARD_DROP);
        if (isLock || UserCardId <= 0 || isDuplicatePerson)
        {
            return;
        }
        CG.alpha = 1f;
        var gameObj = data.pointerCurrentRaycast.gameObject;
        // A release over nothing, or over an object without a UI_BaseballNode, counts as a drop
        // outside the lineup.
        if (gameObj == null || !gameObj.GetComponent<UI_BaseballNode>())
        {
            isLock = true;
            // A member slot dropped outside is emptied: it jumps to the copy's last spot, notifies
            // the owner, fades out there, then returns to its own place and unlocks.
            if (isMember)
            {
                UserCardId = -1;
                PersonId = -1;
                m_position = -1;
                m_rarity = -1;
                var targetPos = this.transform.position;
                this.transform.position = this.m_MovingObj.transform.position;
                this.onUpadteMember.Call(); //dialog側に伝達
                CG.DOFade(0f, 0.3f).OnComplete(() =>
                {
                    this.transform.position = targetPos;
                    isLock = false;
                });
            }
            else
            {
                // A pool card slides back from the drop point to its place over 0.5 s, and its
                // data is unchanged.
                var targetPos = this.transform.position;
                this.transform.position = this.m_MovingObj.transform.position;
                this.transform.DOMove(targetPos, .5f).OnComplete(() =>
                {
                    isLock = false;
                    this.transform.position = targetPos;
                });
            }
        }
    }

    public void OnDrop(PointerEventData data)
    {
        // pointerDrag is the node being dragged, while this is the node under the pointer.
        UI_BaseballNode node = data.pointerDrag.GetComponent<UI_BaseballNode>();
        if (!isLock && !node.isLock)
        {
            // A swap needs at least one member slot, so pool-to-pool drops do nothing.
            if (isMember || node.isMember)
            {
                // Rejects the drop when the dragged node has no card, holds the same card, or is
                // blocked, and when this node is blocked and holds a different person. A blocked
                // target of the same person can still be replaced.
                if (node.UserCardId > 0)
                {
                    if (node.UserCardId == UserCardId)
                    {
                        return;
                    }
                    if (node.isDuplicatePerson)
                    {
                        return;
                    }
                    if (isDuplicatePerson && PersonId != node.PersonId)
                    {
                        return;
                    }
                    // Both nodes stay locked until their tweens finish, so no other drop can reach
                    // them mid-move.
                    isLock = true;   //このノードをロック
                    node.isLock = true;  //dragしているノードをロック
                    var targetPos = this.transform.position;
                    var targetNodePos = node.transform.position;
                    SwapData(node);
                    this.onUpadteMember.Call(); //dialog側に伝達
                    // A member side animates from the copy's position back to its own; a
                    // non-member side unlocks at once because SwapData leaves it unchanged.
                    if (isMember)
                    {
                        this.transform.position = this.m_MovingObj.transform.position;
                        this.transform.DOMove(targetPos, .5f).OnComplete(() =>
                        {
                            isLock = false;
                            this.transform.position = targetPos;
                        });
                    }
                    else
                    {
                        isLock = false;
                    }

                    if (node.isMember)
                    {
                        node.transform.position = this.m_MovingObj.transform.position;
                        node.transform.DOMove(targetNodePos, .5f).OnComplete(() =>
                        {
                            node.isLock = false;
                            node.transform.position = targetNodePos;
                        });
                    }
                    else
                    {
                        node.isLock = false;
                    }
                }
            }
        }
    }


    /// <summary>
    /// Copies only visuals, not ids, so the floating copy never acts as a real card.
    /// </summary>
    public void CopyData(UI_BaseballNode node)
    {
        node.m_BodyView.sprite = this.m_BodyView.sprite;
        node.m_FrameView.sprite = this.m_FrameView.sprite;
        node.m_FaceView.sprite = this.m_FaceView.sprite;
        node.m_PositionView.sprite = this.m_PositionView.sprite;
        node.m_PlayerName.text = this.m_PlayerName.text;
    }

    /// <summary>
    /// Snapshots this node before overwriting it, because node's new values come from the old ones.
    /// Only member sides receive data, and a pool node keeps its card, so a pool card dropped on a
    /// member slot is copied rather than moved. If the incoming side has no card, the member slot
    /// is emptied and made transparent, but its position and rarity are left as they were.
    /// </summary>
    public void SwapData(UI_BaseballNode node)
    {
        var tmpUserCardId = this.UserCardId;
        var tmpPersonId = this.PersonId;
        var tmpBody = m_BodyView.sprite;
        var tmpFrame = m_FrameView.sprite;
        var tmpface = m_FaceView.sprite;
        var tmpPosition = m_PositionView.sprite;
        var tmpName = m_PlayerName.text;
        var tmpMposition = m_position;
        var tmpRarity = m_rarity;

        if (isMember)
        {
            if (node.UserCardId > 0)
            {
                CG.alpha = 1f;
                this.m_BodyView.sprite = node.m_BodyView.sprite;
                this.m_FrameView.sprite = node.m_FrameView.sprite;
                this.m_FaceView.sprite = node.m_FaceView.sprite;
                this.m_PositionView.sprite = node.m_PositionView.sprite;
                this.m_PlayerName.text = node.m_PlayerName.text;
                this.UserCardId = node.UserCardId;
                this.PersonId = node.PersonId;
                m_position = node.m_position;
                m_rarity = node.m_rarity;
            }
            else
            {
                this.UserCardId = -1;
                this.PersonId = -1;
                CG.alpha = 0f;
            }
        }
        if (node.isMember)
        {
            if (tmpUserCardId > 0)
            {
                node.CG.alpha = 1f;
                node.m_BodyView.sprite = tmpBody;
                node.m_FrameView.sprite = tmpFrame;
                node.m_FaceView.sprite = tmpface;
                node.m_PositionView.sprite = tmpPosition;
                node.m_PlayerName.text = tmpName;
                node.UserCardId = tmpUserCardId;
                node.PersonId = tmpPersonId;
                node.m_position = tmpMposition;
                node.m_rarity = tmpRarity;
            }
            else
            {
                node.UserCardId = -1;
                node.PersonId = -1;
                node.CG.alpha = 0f;
            }
        }
    }

    /// <summary>
    /// Seconds a press must be held before the detail dialog opens.
    /// </summary>
    public float intervalAction = 0.5f;

    /// <summary>
    /// 選手の詳細(長押し)
    /// </summary>
    public void ShowPlayerDetail()
    {
        // Empty nodes have no player to show.
        if (userCardId <= 0)
        {
            return;
        }
        var mPlayerDetailDialog = Singleton<UIManager>.I.CreateDialog<UI_PlayerStatusDialog>(ResourceInfo.UI.DeckStatusDialog.CreatePlayerStatusDialog(), true);
        // The back action closes the detail dialog.
        mPlayerDetailDialog.onBackCallBack = () =>
        {
            mPlayerDetailDialog.Close();
        };
        mPlayerDetailDialog.Init(UI_PlayerListDialog.CALL_TYPE.STATUS_VIEW, this.userId, this.userCardId, null);
    }

    void Update()
    {
        if (pressed)
        {
            // Unscaled time lets the long press complete even while the game's time scale is zero.
            pressedTime += Time.unscaledDeltaTime;

            if (pressedTime > intervalAction)
            {
                ShowPlayerDetail();

                // Clearing pressed makes the dialog open only once per press.
                pressed = false;
                pressedTime = 0;
            }
        }
    }

    /// <summary>
    /// Long-press state: set on pointer down, and cleared by pointer up, pointer exit, drag start
    /// or when the dialog opens.
    /// </summary>
    float pressedTime;
    bool pressed;

    public void OnPointerDown(PointerEventData eventData)
    {
        pressed = true;
        pressedTime = 0;
    }
    public void OnPointerUp(PointerEventData eventData)
    {
        pressed = false;
        pressedTime = 0;
    }
    public void OnPointerExit(PointerEventData eventData)
    {
        pressed = false;
        pressedTime = 0;
    }
}
