/*
 * Runs a roulette character's step machine, with Update dispatching on the major step mStep0 and
 * the sub-step mStep1. It idles in WAIT until SetStep(ACTION), then caches the RouCamera component
 * and starts an animation at speed 1. For just over two seconds it calls TownChr.RotTarPosXZ with
 * the camera position each frame, then returns to WAIT.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class RouChr : MonoBehaviour
{
    public enum Step
    {
        WAIT,
        ACTION,
    }

    private GameObject mArrowGo;
    private ChrAnim mAnim;
    private RouCamera mCamScr;
    private Step mStep0 = Step.WAIT;
    private int mStep1;
    private float mTimer1;

    public void SetArrow(GameObject arrowGo)
    {
        mArrowGo = arrowGo;
    }

    private void Awake()
    {
        // Every RouChr adds its own ChrAnim here, so mAnim exists before any ACTION step calls
        // SetAnimNo.
        mAnim = gameObject.AddComponent<ChrAnim>();
    }

    private void Update()
    {
        switch(mStep0)
        {
            case Step.WAIT: StepWait(); break;
            case Step.ACTION: StepAction(); break;
        }
    }

    private void StepWait()
    {
        switch (mStep1)
        {
        }
    }

    private void StepAction()
    {
        switch (mStep1)
        {
            case 0:
                {
                    // The camera is looked up on the first action only and reused after that.
                    if (mCamScr == null)
                    {
                        mCamScr = GameObject.Find("RouCamera").GetComponent<RouCamera>();
                    }
                    mAnim.SetAnimNo(ChrAnimNo.Plz0400, 1.0f);
                    mTimer1 = 0.0f;
                    mStep1++;
                } break;
            case 1:
                {
                    TownChr.RotTarPosXZ(gameObject, mCamScr.transform.position, 0.2f);
                    // mTimer1 advances by frame time here, so this step ends after two seconds.
                    mTimer1 += Time.deltaTime;
                    if(2.0f < mTimer1)
                    {
                        mStep1++;
                    }
                } break;
            // SetStep resets mStep1 to 0, so the next ACTION starts again from case 0.
            case 2: SetStep(Step.WAIT); break;
        }
    }

    public void SetStep(Step step0, int step1 = 0)
    {
        mStep0 = step0;
        mStep1 = step1;
    }
}
