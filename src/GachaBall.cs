/*
 * Scales a ball object in and out of view with small per-frame state machines, and can attach it
 * under a player's "ball" node. SetStep picks the phase and sub-step, and Update dispatches each
 * frame. Each phase sets itself back to NONE when it is done.
 */
using UnityEngine;

public class GachaBall : MonoBehaviour
{
    private const  float MOST_LARGE_SCALE = 0.75f;

    public enum Step
    {
        NONE,
        TO_SMALL,   //小さくなる
        TO_LARGE,   //大きくなる
    }

    private Step mStep0;

    private int mStep1;
    private float mTimer1;
    private float mScale;

    public void SetStep( Step step0, int step1 = 0 )
    {
        mStep0 = step0;
        mStep1 = step1;
    }

    void Awake()
    {
        // Puts the ball on layer 10 and starts it invisible at zero scale.
        TransformTool.SetLayerNo( transform, 10 );

        transform.localScale = new Vector3(0, 0, 0);
    }

    void Update()
    {
        switch( mStep0 )
        {
            case Step.NONE:
                break;
            case Step.TO_SMALL:
                StepToSmall();
                break;
            case Step.TO_LARGE:
                StepToLarge();
                break;
        }
    }

    void StepToSmall()
    {
        switch( mStep1 )
        {
            case 0:
                // Shrinks by 10% per frame. From 0.75 it takes about 85 frames to drop under
                // 0.0001, then it snaps to zero and the following frame sets NONE.
                mScale *= 0.9f;
                if( mScale < 0.0001f )
                {
                    mScale = 0;
                    mStep1 ++;
                }
                gameObject.transform.localScale = new Vector3(0, 0, 0);
                break;
            case 1:
                SetStep( Step.NONE );
                break;
        }
    }

    void StepToLarge()
    {
        switch( mStep1 )
        {
            case 0:
                // The first frame jumps straight to full size. On the next frame 0.75 times 1.2
                // gives 0.9, which is clamped back to 0.75 and ends the phase.
                mScale = MOST_LARGE_SCALE;
                mStep1 ++;
                gameObject.transform.localScale = new Vector3(mScale, mScale, mScale);
                break;
            case 1:
                mScale *= 1.2f;
                if( MOST_LARGE_SCALE < mScale )
                {
                    mScale = MOST_LARGE_SCALE;
                    mStep1 ++;
                }
                gameObject.transform.localScale = new Vector3(mScale, mScale, mScale);
                break;
            case 2:
                SetStep( Step.NONE );
                break;
        }
    }

    //プレイヤーオブジェクト内のボールのノードにセットする
    public void FitPlayerBallNode( GameObject playerGo )
    {
        // If no node named "ball" is found, the ball is left as it is. Otherwise it is reparented,
        // moved onto the node and hidden at zero scale until TO_LARGE runs.
        Transform ball_tr = playerGo.transform.GetTargetTransformEq("ball");
        if( ball_tr != null )
        {
            ball_tr.SetChild(gameObject.transform);
            gameObject.transform.position = ball_tr.position;
            gameObject.transform.localScale = new Vector3(0, 0, 0);
        }
    }
}
