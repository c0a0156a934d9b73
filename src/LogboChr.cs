/*
 * Attaches ChrAnim to a model and, once KUMA_ACTION is set, plays a timed bear sequence: Plz0000,
 * then Plz0300 after 4 s, then Plz0000 again when ChrAnim reports motion end. After that, step 3
 * matches no case and the sequence stops.
 */
using UnityEngine;

public class LogboChr : MonoBehaviour
{
    public enum Step
    {
        NONE,
        KUMA_ACTION
    }

    ChrAnim mAnim;

    Step mStep0 = Step.NONE;
    int mStep1;

    float mTimer1;//＞時間計算

    public void SetStep(Step step0, int step1 = 0)
    {
        mStep0 = step0;
        mStep1 = step1;
    }

    void Awake()
    {
        // Moves the object to height 5 and hides it as soon as the component is added, so whoever
        // adds it must reactivate and reposition it.
        gameObject.transform.position = new Vector3(0f, 5f, 0f);
        gameObject.SetActive(false);

        mAnim = gameObject.AddComponent<ChrAnim>();

        mStep0 = Step.NONE;
    }

    public void SetAnim(ChrAnimNo no)
    {
        mAnim.SetAnimNo(no);
    }

    void Update()
    {
        switch (mStep0)
        {
            case Step.NONE:
                break;
            case Step.KUMA_ACTION:
                StepKumaAction();
                break;
        }
    }

    void StepKumaAction()
    {
        switch (mStep1)
        {
            case 0:
                mAnim.SetAnimNo(ChrAnimNo.Plz0000);
                mStep1++;
                mTimer1 = 4f;
                break;
            case 1:
                mTimer1 -= Time.deltaTime;
                if (mTimer1 < 0f)
                {
                    mAnim.SetAnimNo(ChrAnimNo.Plz0300);
                    mStep1++;
                    mTimer1 = 1.7f;
                }
                break;
            case 2:
                mTimer1 -= Time.deltaTime;
                // Depends on an end event reaching ChrAnim; without one, the sequence stays in
                // step 2.
                if (mAnim.IsMotionEnd())
                {
                    mAnim.SetAnimNo(ChrAnimNo.Plz0000);
                    mStep1++;
                }
                break;
        }
    }
}
