namespace Soccer.Common
{
	/// <summary>
	/// チーム設定マスターモデル
	/// </summary>
	public class TeamModel : TeamModelAbstract
	{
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
