using UnityEngine;

namespace Soccer.UI.Common
{
	/// <summary>
	/// ポイント矢印. position is the anchored position of the arrow, visible shows or hides it.
	/// </summary>
	public class UI_PointArrow : MonoBehaviour
	{
		public Vector2 position
		{
			get { return GetComponent<RectTransform>().anchoredPosition; }
			set { GetComponent<RectTransform>().anchoredPosition = value; }
		}

		public bool visible
		{
			get { return gameObject.activeSelf; }
			set { gameObject.SetActive(value); }
		}
	}
}
