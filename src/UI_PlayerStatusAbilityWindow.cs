/*
 * Shrinks this window to zero scale over 0.2 seconds and then deactivates it whenever any touch is
 * present.
 */
using UnityEngine;
using DG.Tweening;

public class UI_PlayerStatusAbilityWindow : MonoBehaviour
{
    [SerializeField]
    private RectTransform mRT;

    private void Start()
    {
        if (null == mRT)
        {
            mRT = gameObject.GetComponent<RectTransform>();
        }
    }

    private void Update()
    {
        if(0 < Input.touchCount && null != mRT)
        {
            // Kills running tweens first so each frame's touch restarts the shrink instead of
            // stacking tweens.
            mRT.DOKill();

            mRT.DOScale(Vector3.zero, 0.2f).OnComplete(
                    () =>
                    {
                        gameObject.SetActive(false);
                    }
                );
        }
    }
}
