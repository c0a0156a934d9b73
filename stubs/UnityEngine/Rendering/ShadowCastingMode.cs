// Stand-in for UnityEngine.Rendering.ShadowCastingMode (a renderer setting; nothing is rendered here).
namespace UnityEngine.Rendering
{
	public enum ShadowCastingMode { Off, On, TwoSided, ShadowsOnly }
}
