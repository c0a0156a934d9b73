// DOTween stand-in: the enums of DG.Tweening that the game names (Ease, LoopType, RotateMode, LogBehaviour).
namespace DG.Tweening
{
	public enum Ease
	{
		Unset,
		Linear,
		InSine, OutSine, InOutSine,
		InQuad, OutQuad, InOutQuad,
		InCubic, OutCubic, InOutCubic,
		InQuart, OutQuart, InOutQuart,
		InQuint, OutQuint, InOutQuint,
		InExpo, OutExpo, InOutExpo,
		InCirc, OutCirc, InOutCirc,
		InElastic, OutElastic, InOutElastic,
		InBack, OutBack, InOutBack,
		InBounce, OutBounce, InOutBounce
	}

	public enum LoopType
	{
		Restart,
		Yoyo,
		Incremental
	}

	public enum RotateMode
	{
		/// <summary>Shortest way to the end rotation.</summary>
		Fast,
		/// <summary>Adds the given euler angles to the start rotation around the world axes.</summary>
		WorldAxisAdd
	}

	public enum LogBehaviour
	{
		Default,
		Verbose,
		ErrorsOnly
	}

	public delegate void TweenCallback();
}
