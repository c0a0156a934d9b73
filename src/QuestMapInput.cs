/*
 * Turns mouse and touch input into one-frame tap, touch-drag, inertial drag and pinch flags.
 * Update is meant to be called once per frame and runs the tap, drag, drag-decay and pinch state
 * machines in that order; each one first clears its own result flag, so callers read IsTap,
 * IsDrag, GetDragMove, GetDragAfter or the pinch flags after the same frame's Update. The tap and
 * drag machines share state: once a drag is confirmed, the tap machine is sent back to idle.
 * Presses over anything the UI raycast hits are ignored, so the map does not react through UI.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.EventSystems;

public class QuestMapInput
{

    // タップ //
    bool mTap				= false;
    /// <summary>
    /// 0 means waiting for a press and 1 means pressed and waiting for the release that counts as a
    /// tap.
    /// </summary>
    int mTapPhase			= 0;
    Vector3 mTapPosition	= Vector3.zero;

    // ドラッグ //
    bool mDrag				= false;
    /// <summary>
    /// 0 is idle, 1 is touched but not yet past DragLen, and 2 is dragging.
    /// </summary>
    int mDragPhase			= 0;
    Vector3 mDragPosOld;
    Vector3 mDragPosBase;
    Vector3 mDragMove;
    Vector3 mAfterDragMove;
    /// <summary>
    /// Minimum world distance from the first hit point before phase 1 reports a drag, so small
    /// finger jitter still counts as a tap.
    /// </summary>
    static readonly float DragLen		= 0.2f;

    // ピンチ //
    bool mPinchOut 			= false;
    bool mPinchIn 			= false;
    int	 mPinchFhase 		= 0;
	float mPinchStartLen 	= 0;
	/// <summary>
	/// Change in finger distance, in screen pixels, needed before a pinch is reported.
	/// </summary>
	static readonly float PinchLen		= 30f;


    public void Update() {
        UpdateTap();
        UpdateDrag();
        UpdateAfterMove();
        UpdatePinch();
    }

    /// <summary>
    /// Clears the flags and phases but keeps the stored positions, the drag amounts and
    /// mPinchStartLen.
    /// </summary>
    public void Reset() {
        mTap 		= false;
        mTapPhase 	= 0;

        mDrag 		= false;
        mDragPhase 	= 0;

        mPinchOut 	= false;
        mPinchIn 	= false;
		mPinchFhase = 0;
    }


    /// <summary>
    /// タップ
    /// </summary>
    public bool IsTap() {
        return mTap;
    }

    /// <summary>
    /// タップ座標
    /// </summary>
    public Vector3 GetTapPosition() {
        return mTapPosition;
    }

	private void UpdateTap() {

		mTap = false;

		// This reads the drag phase from the previous frame because UpdateDrag runs after this
		// method, so a confirmed drag cancels any pending tap.
		if(mDragPhase > 1) {
			mTapPhase = 0;
			return;
		}

		switch(mTapPhase) {
		case 0:
			// パソコン //
			if(Input.GetMouseButtonDown(0)) {

                // ２重ロック
                if (EventSystem.current != null) {
                    if (EventSystem.current.IsPointerOverGameObject()) {
                        break;
                    }
                }
                if(CheckUIRaycast(Input.mousePosition) == false) {
					mTapPhase = 1;
				}
			}
			// スマートフォン //
			else if(Input.touchCount >= 1) {
                // ２重ロック //
				if(EventSystem.current != null) {
					if(EventSystem.current.IsPointerOverGameObject(0) && EventSystem.current.IsPointerOverGameObject(1)) {
						break;
					}
				}

				Touch touch = Input.GetTouch(0);
				if(touch.phase == TouchPhase.Began) {
                    if(CheckUIRaycast(Input.mousePosition) == false) {
						mTapPhase = 1;
					}
				}
			}
		break;
		case 1:
			// パソコン //
			if(Input.GetMouseButtonUp(0)) {
                // The release must also be off UI, so a press that ends over UI leaves mTapPhase
                // at 1 until a later release off UI.
                if(CheckUIRaycast(Input.mousePosition) == false) {
					mTap = true;
					mTapPosition = Input.mousePosition;
					mTapPhase = 0;
				}
			}
			// スマートフォン //
			else if(Input.touchCount >= 1) {
				Touch touch = Input.GetTouch(0);
				if(touch.phase == TouchPhase.Ended) {
                    if(CheckUIRaycast(touch.position) == false) {
						mTap = true;
						mTapPosition = touch.position;
						mTapPhase = 0;
					}
				}
			}
		break;
		}
	}

    /// <summary>
    /// ドラッグ
    /// </summary>
    public bool IsDrag() {
        return mDrag;
    }

    /// <summary>
    /// ドラッグ移動量
    /// </summary>
    public Vector3 GetDragMove() {
        return mDragMove;
    }

    /// <summary>
    /// ドラッグ移動量
    /// </summary>
    public Vector3 GetDragAfter() {
        return mAfterDragMove;
    }
    public void ResetDragAfter() {
        mAfterDragMove = Vector3.zero;
    }

    /// <summary>
    /// Drags are touch only; each frame's move is the world offset from the first hit point on
    /// layer 19's collider, not a per-frame delta.
    /// </summary>
    private void UpdateDrag() {

        mDrag = false;

        switch(mDragPhase) {
        case 0:
            if(Input.touchCount >= 1) {
                // ２重ロック //
                if(EventSystem.current != null) {
                    if(EventSystem.current.IsPointerOverGameObject(0) && EventSystem.current.IsPointerOverGameObject(1)) {
                        break;
                    }
                }
                Touch touch = Input.GetTouch(0);
                if(touch.phase == TouchPhase.Began) {
                    mDragMove = Vector3.zero;

                    // UIは除外
                    if(CheckUIRaycast(touch.position) == false && Camera.main != null) {
                        Ray ray = Camera.main.ScreenPointToRay(touch.position);
                        RaycastHit hit = new RaycastHit();
                        if(Physics.Raycast(ray, out hit, 1000, 1 << 19)) {
                            mDragPhase = 1;
                            mDragPosBase = hit.point;
                            mDragPosOld = hit.point;
                        }
                    }
                }
            }
        break;
        case 1:
        case 2:
            if(Input.touchCount >= 1) {
                Touch touch = Input.GetTouch(0);

                // If the ray misses the layer this frame, the last hit point is reused, so
                // drag_pos equals mDragPosOld and no drag is reported.
                Vector3 drag_pos	= mDragPosOld;

                Ray ray = Camera.main.ScreenPointToRay(touch.position);
                RaycastHit hit = new RaycastHit();
                if(Physics.Raycast(ray, out hit, 1000, 1 << 19)) {
                    drag_pos = hit.point;
                }
                float dist			= Vector3.Distance(mDragPosBase, drag_pos);
                // The DragLen threshold applies only before the first reported move; once in phase
                // 2 any change in the hit point counts.
                bool  drag_check	= (mDragPhase == 1 && dist < DragLen) ? false : true;

                if(drag_pos != mDragPosOld && drag_check) {
                    mDrag		= true;
                    // Base minus current, so dragging the finger toward +x gives a move toward -x,
                    // which is opposite to the finger.
                    mDragMove	= mDragPosBase - drag_pos;
                    mDragPhase	= 2;
                }

                mDragPosOld = drag_pos;

                if(touch.phase == TouchPhase.Ended) {
                    // The last move is kept as inertia, which UpdateAfterMove then shrinks each
                    // frame.
                    mAfterDragMove	= mDragMove;
                    mDragPhase		= 0;
                }
            }
            else {
                mDragPhase = 0;
            }
        break;
        }
    }

    /// <summary>
    /// Each call scales the vector by 0.9, so its squared length falls by 0.81 per call; a move of
    /// length 1 takes 11 calls to fall below 0.1 and then snaps to zero.
    /// </summary>
    private void UpdateAfterMove() {
        mAfterDragMove *= 0.9f;
        if(mAfterDragMove.sqrMagnitude < 0.1f) {
            mAfterDragMove = Vector3.zero;
        }
    }

    /// <summary>
    /// ピンチアウト
    /// </summary>
    public bool IsPinchOut() {
        return mPinchOut;
    }

    /// <summary>
    /// ピンチイン
    /// </summary>
    public bool IsPinchIn() {
        return mPinchIn;
    }

    /// <summary>
    /// A pinch is reported once per gesture segment; after it fires the phase returns to 0, so the
    /// next frame with two fingers records a fresh start length.
    /// </summary>
    private void UpdatePinch() {
        mPinchOut	= false;
        mPinchIn	= false;

        var ev = EventSystem.current;

        switch(mPinchFhase) {
        case 0:
            if(Input.touchCount >= 2) {
                // ２重ロック //
                if(ev != null && (ev.IsPointerOverGameObject(0) || ev.IsPointerOverGameObject(1))) {
                    break;
                }

                Touch touch1 = Input.GetTouch(0);
                Touch touch2 = Input.GetTouch(1);
                if(CheckUIRaycast(touch1.position) || CheckUIRaycast(touch2.position)) {
                    break;
                }

                mPinchStartLen   = Vector3.Distance(touch1.position, touch2.position);
                mPinchFhase      = 1;
            }
        break;
        case 1:
            if(Input.touchCount >= 2) {
                // ２重ロック //
                if(ev != null && (ev.IsPointerOverGameObject(0) || ev.IsPointerOverGameObject(1))) {
                    break;
                }

                Touch touch1 = Input.GetTouch(0);
                Touch touch2 = Input.GetTouch(1);

                float len       = Vector3.Distance(touch1.position, touch2.position);
                // Absolute difference; for example, a start of 100 and a current length of 65
                // gives 35, which passes the 30 threshold.
                float diff      = mPinchStartLen > len ? mPinchStartLen - len : len - mPinchStartLen;
                if(diff >= PinchLen) {
                    // A shrinking finger distance sets mPinchOut and a growing one sets mPinchIn.
                    if(len < mPinchStartLen) {
                        mPinchFhase     = 0;
                        mPinchOut       = true;
                    }
                    else if(len > mPinchStartLen) {
                        mPinchFhase     = 0;
                        mPinchIn        = true;
                    }
                }
            }
            else {
                mPinchFhase = 0;
            }
        break;
        }
    }

    /// <summary>
    /// Returns true when the current EventSystem's raycasters hit anything at the screen position;
    /// with no EventSystem the list stays empty and the result is false.
    /// </summary>
    private bool CheckUIRaycast(Vector3 pos) {

        var raycaster 			= new PointerEventData(EventSystem.current);
        raycaster.position 		= pos;
        List<RaycastResult> res = new List<RaycastResult>();
        if(EventSystem.current != null) {
            EventSystem.current.RaycastAll(raycaster, res);
        }

        if(res.Count > 0) {
            return true;
        }
        return false;
    }
}
