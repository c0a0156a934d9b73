/*
 * Blinks an Image: it stays shown for mDispInterval seconds, then hidden for mHideInterval
 * seconds, and repeats. Awake uses the assigned Image or searches this object and then its
 * children for one, and removes the component if it finds none. Awake and OnEnable both restart
 * the cycle in the shown phase when mIsEnable is true, and hide the image when it is false.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Soccer.UI.Dialog
{
    public class UI_OnAndOffController : MonoBehaviour
    {
        [SerializeField] Image mImage;
        private float mTimer;
        [SerializeField] float mDispInterval = 0.5f;
        [SerializeField] float mHideInterval = 0.5f;
        /// <summary>
        /// Read in Awake, OnEnable and every Update. Clearing it at runtime stops the blinking and
        /// freezes the image in its current visibility until the next OnEnable.
        /// </summary>
        [SerializeField] public bool mIsEnable = true;

        // Use this for initialization
        void Awake()
        {
            mTimer = 0.0f;

            if (mImage == null)
            {
                Image image = this.gameObject.GetComponent<Image>();
                if (image == null)
                {
                    image = this.gameObject.GetComponentInChildren<Image>();
                    if (image == null)
                    {
                        Destroy(this);
                    }
                    else
                    {
                        mImage = image;
                    }
                }
                else
                {
                    mImage = image;
                }
            }

            mTimer = mDispInterval;

            if (mIsEnable)
            {
                mImage.enabled = true;  //表示
            }
            else
            {
                mImage.enabled = false;     //非表示
            }
        }

        void OnEnable()
        {
            if (mIsEnable)
            {
                mTimer = mDispInterval;
                mImage.enabled = true;
            }
            else
            {
                mImage.enabled = false;     //非表示
            }
        }

        // Update is called once per frame
        void Update()
        {
            if (mIsEnable == false)
            {
                return;
            }

            // The timer drops by the fixed timestep once per rendered frame, not by the frame's
            // own delta, so the real blink length depends on the frame rate. For example, at 60
            // fps with a 0.02 step, a 0.5 timer lasts 25 frames, about 0.42 seconds.
            mTimer -= Time.fixedDeltaTime;

            // Each expiry flips the visibility and reloads the timer for the new phase. Any time
            // left below zero is discarded.
            if (mTimer <= 0.0f)
            {
                if (mImage.enabled == true)
                {
                    mImage.enabled = false;     //非表示
                    mTimer = mHideInterval;
                }
                else
                {
                    mImage.enabled = true;      //表示
                    mTimer = mDispInterval;
                }
            }
        }

    }//end of UI_OnAndOffController
}//end of namespace
