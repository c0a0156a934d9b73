// Stand-in for UnityEngine.Camera: keeps its settings and does the projection maths from its transform; it renders nothing.
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		public float nearClipPlane = 0.3f;
		public float farClipPlane = 1000f;
		public bool orthographic;
		public float orthographicSize = 5f;
		public float depth;
		public int cullingMask = -1;
		public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
		public Color backgroundColor = new Color(0.19f, 0.3f, 0.47f, 0f);
		public RenderTexture targetTexture;
		float m_Aspect = -1f;
		Matrix4x4? m_ProjectionMatrix;

		public int pixelWidth { get { return targetTexture != null ? targetTexture.width : Screen.width; } }
		public int pixelHeight { get { return targetTexture != null ? targetTexture.height : Screen.height; } }
		public float aspect
		{
			get { return m_Aspect > 0f ? m_Aspect : (float)pixelWidth / pixelHeight; }
			set { m_Aspect = value; }
		}

		public Matrix4x4 projectionMatrix
		{
			get
			{
				if (m_ProjectionMatrix.HasValue) return m_ProjectionMatrix.Value;
				if (orthographic)
					return Matrix4x4.Ortho(-orthographicSize * aspect, orthographicSize * aspect, -orthographicSize, orthographicSize, nearClipPlane, farClipPlane);
				return Matrix4x4.Perspective(fieldOfView, aspect, nearClipPlane, farClipPlane);
			}
			set { m_ProjectionMatrix = value; }
		}
		public void ResetProjectionMatrix() { m_ProjectionMatrix = null; }

		// camera space looks down -z, as in Unity
		Matrix4x4 worldToCameraMatrix
		{
			get { return Matrix4x4.Scale(new Vector3(1f, 1f, -1f)) * Matrix4x4.TRS(transform.position, transform.rotation, Vector3.one).inverse; }
		}

		public static Camera main
		{
			get
			{
				foreach (Camera c in allCameras) if (c.CompareTag("MainCamera")) return c;
				return null;
			}
		}
		public static Camera[] allCameras
		{
			get
			{
				List<Camera> r = new List<Camera>();
				foreach (Camera c in FindObjectsOfType<Camera>()) if (c.isActiveAndEnabled) r.Add(c);
				return r.ToArray();
			}
		}

		/// <summary>
		/// Does nothing in this stub, unlike Unity, whose Camera.Render draws the camera's view
		/// into its target.
		/// </summary>
		public void Render() { }

		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 v = worldToCameraMatrix.MultiplyPoint3x4(position);
			Vector4 clip = projectionMatrix * new Vector4(v.x, v.y, v.z, 1f);
			float w = clip.w != 0f ? clip.w : 1f;
			return new Vector3((clip.x / w + 1f) * 0.5f, (clip.y / w + 1f) * 0.5f, -v.z);
		}
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 v = WorldToViewportPoint(position);
			return new Vector3(v.x * pixelWidth, v.y * pixelHeight, v.z);
		}

		// the points of the near and far planes under a viewport point
		void ViewportLine(Vector2 viewport, out Vector3 near, out Vector3 far)
		{
			Matrix4x4 inv = (projectionMatrix * worldToCameraMatrix).inverse;
			float x = viewport.x * 2f - 1f, y = viewport.y * 2f - 1f;
			near = inv.MultiplyPoint(new Vector3(x, y, -1f));
			far = inv.MultiplyPoint(new Vector3(x, y, 1f));
		}

		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			Vector3 near, far;
			ViewportLine(new Vector2(position.x, position.y), out near, out far);
			Vector3 fwd = transform.forward, cam = transform.position;
			float d = Vector3.Dot(far - near, fwd);
			float t = d != 0f ? (position.z - Vector3.Dot(near - cam, fwd)) / d : 0f;
			return near + (far - near) * t;
		}
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			return ViewportToWorldPoint(new Vector3(position.x / pixelWidth, position.y / pixelHeight, position.z));
		}
		public Ray ScreenPointToRay(Vector3 position)
		{
			Vector3 near, far;
			ViewportLine(new Vector2(position.x / pixelWidth, position.y / pixelHeight), out near, out far);
			return new Ray(near, (far - near).normalized);
		}
	}
}
