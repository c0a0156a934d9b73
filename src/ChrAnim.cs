/*
 * Switches a character's Animator by writing one integer parameter, "AnimNo", and tracks feedback
 * for the current motion. SetAnimNo and ForceAnimNo change the number, lower the motion-end flag
 * and clear the action flags. The private OnMotionEnd and OnAction have no caller here, so they
 * are reached by name, as Unity animation events are. They raise flags that callers poll, or
 * consume with TryUseAction. Awake must have run first to set the Animator, the hash and the flag
 * array.
 */
using UnityEngine;
using Soccer.Common;

/// <summary>
/// キャラアニメーションの切り替えスクリプト
/// 
/// キャラクターの生成とは別に、アニメーションの切り替えを分離しておくことで
/// ブレンドシェイプ表情アニメーションの使用と共存できるようにしておく。
/// </summary>
public class ChrAnim : MonoBehaviour
{
    /// <summary>
    /// アクションフラグ可変長配列生成時
    /// 最大アクション番号の指定値
    /// </summary>
    const int ACTION_MAX = 10;

    /// <summary>
    /// 持ち主の参照を保存しておく
    /// </summary>
    GameObject mOwnerGo;

    /// <summary>
    /// アニメクリップ管理
    /// </summary>
    [SerializeField]
    private Animator mAnimator;

    /// <summary>
    /// アニメーターのアニメNO指定命令に使用されるハッシュ番号
    /// </summary>
    int mAnimatorHashIdAnimNo;

    /// <summary>
    /// 現在のアニメ番号
    /// </summary>
    ChrAnimNo mCurrAnimNo = ChrAnimNo.None;

    /// <summary>
    /// モーションが終了したか戻り値で知ることができる
    /// </summary>
    bool mIsMotionEnd;

    /// <summary>
    /// アクションアニメイベント発火チェック用
    /// </summary>
    bool[] mActionActiveArray;

    void Awake()
    {
        mOwnerGo = gameObject;

        // Replaces any Animator assigned in the inspector with the one on this object.
        mAnimator = mOwnerGo.GetComponent<Animator>();
        // Hashed once so that each SetInteger call skips string hashing.
        mAnimatorHashIdAnimNo = Animator.StringToHash("AnimNo");

        mCurrAnimNo = ChrAnimNo.None;

        if (mAnimator.isInitialized)
        {
            mAnimator.SetInteger(mAnimatorHashIdAnimNo, 300000);
        }

        // Valid action numbers are 0 to 9, and all start lowered.
        mActionActiveArray = new bool[ACTION_MAX];
    }

    /// <summary>
    /// アニメを変更する
    /// </summary>
    public void SetAnimNo(ChrAnimNo animNo, float speed = 1f)
    {
        mAnimator.SetInteger(mAnimatorHashIdAnimNo, (int)animNo);
        mCurrAnimNo = animNo;

        // Speed is applied only when the last frame took under one second; otherwise the previous
        // speed stays.
        if (Time.deltaTime < 1)
        {//途中一時停止の解除のため、0以外の速度を入力する必要がある？
            mAnimator.speed = speed;
        }

        mIsMotionEnd = false;

        // アクションフラグを下げる
        ClearActionActiveList();
    }

    /// <summary>
    /// アニメを変更する
    /// 
    /// Update前に呼び出すと補間が効かず最初から最後まで再生してしまうので
    /// 補間なしで強制的にアニメを切り替えたい場合はこっち。
    /// </summary>
    public void ForceAnimNo(ChrAnimNo animNo, float speed = 1f)
    {
        mAnimator.SetInteger(mAnimatorHashIdAnimNo, (int)animNo);
        // Plays the state named exactly like the enum member on layer 0 from normalized time 0, so
        // the switch happens now instead of blending.
        mAnimator.Play(animNo.ToString(), 0, 0f);

        mCurrAnimNo = animNo;

        if (Time.deltaTime < 1)
        {//途中一時停止の解除のため、0以外の速度を入力する必要がある？
            mAnimator.speed = speed;
        }

        mIsMotionEnd = false;

        // アクションフラグを下げる
        ClearActionActiveList();
    }

    /// <summary>
    /// 指定時間ジャンプ
    /// </summary>
    public void SkipAnim(float skipTime)
    {
        if (mAnimator == null) return;
        if (mAnimator.isInitialized == false) return;

        for (int i = 0; i < mAnimator.layerCount; i++)
        {
            AnimatorStateInfo stateInfo = mAnimator.GetCurrentAnimatorStateInfo(i);

            // Example: length 2 s, normalizedTime 0.25, skipTime 1 and deltaTime 0.02 give 0.5 + 1
            // + 0.02 = 1.52 s, which the next line turns into 0.76.
            float time = stateInfo.length * stateInfo.normalizedTime + skipTime + Time.deltaTime;
            time /= stateInfo.length;
            mAnimator.Play(stateInfo.shortNameHash, i, time);
        }
    }

    /// <summary>
    /// モーションが終了したか戻り値で知ることができる
    /// </summary>
    public bool IsMotionEnd()
    {
        return mIsMotionEnd;
    }

    public Animator GetAnimator()
    {
        return mAnimator;
    }

    /// <summary>
    /// アニメーションの終了を知る場合はここに設定します
    /// </summary>
    private void OnMotionEnd(string name)
    {
        // The name is ignored; any end event sets the flag until the next SetAnimNo or
        // ForceAnimNo.
        mIsMotionEnd = true;
    }

    /// <summary>
    /// アニメーションフレームイベント
    /// ボールを蹴るアクションなどを伝えるドコへでも送れるようなので
    /// アニメーション再生を特殊管理しているわけではないオブジェクトに
    /// インスタンスを追加することはしない
    /// </summary>
    /// <param name="no">アニメーションNO</param>
    private void OnAction(int no)
    {
        // Numbers of 10 or more are dropped.
        if (mActionActiveArray.Length <= no)
        {
            return;
        }

        mActionActiveArray[no] = true;
    }

    /// <summary>
    /// アニメーションシーンからのアクショントリガーを利用する
    /// </summary>
    public bool TryUseAction(int actionNo)
    {
        // A raised flag is lowered on use, so each OnAction is consumed by at most one successful
        // call.
        if (true == IsActionActive(actionNo))
        {
            // アクションを使用したのでフラグを倒す
            mActionActiveArray[actionNo] = false;
            return true;
        }
        return false;
    }

    /// <summary>
    /// アクションリストを一旦すべて下げる
    /// </summary>
    public void ClearActionActiveList()
    {
        for (int i = 0, max = mActionActiveArray.Length; i < max; i++)
        {
            mActionActiveArray[i] = false;
        }
    }

    public bool IsActionActive(int actionNo)
    {
        // Numbers of 10 or more read as inactive instead of indexing past the array.
        if (mActionActiveArray.Length <= actionNo)
        {
            return false;
        }
        return mActionActiveArray[actionNo];
    }
}
