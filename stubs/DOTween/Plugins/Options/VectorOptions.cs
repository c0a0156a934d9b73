// DOTween stand-in: DG.Tweening.Plugins.Options, the snapping option of the position tweens (DOAnchorPos, DOMove... snapping).
namespace DG.Tweening.Plugins.Options
{
	public struct VectorOptions
	{
		/// <summary>When true the tweened values are rounded to whole numbers.</summary>
		public bool snapping;
	}
}
