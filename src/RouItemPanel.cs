/*
 * Animates one prize panel on a roulette slot through a step machine that RouDisc drives with
 * SetStep and SetAppear. NORMAL pins the panel to its slot at scale 1. ROTATE grows and lifts it
 * as the arrow gets near, blending the effect in over a few seconds. TO_CENTER slides it at
 * constant speed to a point straight ahead of the camera. POP bounces it, and APPEAR scales its
 * child past full size and back. LateUpdate turns it to the camera's orientation every frame,
 * after any movement.
 */
using DG.Tweening.Plugins.Options;
using DG.Tweening;
using DG.Tweening.Core;
using UnityEngine;

public class RouItemPanel : MonoBehaviour
{
    public enum Step
    {
        NORMAL,
        ROTATE,
        POP,
        TO_CENTER,
        APPEAR,
    }

    private const float TO_CENTER_TO_CARD_DIST = 1.0f;   //視点からターゲットの距離　カードを見ている状態

    private const float APPEAR_SCALE_SPEED = 6.0f;
    private const float APPEAR_DESCALE_SPEED = 6.0f;

    private Camera mCamScr;

    private Step mStep0 = Step.NORMAL;
    private int mStep1;
    private float mTimer1;
    private GameObject mArrowGo;

    private float mRotateSlerp = 0.0f;

    private Vector3 mFirstScale = Vector3.zero;

    private Vector3 mNormalOffset = Vector3.zero;
    private float NORMAL_OFFSET_Y_BIAS = 0.2f;
    private float NORMAL_SCALE_BIAS = 3.0f;
    private float mPopStartY = 0.0f;
    private float mPopVelY = 0.0f;
    private Vector3 mToCenterVel = Vector3.zero;
    private float TO_CENTER_TIME = 0.2f;

    private float mScale = 1.0f;

    public void SetStep(Step step0, int step1 = 0)
    {
        mStep0 = step0;
        mStep1 = step1;
    }

    /// <summary>
    /// The child is zeroed at once so it never shows at full size before APPEAR's first case runs.
    /// </summary>
    public void SetAppear()
    {
        SetStep(Step.APPEAR);

        transform.GetChild(0).transform.localScale = new Vector3(0.0f, 0.0f, 0.0f);
    }
    private void Awake()
    {
        // Stores the child's original scale once; APPEAR scales relative to it, so later zeroing
        // does not lose it.
        mFirstScale = transform.GetChild(0).transform.localScale;
    }


    private void Start()
    {
        // LateUpdate and StepToCenter both need this camera, which must be on an object named
        // RouCamera.
        mCamScr = GameObject.Find("RouCamera").GetComponent<Camera>();
    }

    public void SetArrow(GameObject arrowGo)
    {
        mArrowGo = arrowGo;
    }

    private void Update()
    {
        switch (mStep0)
        {
            case Step.NORMAL: StepNormal(); break;
            case Step.ROTATE: StepRotate(); break;
            case Step.POP: StepPop(); break;
            case Step.TO_CENTER: StepToCenter(); break;
            case Step.APPEAR: StepAppear(); break;
        }
    }

    //-----

    private void StepNormal()
    {
        // Runs every frame, so any offset or scale left by another step is undone.
        transform.position = transform.parent.transform.position;
        transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
    }

