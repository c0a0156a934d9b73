namespace Soccer.UI.Dialog
{
	/// <summary>
	/// Where ChrModelManager keeps the models a screen loads (LoadModels tarMatNo).
	/// </summary>
	public static class CharaMotionPtnUtility
	{
		public static class MotionCategory
		{
			/// <summary>UI screens (message dialogs); the first material slot.</summary>
			public const int UI = 0;
		}
	}
}
