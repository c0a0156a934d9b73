/*
 * Turns this zone into a drop target for member changes. A dropped UI_PlayerController that is
 * still reacting is flagged as a member change and passed to onDroped. During a drag, hovering
 * over the zone makes its Image blink between white and black. Leaving the zone or dropping onto
 * it stops the tween and restores white.
 */
using System;
using DG.Tweening;
using Soccer.Common.Util;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Soccer.UI.Dialog
{
    public class UI_ChangeMemberZoneController : MonoBehaviour, IDropHandler, IPointerEnterHandler, IPointerExitHandler
    {
        public Action<UI_PlayerController> onDroped;
        public void OnDrop(PointerEventData eventData)
        {
            if (eventData.pointerDrag == null)
             { return;}

            UI_PlayerController controller = eventData.pointerDrag.GetComponent<UI_PlayerController>();
            if (controller == null)
             { return;}

            // Drops from controllers that are not reacting are ignored, and the highlight is left
            // as it is.
            if (controller.isReaction == false)
            { return;}

            // The flag is set before the callback runs, so the handler already sees the controller
            // marked for change.
            controller.isMemberChange = true;

            onDroped.Call(controller);


            var image = gameObject.GetComponent<Image>();
            image.DOKill();
            image.color = Color.white;
            
        }

        public void OnPointerEnter(PointerEventData eventData)
        {
            if (UI_OrganizeOperation.I != null && UI_OrganizeOperation.I.IsDragNow())
            {
                var image = gameObject.GetComponent<Image>();
                image.color = Color.white;
                // The -1 loop count with Yoyo repeats the fade between white and black until
                // DOKill stops it.
                image.DOColor(Color.black, 0.5f).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo);
            }
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            var image = gameObject.GetComponent<Image>();
            image.DOKill();
            image.color = Color.white;
        }
    }
}
