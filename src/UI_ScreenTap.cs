using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// タップ時のエフェクト.
/// </summary>
public class UI_ScreenTap : MonoBehaviour {
    /// <summary>
    /// タッチエフェクト数.
    /// </summary>
    private static readonly int TapEffectCount = 6;

    /// <summary>
    /// スクロールエフェクト数.
    /// </summary>
    private static readonly int ScrollEffectCount = 6;

    #region フィールド.

    /// <summary>
    /// 使用するカメラ.
    /// </summary>
    [SerializeField] private Camera mCamera = null;

    /// <summary>
    /// タップエフェクト.
    /// </summary>
    [SerializeField] private GameObject mTapEffect = null;

    /// <summary>
    /// スクロールエフェクト.
    /// </summary>
    [SerializeField] private GameObject mScrollEffect = null;

    /// <summary>
    /// タップ時のパーティクル設定先.
    /// </summary>
    [SerializeField] private GameObject mTapParticles = null;

    /// <summary>
    /// スクロール時のパーティクル設定先.
    /// </summary>
    [SerializeField] private GameObject mScrollParticles = null;

    /// <summary>
    /// エフェクト発生間隔.
    /// </summary>
    [SerializeField] private float mParticleCreateTime = 1;

    /// <summary>
    /// 使用するか.
    /// </summary>
    private bool mUse = false;

    /// <summary>
    /// マウスフェーズ.
    /// </summary>
    private int mMousePhase = 0;

    /// <summary>
    /// タッチフェーズ.
    /// </summary>
    private int mTouchPhase = 0;

    /// <summary>
    /// フィンガーID.
    /// </summary>
    private int mFingerId;

    /// <summary>
    /// スクロールパーティクル位置設定用 Transform.
    /// </summary>
    private Transform mScrollParticlesTrans;

    /// <summary>
    /// スクロールパーティクル生成時間.
    /// </summary>
    private float mScrollTime = 0;

    /// <summary>
    /// タッチ位置.
    /// </summary>
    private Vector3 mTouchPos;

    /// <summary>
    /// タッチエフェクトリスト.
    /// </summary>
    private List<TapEffect> mTapParticleList = new List<TapEffect>(TapEffectCount);

    /// <summary>
    /// スクロールエフェクトリスト.
    /// </summary>
    private List<TapEffect> mScrollParticleList = new List<TapEffect>(ScrollEffectCount);

    /// <summary>
    /// タッチエフェクト次ID.
    /// </summary>
    private int mNowTouchListId = 0;

    /// <summary>
    /// スクロールエフェクト次ID.
    /// </summary>
    private int mNowScrollListId = 0;

    #endregion

    #region 制御

    /// <summary>
    /// スタート.
    /// </summary>
    private void Start() {
        mScrollParticlesTrans = mScrollParticles.transform;
        SetUseOn();

        for (int i = 0; i < TapEffectCount; i++) {
            var go     = this.InstantiateChild(mTapEffect, mTapParticles);
            var effect = go.GetComponent<TapEffect>();
            mTapParticleList.Add(effect);
            effect.Stop();
            effect.Clear();
        }
        for (int i = 0; i < ScrollEffectCount; i++) {
            var go     = this.InstantiateChild(mScrollEffect, mScrollParticles);
            var effect = go.GetComponent<TapEffect>();
            mScrollParticleList.Add(effect);
            effect.Stop();
            effect.Clear();
        }

        mNowTouchListId  = 0;
        mNowScrollListId = 0;
    }

    /// <summary>
    /// 更新.
    /// </summary>
    private void Update() {
        if (mUse) {
            UpdateTouch();
            UpdateMoveTouch();
        }

        // 不要判定.
        UpdateCheckParticleDestroy();
    }

    /// <summary>
    /// Use OFF.
    /// </summary>
    public void SetUseOff() {
        mUse = false;
    }

    /// <summary>
    /// Use ON.
    /// </summary>
    public void SetUseOn() {
        mUse = true;
    }

    /// <summary>
    /// タッチ移動入力時の処理.
    /// </summary>
    private void UpdateMoveTouch() {
#if UNITY_EDITOR
        UpdateMoveMouse();

#else
        switch(mTouchPhase) {
            case 0:
                if (Input.touchCount != 0 && mScrollEffect != null) {
                    var touch = Input.GetTouch(0);
                    ++mTouchPhase;
                    mTouchPos = touch.position;
                    mFingerId = touch.fingerId;
                }
            break;
            case 1:
                if (Input.touchCount == 0 || Input.touches[0].fingerId != mFingerId) {
                    mTouchPhase = 0;
                } else {
                    var touch = Input.GetTouch(0);
                    if (touch.position.x != mTouchPos.x || touch.position.y != mTouchPos.y) {
                        ++mTouchPhase;
                        mTouchPos = touch.position;
                        mScrollTime = 0;
                    }
                }
            break;
            case 2:
                if (Input.touchCount == 0 || Input.touches[0].fingerId != mFingerId) {
                    mTouchPhase = 0;
                } else {
                    bool bChange = false;
                    var touch = Input.GetTouch(0);
                    if (touch.position.x != mTouchPos.x || touch.position.y != mTouchPos.y) {
                        mTouchPos = touch.position;
                        bChange = true;
                    }
                    mScrollTime -= Singleton<TimeManager>.I.DeltaTime3D;
                    if (mScrollTime <= 0) {
                        var scrollEffect = mScrollParticleList[mNowScrollListId];
                        var go = scrollEffect.gameObject;
                        if (go.activeSelf) {
                            scrollEffect.Clear();
                            scrollEffect.Stop();
                        } else {
                            go.SetActive(true);
                        }
                        go.transform.position = CalcPosition(mScrollParticles, mTouchPos);
                        go.transform.rotation = mScrollParticlesTrans.rotation;
                        scrollEffect.Play();

                        // IDのリセット.
                        ++mNowScrollListId;
                        if (mNowScrollListId >= ScrollEffectCount) {
                            mNowScrollListId = 0;
                        }
                        mScrollTime = mParticleCreateTime;
                        bChange = true;
                    }
                    if (bChange) {
                        var pos = CalcPosition(mScrollParticles, touch.position);
                        for (int i = 0, iLen = mScrollParticlesTrans.childCount; i < iLen; i++) {
                            mScrollParticlesTrans.GetChild(i).transform.position = pos;
                        }
                    }
                }
            break;
        }
#endif
    }

