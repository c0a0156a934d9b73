/*
 * Serializable data for one side of a match; MatchInfo.GetTeamInfo chooses between two of these.
 */
using System;

namespace Soccer.Common
{
	/// <summary>
	/// 試合の1チーム分の情報(選手, 戦術, 監督)
	/// </summary>
	[Serializable]
	public class GameMatchTeamInfo
	{
		public PlStatus[] players;
		public int teamId;
		public string teamName;
		public int formationId;
		public int[] tactics;
		public int mCaptainIndex;
		public int mGkIndex;
		public int cornerKickPlayerNo;
		public int freeKickPlayerNo;
		public int penaltyKickPlayerNo;
		public bool hasHelper;
		public int[] supervisionOrderIds;
		public int[] supervisionOrderRates;
		public int[] supervisionOrderTimes;
		public int supervisionModelId;
		public int supervisionModelBodyType;
		public int supervisionModelBodyTextureId;
		public int sii;

		/// <summary>
		/// Readable name for the short serialized field sii.
		/// </summary>
		public int SupervisionIconId { get { return sii; } set { sii = value; } }
	}
}
