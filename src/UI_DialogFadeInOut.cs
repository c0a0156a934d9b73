/*
 * Fades a dialog's CanvasGroup in over 0.2 seconds each time it is enabled, and fades it out
 * before deactivating.
 */
using UnityEngine;
using DG.Tweening;

[RequireComponent(typeof(CanvasGroup))]
public class UI_DialogFadeInOut : MonoBehaviour
{
    void Awake()
    {
        GetComponent<CanvasGroup>().alpha = 0;
    }

    void OnEnable()
    {
       GetComponent<CanvasGroup>().DOFade(1.0f,0.2f);
    }

    public void SetAcitveFalse()
    {
        // The object stays active until the fade ends, so it remains visible during the fade.
        GetComponent<CanvasGroup>().DOFade(0.0f, 0.2f).OnComplete(() =>
        {
            gameObject.SetActive(false);
        });
    }
}
