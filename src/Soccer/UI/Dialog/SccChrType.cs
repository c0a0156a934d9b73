namespace Soccer.UI.Dialog
{
	/// <summary>
	/// ChrModelManager material numbers (GetModel matNo) by kind of character.
	/// </summary>
	public static class SccChrType
	{
		public const int Player = CharaMotionPtnUtility.MotionCategory.UI;
	}
}
