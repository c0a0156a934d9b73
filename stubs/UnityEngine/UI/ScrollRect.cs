// Stand-in for UnityEngine.UI.ScrollRect: the scroll position is the content's place in the viewport, computed as Unity does; no drag inertia or elasticity is simulated.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	[RequireComponent(typeof(RectTransform))]
	public class ScrollRect : UIBehaviour
	{
		[Serializable]
		public class ScrollRectEvent : UnityEvent<Vector2> { }

		[SerializeField] RectTransform m_Content;
		[SerializeField] RectTransform m_Viewport;
		[SerializeField] bool m_Horizontal = true;
		[SerializeField] bool m_Vertical = true;
		[SerializeField] Scrollbar m_HorizontalScrollbar;
		[SerializeField] Scrollbar m_VerticalScrollbar;
		[NonSerialized] Vector2 m_Velocity;
		[NonSerialized] Vector2? m_PrevPosition;
		public ScrollRectEvent onValueChanged = new ScrollRectEvent();

		public RectTransform content { get { return m_Content; } set { m_Content = value; } }
		public RectTransform viewport { get { return m_Viewport; } set { m_Viewport = value; } }
		public bool horizontal { get { return m_Horizontal; } set { m_Horizontal = value; } }
		public bool vertical { get { return m_Vertical; } set { m_Vertical = value; } }
		public Vector2 velocity { get { return m_Velocity; } set { m_Velocity = value; } }
		// as in Unity, moving a scrollbar scrolls the content
		public Scrollbar horizontalScrollbar
		{
			get { return m_HorizontalScrollbar; }
			set
			{
				if (m_HorizontalScrollbar != null) m_HorizontalScrollbar.onValueChanged.RemoveListener(SetHorizontalNormalizedPosition);
				m_HorizontalScrollbar = value;
				if (value != null) value.onValueChanged.AddListener(SetHorizontalNormalizedPosition);
			}
		}
		public Scrollbar verticalScrollbar
		{
			get { return m_VerticalScrollbar; }
			set
			{
				if (m_VerticalScrollbar != null) m_VerticalScrollbar.onValueChanged.RemoveListener(SetVerticalNormalizedPosition);
				m_VerticalScrollbar = value;
				if (value != null) value.onValueChanged.AddListener(SetVerticalNormalizedPosition);
			}
		}

		RectTransform viewRect { get { return m_Viewport != null ? m_Viewport : (RectTransform)transform; } }

		// the content's rectangle, in the viewport's space
		Bounds ContentBounds()
		{
			if (m_Content == null) return new Bounds();
			Vector3[] corners = new Vector3[4];
			m_Content.GetWorldCorners(corners);
			RectTransform view = viewRect;
			Vector3 min = view.InverseTransformPoint(corners[0]), max = min;
			for (int i = 1; i < 4; i++)
			{
				Vector3 p = view.InverseTransformPoint(corners[i]);
				min = Vector3.Min(min, p);
				max = Vector3.Max(max, p);
			}
			Bounds b = new Bounds();
			b.SetMinMax(min, max);
			return b;
		}
		Bounds ViewBounds()
		{
			Rect r = viewRect.rect;
			return new Bounds(new Vector3(r.center.x, r.center.y, 0f), new Vector3(r.width, r.height, 0f));
		}

		float GetNormalizedPosition(int axis)
		{
			Bounds content = ContentBounds(), view = ViewBounds();
			float hidden = content.size[axis] - view.size[axis];
			if (hidden <= 0f) return view.min[axis] > content.min[axis] ? 1f : 0f;
			return (view.min[axis] - content.min[axis]) / hidden;
		}
		void SetNormalizedPosition(float value, int axis)
		{
			if (m_Content == null) return;
			Bounds content = ContentBounds(), view = ViewBounds();
			float hidden = content.size[axis] - view.size[axis];
			float contentMin = view.min[axis] - value * hidden;
			Vector3 local = m_Content.localPosition;
			float newLocal = local[axis] + contentMin - content.min[axis];
			if (Mathf.Abs(local[axis] - newLocal) > 0.01f)
			{
				local[axis] = newLocal;
				m_Content.localPosition = local;
				Vector2 v = m_Velocity;
				v[axis] = 0f;
				m_Velocity = v;
			}
		}

		public float horizontalNormalizedPosition { get { return GetNormalizedPosition(0); } set { SetNormalizedPosition(value, 0); } }
		public float verticalNormalizedPosition { get { return GetNormalizedPosition(1); } set { SetNormalizedPosition(value, 1); } }
		public Vector2 normalizedPosition
		{
			get { return new Vector2(horizontalNormalizedPosition, verticalNormalizedPosition); }
			set { SetNormalizedPosition(value.x, 0); SetNormalizedPosition(value.y, 1); }
		}
		void SetHorizontalNormalizedPosition(float value) { SetNormalizedPosition(value, 0); }
		void SetVerticalNormalizedPosition(float value) { SetNormalizedPosition(value, 1); }

		public void StopMovement() { m_Velocity = Vector2.zero; }

		// as in Unity, a change of position is reported once a frame, after the Updates
		void LateUpdate()
		{
			// Unity also moves the attached scrollbars to the content's position here. This stub
			// never writes their values, so they keep their own until set.
			if (m_Content == null) return;
			Vector2 p = normalizedPosition;
			if (m_PrevPosition.HasValue && m_PrevPosition.Value != p) onValueChanged.Invoke(p);
			m_PrevPosition = p;
		}
	}
}
