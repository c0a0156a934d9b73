/*
 * Roulette button panel that slides in and out with DOTween. SetData creates a RouTitleCamera, and
 * during every tween frame that camera is repositioned onto titleImageTargetGo. Awake runs the out
 * effect with zero duration so the panel starts out of view, and OnDestroy destroys the camera's
 * GameObject.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Soccer.UI.Dialog
{
    public class RouletteButtonController : MonoBehaviour
    {
        [SerializeField]
        private GameObject titleImageTargetGo;

        [SerializeField]
        private Text termText;

        [SerializeField]
        private GameObject periodGo;

        [SerializeField]
        private GameObject ownerGo;

        private RectTransform mRectTransform;
        private RouTitleCamera mRouTitleCam = null;

        private void Awake()
        {
            mRectTransform = this.GetComponent<RectTransform>();
            // Even with zero duration, the first out step still takes 0.2 s. After that the panel
            // jumps straight to its final position.
            PlayOutEffect(0);
        }

        private void OnDestroy()
        {
            if (mRouTitleCam != null)
            {
                Destroy(mRouTitleCam.gameObject);
            }
        }

        public void SetData(int titleId, string period)
        {
            // A null or empty period hides the whole period object instead of showing an empty
            // text.
            if ((null != period) && (0 < period.Length))
            {
                periodGo.SetActive(true);
                termText.text = period;
            }
            else
            {
                periodGo.SetActive(false);
            }

            mRouTitleCam = RouTitleCamera.Create(titleId, new Vector2(0.0f, 14.7f), 2.5f, 20.0f);
        }

        public void PlayInEffect(float duration)
        {
            mRectTransform.DOAnchorPos(Vector2.zero, duration);

            // This 0-to-1 tween changes no value; it runs for the same duration only so that its
            // OnUpdate can keep the camera on the target while the panel moves.
            DOTween.To(val =>
                {

                }, 0.0f, 1.0f, duration)
                .OnUpdate(() =>
                    {
                        if (mRouTitleCam != null)
                        {
                            mRouTitleCam.SetCommonUIPos(titleImageTargetGo);
                        }
                    });
        }

        public void PlayOutEffect(float duration)
        {
            // The out effect has two stages. The first moves the panel down by half its height in
            // a fixed 0.2 s, whatever the duration. The second moves it to three times its height
            // over the given duration. With a height of 100, the panel goes to (0, -50) and then
            // to (0, 300).
            mRectTransform.DOAnchorPos(new Vector2(0.0f, -mRectTransform.sizeDelta.y * 0.5f), 0.2f)
                .OnUpdate(() =>
                    {
                        if (mRouTitleCam != null)
                        {
                            mRouTitleCam.SetCommonUIPos(titleImageTargetGo);
                        }
                    })
                .OnComplete(() =>
                    {
                        mRectTransform.DOAnchorPos(new Vector2(0.0f, mRectTransform.sizeDelta.y * 3.0f), duration)
                            .OnUpdate(() =>
                                {
                                    if (mRouTitleCam != null)
                                    {
                                        mRouTitleCam.SetCommonUIPos(titleImageTargetGo);
                                    }
                                });
                    });

            
        }
    }
}
