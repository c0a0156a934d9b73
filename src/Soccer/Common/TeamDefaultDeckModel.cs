/*
 * Gathers a team's fifteen default deck card IDs, CardId1 through CardId15, into an array in that
 * order.
 */
namespace Soccer.Common
{
	public class TeamDefaultDeckModel : TeamDefaultDeckModelAbstract
	{
		public Param result;

		[System.Serializable]
		public new class Param : TeamDefaultDeckModelAbstract.Param
		{
			public int[] CardIds
			{
				get 
				{
					// A new array is built on every read, so changing its elements does not change
					// the record.
					return new int[]
					{
						this.CardId1,
						this.CardId2,
						this.CardId3,
						this.CardId4,
						this.CardId5,
						this.CardId6,
						this.CardId7,
						this.CardId8,
						this.CardId9,
						this.CardId10,
						this.CardId11,
						this.CardId12,
						this.CardId13,
						this.CardId14,
						this.CardId15
					};
				}
			}
		}
	}
}
