// Stand-in for UnityEngine.UI graphics (Graphic, MaskableGraphic, Text, Image, RawImage, VertexHelper): colours, text, sprites and fill are kept; nothing is drawn.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	[RequireComponent(typeof(RectTransform)), RequireComponent(typeof(CanvasRenderer))]
	public abstract class Graphic : UIBehaviour
	{
		static Material s_DefaultUI;
		[SerializeField] protected Color m_Color = Color.white;
		[SerializeField] protected Material m_Material;
		[SerializeField] bool m_RaycastTarget = true;

		public virtual Color color { get { return m_Color; } set { m_Color = value; } }
		public bool raycastTarget { get { return m_RaycastTarget; } set { m_RaycastTarget = value; } }
		public virtual Material defaultMaterial
		{
			get { if (s_DefaultUI == null) s_DefaultUI = new Material(Shader.Find("UI/Default")); return s_DefaultUI; }
		}
		public virtual Material material { get { return m_Material != null ? m_Material : defaultMaterial; } set { m_Material = value; } }
		/// <summary>
		/// Unity gives its built-in white texture here. This stub gives null, as do an Image with
		/// no sprite and a RawImage with no texture.
		/// </summary>
		public virtual Texture mainTexture { get { return null; } }
		public RectTransform rectTransform { get { return transform as RectTransform; } }

		// Unity rebuilds the mesh before drawing; nothing is drawn here
		public virtual void SetVerticesDirty() { }
		public virtual void SetNativeSize() { }
		protected virtual void OnPopulateMesh(VertexHelper vh) { }
	}

	public abstract class MaskableGraphic : Graphic
	{
		[SerializeField] bool m_Maskable = true;
		public bool maskable { get { return m_Maskable; } set { m_Maskable = value; } }
	}

	public class Text : MaskableGraphic
	{
		[SerializeField] protected string m_Text = "";
		[SerializeField] int m_FontSize = 14;

		public virtual string text { get { return m_Text; } set { m_Text = value ?? ""; } }
		public int fontSize { get { return m_FontSize; } set { m_FontSize = value; } }
		// no font here: a full-width character is fontSize wide, any other half of it
		public virtual float preferredWidth
		{
			get
			{
				float w = 0f;
				foreach (char ch in m_Text) w += ch < 0x80 ? m_FontSize * 0.5f : m_FontSize;
				return w;
			}
		}
	}

	public class Image : MaskableGraphic
	{
		public enum Type { Simple = 0, Sliced = 1, Tiled = 2, Filled = 3 }

		[SerializeField] Sprite m_Sprite;
		[SerializeField] Type m_Type;
		[SerializeField] float m_FillAmount = 1f;

		public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; } }
		public Type type { get { return m_Type; } set { m_Type = value; } }
		public float fillAmount { get { return m_FillAmount; } set { m_FillAmount = Mathf.Clamp01(value); } }
		public override Texture mainTexture { get { return m_Sprite != null ? m_Sprite.texture : null; } }

		// the sprite's size in pixels of a canvas of 100 pixels per unit
		public override void SetNativeSize()
		{
			if (m_Sprite == null || rectTransform == null) return;
			float ppu = m_Sprite.pixelsPerUnit / 100f;
			rectTransform.anchorMax = rectTransform.anchorMin;
			rectTransform.sizeDelta = new Vector2(m_Sprite.rect.width / ppu, m_Sprite.rect.height / ppu);
		}
	}

	public class RawImage : MaskableGraphic
	{
		[SerializeField] Texture m_Texture;

		public Texture texture { get { return m_Texture; } set { m_Texture = value; } }
		public override Texture mainTexture { get { return m_Texture; } }
	}

	// the vertices and triangles that a graphic's OnPopulateMesh gives
	public class VertexHelper : System.IDisposable
	{
		readonly List<UIVertex> m_Vertices = new List<UIVertex>();
		readonly List<int> m_Indices = new List<int>();

		public void Clear() { m_Vertices.Clear(); m_Indices.Clear(); }
		public void AddUIVertexQuad(UIVertex[] verts)
		{
			int start = m_Vertices.Count;
			for (int i = 0; i < 4; i++) m_Vertices.Add(verts[i]);
			m_Indices.AddRange(new[] { start, start + 1, start + 2, start + 2, start + 3, start });
		}
		public void Dispose() { }
	}
}
