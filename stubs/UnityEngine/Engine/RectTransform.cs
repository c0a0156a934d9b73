// Stand-in for UnityEngine.RectTransform and RectTransformUtility: the rectangle maths of Unity's UI layout (anchors, pivot, size), nothing drawn.
using System;

namespace UnityEngine
{
	public sealed class RectTransform : Transform
	{
		Vector2 m_AnchorMin = new Vector2(0.5f, 0.5f);
		Vector2 m_AnchorMax = new Vector2(0.5f, 0.5f);
		Vector2 m_SizeDelta = new Vector2(100f, 100f);
		Vector2 m_Pivot = new Vector2(0.5f, 0.5f);

		internal RectTransform() { }

		RectTransform parentRect { get { return m_Parent as RectTransform; } }

		// the point of the parent's rect that anchoredPosition is measured from
		Vector2 AnchorReference()
		{
			RectTransform p = parentRect;
			if (p == null) return Vector2.zero;
			Rect r = p.rect;
			return new Vector2(r.x + r.width * Mathf.Lerp(m_AnchorMin.x, m_AnchorMax.x, m_Pivot.x),
				r.y + r.height * Mathf.Lerp(m_AnchorMin.y, m_AnchorMax.y, m_Pivot.y));
		}

		public Vector2 anchoredPosition
		{
			get
			{
				Vector3 lp = localPosition;
				return new Vector2(lp.x, lp.y) - AnchorReference();
			}
			set
			{
				Vector2 p = value + AnchorReference();
				localPosition = new Vector3(p.x, p.y, localPosition.z);
			}
		}
		public Vector3 anchoredPosition3D
		{
			get { Vector2 a = anchoredPosition; return new Vector3(a.x, a.y, localPosition.z); }
			set { anchoredPosition = new Vector2(value.x, value.y); Vector3 lp = localPosition; lp.z = value.z; localPosition = lp; }
		}
		public Vector2 sizeDelta { get { return m_SizeDelta; } set { m_SizeDelta = value; } }
		// changing anchors or pivot keeps anchoredPosition and sizeDelta, as in Unity
		public Vector2 anchorMin { get { return m_AnchorMin; } set { Vector2 a = anchoredPosition; m_AnchorMin = value; anchoredPosition = a; } }
		public Vector2 anchorMax { get { return m_AnchorMax; } set { Vector2 a = anchoredPosition; m_AnchorMax = value; anchoredPosition = a; } }
		public Vector2 pivot { get { return m_Pivot; } set { Vector2 a = anchoredPosition; m_Pivot = value; anchoredPosition = a; } }

		public Rect rect
		{
			get
			{
				Vector2 size = m_SizeDelta;
				RectTransform p = parentRect;
				if (p != null)
				{
					Rect pr = p.rect;
					size += Vector2.Scale(new Vector2(pr.width, pr.height), m_AnchorMax - m_AnchorMin);
				}
				return new Rect(-m_Pivot.x * size.x, -m_Pivot.y * size.y, size.x, size.y);
			}
		}

		public Vector2 offsetMin
		{
			get { return anchoredPosition - Vector2.Scale(m_SizeDelta, m_Pivot); }
			set
			{
				Vector2 offset = value - offsetMin;
				Vector2 a = anchoredPosition;
				m_SizeDelta -= offset;
				anchoredPosition = a + Vector2.Scale(offset, Vector2.one - m_Pivot);
			}
		}
		public Vector2 offsetMax
		{
			get { return anchoredPosition + Vector2.Scale(m_SizeDelta, Vector2.one - m_Pivot); }
			set
			{
				Vector2 offset = value - offsetMax;
				Vector2 a = anchoredPosition;
				m_SizeDelta += offset;
				anchoredPosition = a + Vector2.Scale(offset, m_Pivot);
			}
		}

		public void GetLocalCorners(Vector3[] fourCornersArray)
		{
			Rect r = rect;
			fourCornersArray[0] = new Vector3(r.xMin, r.yMin, 0f);
			fourCornersArray[1] = new Vector3(r.xMin, r.yMax, 0f);
			fourCornersArray[2] = new Vector3(r.xMax, r.yMax, 0f);
			fourCornersArray[3] = new Vector3(r.xMax, r.yMin, 0f);
		}
		public void GetWorldCorners(Vector3[] fourCornersArray)
		{
			GetLocalCorners(fourCornersArray);
			Matrix4x4 m = localToWorldMatrix;
			for (int i = 0; i < 4; i++) fourCornersArray[i] = m.MultiplyPoint3x4(fourCornersArray[i]);
		}
	}

	public sealed class RectTransformUtility
	{
		RectTransformUtility() { }

		public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint)
		{
			if (cam == null) return new Vector2(worldPoint.x, worldPoint.y);
			Vector3 s = cam.WorldToScreenPoint(worldPoint);
			return new Vector2(s.x, s.y);
		}

		/// <summary>
		/// Private here, while Unity's RectTransformUtility.ScreenPointToRay is public.
		/// </summary>
		static Ray ScreenPointToRay(Camera cam, Vector2 screenPos)
		{
			if (cam != null) return cam.ScreenPointToRay(screenPos);
			return new Ray(new Vector3(screenPos.x, screenPos.y, -100f), Vector3.forward);
		}

		// where the ray through the screen point meets the plane of the rectangle
		public static bool ScreenPointToWorldPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector3 worldPoint)
		{
			worldPoint = Vector3.zero;
			Ray ray = ScreenPointToRay(cam, screenPoint);
			Vector3 normal = rect.rotation * Vector3.back;
			float denom = Vector3.Dot(ray.direction, normal);
			if (Mathf.Abs(denom) < 1e-6f) return false;
			float t = Vector3.Dot(rect.position - ray.origin, normal) / denom;
			if (t < 0f) return false;
			worldPoint = ray.origin + ray.direction * t;
			return true;
		}

		/// <summary>
		/// Private here, while Unity makes ScreenPointToLocalPointInRectangle public, so only this
		/// class can call it.
		/// </summary>
		static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
		{
			localPoint = Vector2.zero;
			Vector3 wp;
			if (!ScreenPointToWorldPointInRectangle(rect, screenPoint, cam, out wp)) return false;
			Vector3 lp = rect.InverseTransformPoint(wp);
			localPoint = new Vector2(lp.x, lp.y);
			return true;
		}

		public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint, Camera cam)
		{
			Vector2 lp;
			return ScreenPointToLocalPointInRectangle(rect, screenPoint, cam, out lp) && rect.rect.Contains(lp);
		}
	}
}