    /// <summary>
    /// マウス入力時の移動処理.
    /// </summary>
    private void UpdateMoveMouse() {
        switch(mMousePhase) {
            case 0:
                if (Input.GetMouseButtonDown(0) && mScrollEffect != null) {
                    ++mMousePhase;
                    mTouchPos = Input.mousePosition;
                }
            break;
            case 1:
                if (Input.GetMouseButtonUp(0)) {
                    mMousePhase = 0;
                } else {
                    if (Input.mousePosition.x != mTouchPos.x || Input.mousePosition.y != mTouchPos.y) {
                        ++mMousePhase;
                        mTouchPos = Input.mousePosition;
                        mScrollTime = 0;
                    }
                }
            break;
            case 2:
                if (Input.GetMouseButtonUp(0)) {
                    mMousePhase = 0;
                } else {
                    bool bChange = false;
                    if (Input.mousePosition.x != mTouchPos.x || Input.mousePosition.y != mTouchPos.y) {
                        mTouchPos = Input.mousePosition;
                        bChange = true;
                    }
                    mScrollTime -= Singleton<TimeManager>.I.DeltaTime3D;
                    if (mScrollTime <= 0) {
                        var scrollEffect = mScrollParticleList[mNowScrollListId];
                        var go = scrollEffect.gameObject;
                        if (go.activeSelf) {
                            scrollEffect.Clear();
                            scrollEffect.Stop();
                        } else {
                            go.SetActive(true);
                        }
                        go.transform.position = CalcPosition(mScrollParticles, mTouchPos);
                        go.transform.rotation = mScrollParticlesTrans.rotation;
                        scrollEffect.Play();

                        // IDのリセット.
                        ++mNowScrollListId;
                        if (mNowScrollListId >= ScrollEffectCount) {
                            mNowScrollListId = 0;
                        }
                        mScrollTime = mParticleCreateTime;
                        bChange = true;
                    }
                    if (bChange) {
                        var pos = CalcPosition(mScrollParticles, mTouchPos);
                        for (int i = 0, iLen = mScrollParticlesTrans.childCount; i < iLen; i++) {
                            mScrollParticlesTrans.GetChild(i).transform.position = pos;
                        }
                    }
                }
            break;
        }
    }

    /// <summary>
    /// タップ時更新.
    /// </summary>
    private void UpdateTouch() {
        if (IsTouch()) {
            var tapEffect = mTapParticleList[mNowTouchListId];
            var go = tapEffect.gameObject;
            if (go.activeSelf) {
                tapEffect.Clear();
                tapEffect.Stop();
            } else {
                go.SetActive(true);
            }
            go.transform.position = CalcPosition(mTapEffect, GetTouchPos());
            tapEffect.Play();

            // IDのリセット.
            ++mNowTouchListId;
            if (mNowTouchListId >= TapEffectCount) {
                mNowTouchListId = 0;
            }
        }
    }

    #endregion

#region ヘルパー.


    /// <summary>
    /// タッチ位置取得.
    /// </summary>
    /// <returns>タッチ位置.</returns>
    private Vector3 GetTouchPos() {
        var touchPos = Vector3.zero;

        // MouseButtonDown.
        if (Input.GetMouseButtonDown(0)) {
            touchPos = Input.mousePosition;
        }

        // Touch.
        if (Input.touchCount > 0) {
            touchPos = Input.GetTouch(0).position;
        }

        return touchPos;
    }

    /// <summary>
    /// タッチしているか.
    /// </summary>
    /// <returns>タッチ中だったらtrue.</returns>
    private bool IsTouch() {
        bool isTouch = false;

        // MouseButtonDown.
        if (Input.GetMouseButtonDown(0)) {
            isTouch = true;
        }

        // Touch.
        if (Input.touchCount > 0) {
            if (Input.GetTouch(0).phase == TouchPhase.Began) {
                isTouch = true;
            }
        }

        return isTouch;
    }

    /// <summary>
    /// タップ位置のワールド座標を計算.
    /// </summary>
    /// <param name="parent">呼び出し元.</param>
    /// <param name = "pos" > タップ位置.</param>
    /// <returns>(Vector3):ワールド座標</returns>
    private Vector3 CalcPosition(GameObject parent, Vector3 pos) {
        var new_pos = mCamera.ScreenToWorldPoint(pos);
        new_pos.z = parent.transform.position.z;
        return new_pos;
    }

    /// <summary>
    /// パーティクルの不要判定.
    /// </summary>
    private void UpdateCheckParticleDestroy() {
        for (int i = mTapParticleList.Count - 1; i >= 0; --i) {
            var effect = mTapParticleList[i];
            if (!effect.IsParticleEnable()) {
                effect.Clear();
                effect.Stop();
                effect.gameObject.SetActive(false);
            }
        }

        for (int i = mScrollParticleList.Count - 1; i >= 0; --i) {
            var effect = mScrollParticleList[i];
            if (!effect.IsParticleEnable()) {
                effect.Clear();
                effect.Stop();
                effect.gameObject.SetActive(false);
            }
        }
    }

    #endregion ヘルパー.
}
