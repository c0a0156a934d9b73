/*
 * Highlight frame for a player icon: SetForcus copies the target's anchored position and makes the
 * frame 30 larger in width and height, and SetVisible shows or hides the image, raising it above
 * its siblings when shown. It starts hidden.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Soccer.UI.Dialog
{
	public class UI_PlayerIconFocus : MonoBehaviour
	{
		private RectTransform mForcusTarget;
		private RectTransform mMyTransform;
		private Image mForcusImage;
		private void Awake()
		{
			this.mForcusImage = base.GetComponent<Image>();
			this.mMyTransform = base.GetComponent<RectTransform>();
			this.SetVisible(false);
		}
		public void SetForcus(GameObject target)
		{
			// The transform is also fetched in Awake, so SetVisible(true) before the first SetForcus
			// still has a transform to raise.
			this.mMyTransform = base.GetComponent<RectTransform>();
			this.mForcusTarget = target.GetComponent<RectTransform>();
			this.mMyTransform.anchoredPosition = this.mForcusTarget.anchoredPosition;
			Vector2 sizeDelta = this.mForcusTarget.sizeDelta;
			// A 100x100 target gives a 130x130 frame.
			sizeDelta.x += 30f;
			sizeDelta.y += 30f;
			this.mMyTransform.sizeDelta = sizeDelta;
		}
		public void SetVisible(bool is_on)
		{
			this.mForcusImage.enabled = is_on;
			if (is_on)
			{
				this.mMyTransform.SetAsLastSibling();
			}
		}
	}
}
