// DOTween stand-in: DG.Tweening.TweenExtensions, the controls called on a tween; as extension methods they may be called on a tween that was never made.
namespace DG.Tweening
{
	public static class TweenExtensions
	{
		/// <summary>Stops the tween for good (see Tween.DoKill); does nothing for a null tween.</summary>
		public static void Kill(this Tween t, bool complete = false)
		{
			if (t != null) t.DoKill(complete);
		}
	}
}
