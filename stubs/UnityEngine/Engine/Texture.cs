// Stand-in for UnityEngine.Texture, Texture2D, RenderTexture and Sprite: sizes and pixels are kept; nothing is rendered or read from the screen.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Texture : Object
	{
		internal int m_Width, m_Height;
		public TextureWrapMode wrapMode;

		public int width { get { return m_Width; } }
		public int height { get { return m_Height; } }
	}

	public class Texture2D : Texture
	{
		Color[] m_Pixels;

		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
		/// <summary>
		/// format and mipmap are ignored here; in Unity they set the pixel format and whether the
		/// texture has mipmaps.
		/// </summary>
		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			m_Width = width;
			m_Height = height;
			m_Pixels = new Color[width * height];
		}

		public Color[] GetPixels() { return (Color[])m_Pixels.Clone(); }
		public void SetPixels(Color[] colors) { m_Pixels = (Color[])colors.Clone(); }
		public void Apply() { }
		// as in Unity, the pixels after a resize are undefined (here: cleared)
		public bool Resize(int width, int height)
		{
			m_Width = width;
			m_Height = height;
			m_Pixels = new Color[width * height];
			return true;
		}
		// the screen holds nothing drawn here: the pixels stay as they are
		public void ReadPixels(Rect source, int destX, int destY) { }
	}

	public class RenderTexture : Texture
	{
		static readonly List<RenderTexture> s_Free = new List<RenderTexture>();
		public static RenderTexture active;
		public int depth;
		public RenderTextureFormat format;

		RenderTexture(int width, int height, int depth, RenderTextureFormat format)
		{
			m_Width = width;
			m_Height = height;
			this.depth = depth;
			this.format = format;
		}

		public static RenderTexture GetTemporary(int width, int height, int depthBuffer) { return GetTemporary(width, height, depthBuffer, RenderTextureFormat.ARGB32); }
		public static RenderTexture GetTemporary(int width, int height, int depthBuffer, RenderTextureFormat format)
		{
			foreach (RenderTexture t in s_Free)
				if (t && t.width == width && t.height == height && t.depth == depthBuffer && t.format == format) { s_Free.Remove(t); return t; }
			return new RenderTexture(width, height, depthBuffer, format);
		}
		public static void ReleaseTemporary(RenderTexture temp)
		{
			if (temp != null && !s_Free.Contains(temp)) s_Free.Add(temp);
		}
		public void Release() { }
	}

	public class Sprite : Object
	{
		Texture2D m_Texture;
		Rect m_Rect;
		Vector2 m_Pivot;
		float m_PixelsPerUnit;

		Sprite() { }

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return Create(texture, rect, pivot, 100f); }
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
		{
			return new Sprite { m_Texture = texture, m_Rect = rect, m_Pivot = pivot, m_PixelsPerUnit = pixelsPerUnit, name = texture != null ? texture.name : "" };
		}

		public Texture2D texture { get { return m_Texture; } }
		public Rect rect { get { return m_Rect; } }
		public float pixelsPerUnit { get { return m_PixelsPerUnit; } }
		// in units, around the pivot
		public Bounds bounds
		{
			get
			{
				Vector3 size = new Vector3(m_Rect.width / m_PixelsPerUnit, m_Rect.height / m_PixelsPerUnit, 0f);
				Vector3 center = new Vector3((0.5f - m_Pivot.x) * size.x, (0.5f - m_Pivot.y) * size.y, 0f);
				return new Bounds(center, size);
			}
		}
	}
}
