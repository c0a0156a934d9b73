namespace Soccer.Common
{
	/// <summary>
	/// チーム設定マスターモデル
	/// </summary>
	public class TeamModel : TeamModelAbstract
	{
		/// <summary>
		/// Mascot body numbers from this one on are bears (the town keeps them apart).
		/// </summary>
		public const int CHECK_MASCOT_BEAR_ID = 100;

		/// <summary>
		/// Param.MascotType; NONE is a team without a mascot.
		/// </summary>
		public enum MascotType
		{
			NONE = 0,
		}

		public Param result;

		[System.Serializable]
		public new class Param : TeamModelAbstract.Param
		{
			/// <summary>
			/// A stored 0 is read as body type 1, so unset rows still get a valid model.
			/// </summary>
			public int SupervisionModelBodyType
			{
				get 
				{
					if( this.smbt == 0 )
					{
						return 1;
					}

					return this.smbt;
				}

				set { this.smbt = value; }
			}
		}
	}
}
