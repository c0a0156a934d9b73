using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

namespace Soccer.UI.Dialog
{
	/// <summary>
	/// レジェンドカード表示用カメラ. Create makes its own orthographic camera drawn over the UI at the
	/// given depth, with one legend card at a UI position (pixels) and scale; more cards can be added,
	/// and the whole view can be tweened. Destroying its gameObject removes the view. The card state
	/// and animation name of Create are for the card's effect animation, whose art is not here.
	/// </summary>
	public class LegendCameraController : MonoBehaviour
	{
		/// <summary>UI pixels per world unit of the card camera.</summary>
		private const float PIXELS_PER_UNIT = 100f;
		/// <summary>Layer the cards are drawn on, seen by this camera only.</summary>
		private const int LEGEND_LAYER = 31;

		private Camera mCamera;
		private Transform mRoot;
		private readonly List<GameObject> mCards = new List<GameObject>();

		public static LegendCameraController Create(int cardId, Vector2 pos, float scale, float depth, int cardState = (int)GachaLegendCard.CardState.Normal, string animName = null)
		{
			var go = new GameObject("LegendCameraController");
			var ctrl = go.AddComponent<LegendCameraController>();
			ctrl.mCamera = go.AddComponent<Camera>();
			ctrl.mCamera.orthographic = true;
			ctrl.mCamera.clearFlags = CameraClearFlags.Depth;
			ctrl.mCamera.cullingMask = 1 << LEGEND_LAYER;
			ctrl.mCamera.depth = depth;
			var root = new GameObject("Cards");
			root.transform.SetParent(go.transform, false);
			root.transform.localPosition = new Vector3(0f, 0f, 10f);
			ctrl.mRoot = root.transform;
			ctrl.AddCard(cardId, pos, scale);
			return ctrl;
		}

		public void AddCard(int cardId, Vector2 pos, float scale)
		{
			var card = new GameObject("LegendCard_" + cardId);
			card.layer = LEGEND_LAYER;
			card.transform.SetParent(mRoot, false);
			card.transform.localPosition = pos / PIXELS_PER_UNIT;
			card.transform.localScale = Vector3.one * scale;
			mCards.Add(card);
		}

		/// <summary>
		/// Moves and scales every card to the new UI position and scale.
		/// </summary>
		public void DoScaleAndMove(float scale, Vector2 pos, float duration, Ease ease)
		{
			foreach (GameObject card in mCards)
			{
				card.transform.DOScale(scale, duration).SetEase(ease);
				card.transform.DOLocalMove(pos / PIXELS_PER_UNIT, duration).SetEase(ease);
			}
		}
	}
}
