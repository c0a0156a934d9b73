// Stand-in for the UnityEngine.UI layout and canvas components (layout groups, ContentSizeFitter, LayoutElement, CanvasScaler, GraphicRaycaster): settings are kept; no layout is computed and no graphic is hit.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public abstract class LayoutGroup : UIBehaviour
	{
		[SerializeField] protected RectOffset m_Padding = new RectOffset();
		public RectOffset padding { get { return m_Padding; } set { m_Padding = value; } }
	}

	public abstract class HorizontalOrVerticalLayoutGroup : LayoutGroup { }

	public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup { }

	public class ContentSizeFitter : UIBehaviour { }

	public class LayoutElement : UIBehaviour
	{
		[SerializeField] float m_MinHeight = -1f;
		public virtual float minHeight { get { return m_MinHeight; } set { m_MinHeight = value; } }
	}

	public class CanvasScaler : UIBehaviour
	{
		[SerializeField] protected Vector2 m_ReferenceResolution = new Vector2(800f, 600f);
		public Vector2 referenceResolution { get { return m_ReferenceResolution; } set { m_ReferenceResolution = value; } }
	}

	public class GraphicRaycaster : BaseRaycaster { }
}