    private void StepRotate()
    {
        // Without an arrow the panel just follows its slot.
        if (mArrowGo == null)
        {
            transform.position = transform.parent.transform.position;
            return;
        }
        switch (mStep1)
        {
            case 0:
                {
                    mStep1++;
                    transform.position = transform.parent.transform.position;
                    transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);

                    mRotateSlerp = 0.0f;
                }
                break;
            case 1:
                {
                    // The blend rises by 0.3 per second and reaches 1 after about 3.3 s.
                    mRotateSlerp += 0.3f * Time.deltaTime;
                    if (1.0f < mRotateSlerp)
                    {
                        mRotateSlerp = 1.0f;
                    }

                    float distToArrow = (mArrowGo.transform.position - transform.parent.transform.position).magnitude;
                    Vector3 normalOffset = Vector3.zero;
                    var rouPanelScale = 1.0f;
                    // Within one unit of the arrow, sin(1 − distance) drives both lift and size.
                    // Example: at distance 0.5, sin gives about 0.479, the lift is about 0.096,
                    // and with the default config the scale is 0.5 + 0.23 × 4 ≈ 1.42.
                    if (distToArrow < 1.0f)
                    {
                        var sinRad = Mathf.Sin(1.0f - distToArrow);
                        normalOffset.y = sinRad * NORMAL_OFFSET_Y_BIAS;
                        rouPanelScale = Rou.ROU_CONFIG.itemPanelBaseScale + (sinRad * sinRad * Rou.ROU_CONFIG.itemPanelAddMaxScale);
                    }
                    else
                    {
                        rouPanelScale = Rou.ROU_CONFIG.itemPanelBaseScale;
                    }


                    // The scale moves from 1 toward the arrow-based value by the blend; a blend of
                    // 0.5 with a target of 1.42 gives 1.21.
                    rouPanelScale = 1.0f * (1.0f - mRotateSlerp) + rouPanelScale * mRotateSlerp;
                    normalOffset *= mRotateSlerp;

                    transform.position = transform.parent.transform.position + normalOffset;

                    transform.localScale = new Vector3(rouPanelScale, rouPanelScale, rouPanelScale);
                }
                break;
        }
    }

    private void StepToCenter()
    {
        switch (mStep1)
        {
            case 0:
                {
                    mStep1++;

                    //ターゲットの位置を計算
                    var basicVec = transform.position - mCamScr.transform.position;
                    var dist = basicVec.magnitude;
                    basicVec.Normalize();

                    var tarPos = mCamScr.transform.position + (mCamScr.transform.forward * dist * TO_CENTER_TO_CARD_DIST);

                    //v = s/t　で求められる単純速度
                    mToCenterVel = ((tarPos - transform.position)) / TO_CENTER_TIME;
                    mTimer1 = 0.0f;

                }
                break;
            case 1:
                {
                    transform.position += mToCenterVel * Time.deltaTime;

                    mTimer1 += Time.deltaTime;
                    if (TO_CENTER_TIME < mTimer1)
                    {
                        mStep1++;
                    }
                }
                break;
            // The panel stays at the centred point until another step is set.
            case 2:
                {
                    //何もしない　演出待つため
                }break;
        }
    }

    private void StepPop()
    {
        switch (mStep1)
        {
            case 0:
                {
                    mStep1++;
                    mPopStartY = transform.position.y;
                    mPopVelY = 10.0f;
                } break;
            case 1:
                {
                    var pos = transform.position;
                    // Gravity is subtracted once per frame, not scaled by frame time.
                    mPopVelY -= 3.0f;
                    pos.y += mPopVelY * Time.deltaTime;
                    transform.position = pos;

                    if (pos.y < mPopStartY)
                    {
                        pos.y = mPopStartY;
                        transform.position = pos;
                        // Each landing keeps 90% of the speed and flips it upward, so the bounce
                        // decays until one frame of gravity would cancel it.
                        mPopVelY *= 0.9f;
                        mPopVelY *= -1.0f;
                        // Bouncing ends once the rebound speed is below 3, and the next case
                        // returns to NORMAL.
                        if (mPopVelY < 3.0f)
                        {
                            mStep1++;
                        }
                    }

                } break;
            case 2:
                {
                    SetStep(Step.NORMAL);

                } break;
        }
    }

    private void StepAppear()
    {
        var childTran = transform.GetChild(0).transform;
        switch (mStep1)
        {
            case 0:
                {
                    mStep1++;
                    mScale = 0.0f;
                    childTran.localScale = mFirstScale * mScale;
                    gameObject.SetActive(true);
                }break;
            case 1:
                {
                    // At 6 per second the child reaches 1.3 times its size in about 0.22 s, then
                    // shrinks back to 1.0 in about 0.05 s.
                    mScale += APPEAR_SCALE_SPEED * Time.deltaTime;
                    if (1.3f < mScale)
                    {
                        mStep1++;
                        mScale = 1.3f;
                    }
                    childTran.localScale = mFirstScale * mScale;
                }break;
            case 2:
                {
                    mScale -= APPEAR_DESCALE_SPEED * Time.deltaTime;
                    if (mScale < 1.0f)
                    {
                        mStep1++;
                        mScale = 1.0f;
                    }
                    childTran.localScale = mFirstScale * mScale;
                }break;
            case 3:
                {
                    SetStep(Step.NORMAL);
                }break;
        }
    }

    private void LateUpdate()
    {
        //ビルボード
        transform.LookAt(transform.position + mCamScr.transform.rotation * Vector3.forward, mCamScr.transform.rotation * Vector3.up);
    }

    private void OnTap()
    {
    }
}
