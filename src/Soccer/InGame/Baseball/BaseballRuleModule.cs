/*
 * Keeps a baseball game's score, inning, count, outs and base runners, where each call cascades
 * through the rules: a third strike becomes an out, and a third out advances the inning and clears
 * the bases and outs. Runner slot 0 is a temporary batter slot used while a hit is resolved, and
 * slots 1 to 3 are first to third base, each holding a runner id or RunnerNone. The inning's
 * parity chooses which team scores. Copy and Diff let a caller snapshot the state and detect
 * changes.
 */
namespace Soccer.InGame.Baseball
{
	public class BaseballRuleModule
	{
		public const int RunnerNone = -1;
		
		/// <summary>
		/// Highest counts before rollover: strikes 0..2, balls 0..3, outs 0..2; one more triggers
		/// an out, a walk or a new inning.
		/// </summary>
		static readonly int StrikeCountMax = 2;
		static readonly int BallCountMax = 3;
		static readonly int OutCountMax = 2;

		static readonly int TeamCountMax = 2;
		public static readonly int RunnerCountMax = 4;

		// 得点
		int[] Score = new int[TeamCountMax];
		public int[] score{ get{ return Score;}}
		// 回数
		int Inning;
		public int inning{ get{ return Inning;}}
		// ストライク数
		int StrikeCount;
		public int strikeCount{ get{ return StrikeCount;}}
		// ボール数
		int BallCount;
		public int ballCount{ get{ return BallCount;}}
		// アウト数
		int OutCount;
		public int outCount{ get{ return OutCount;}}
		// ランナー
		int[] Runner = new int[RunnerCountMax];
		public int[] runner{ get{ return Runner;}}

		public void Init (int score0 = 0, int score1 = 0, int runner1 = RunnerNone, int runner2 = RunnerNone, int runner3 = RunnerNone, int strikeCount = 0, int ballCount = 0, int outCount = 0, int inning = 17)
		{
			Score [0] = score0;
			Score [1] = score1;
		
			// The batter slot always starts empty; only AddHit fills it, and only briefly.
			Runner [0] = RunnerNone;
			Runner [1] = runner1;
			Runner [2] = runner2;
			Runner [3] = runner3;

			OutCount = outCount;
			StrikeCount = strikeCount;
			BallCount = ballCount;
			Inning = inning;
		}

		public void Copy (BaseballRuleModule baseballRuleModule)
		{
			for (int i = 0; i < Score.Length; i++) {
				Score [i] = baseballRuleModule.score [i];
			}
			Inning = baseballRuleModule.inning;
			StrikeCount = baseballRuleModule.strikeCount;
			BallCount = baseballRuleModule.ballCount;
			OutCount = baseballRuleModule.outCount;
			for (int i = 0; i < Runner.Length; i++) {
				Runner [i] = baseballRuleModule.runner [i];
			}
		}

		/// <summary>
		/// スコアの他
		/// </summary>
		/// <returns><c>true</c>, if different, <c>false</c> otherwise.</returns>
		public bool Diff (BaseballRuleModule baseballRuleModule)
		{
			// Compares the score of every team.
			for (int i = 0; i < Score.Length; i++) {
				if (Score [i] != baseballRuleModule.score [i]) {
					return true;
				}
			}
			if (Inning != baseballRuleModule.inning) {
				return true;
			}
			if (StrikeCount != baseballRuleModule.strikeCount) {
				return true;
			}
			if (BallCount != baseballRuleModule.ballCount) {
				return true;
			}
			if (OutCount != baseballRuleModule.outCount) {
				return true;
			}
			for (int i = 0; i < Runner.Length; i++) {
				if (Runner [i] != baseballRuleModule.runner [i]) {
					return true;
				}
			}
			return false;
		}

		void InitInning ()
		{
			OutCount = 0;
			for (int i = 0; i < Runner.Length; i++) {
				Runner [i] = RunnerNone;
			}
			InitPlayer ();
		}

		void InitPlayer ()
		{
			StrikeCount = 0;
			BallCount = 0;
		}

		public void AddStrikeCount ()
		{
			// At 2 strikes this call makes 3, which is above the maximum, so the count resets and
			// an out is added. AddOutCount also clears the ball count.
			StrikeCount += 1;
			if (StrikeCount > StrikeCountMax) {
				StrikeCount = 0;
				AddOutCount ();
			}
		}

		public void AddBallCount (int runner)
		{
			BallCount += 1;
			// Fourth ball advances the batter and any forced chain.
			if(BallCount > BallCountMax){
				BallCount = 0;
				InitPlayer ();
				// Runners are forced only up to the first empty base. With first and second
				// occupied, firstEmpty is 3: the runner on second moves to third, first moves to
				// second, and the batter takes first.
				int firstEmpty = 1;
				while (firstEmpty < Runner.Length && Runner [firstEmpty] != RunnerNone) {
					firstEmpty++;
				}
				// Bases loaded: the runner on third scores and the shift starts from third, so the
				// old third-base value is overwritten.
				if (firstEmpty >= Runner.Length) {
					AddScore (GetTeamIndex ());
					firstEmpty = Runner.Length - 1;
				}
				for (int i = firstEmpty; i > 1; i--) {
					Runner [i] = Runner [i - 1];
				}
				Runner [1] = runner;
			}
		}

		// 打音ファールの時呼ぶ
		public void AddFoulCount ()
		{
			// 3ストライクにはしない
			StrikeCount += 1;
			// Fouls can raise strikes to 2 but never produce the third strike.
			if (StrikeCount > StrikeCountMax) {
				StrikeCount = StrikeCountMax;
			}
		}

		public void AddOutCount ()
		{
			OutCount += 1;
			InitPlayer ();
			// AddOutCount already cleared the count; InitInning then also clears the bases and
			// outs.
			if (OutCount > OutCountMax) {
				Inning += 1;
				InitInning ();
			}
		}

		public void Add1BHit (int runner)
		{
			AddHit (runner, 1);
		}

		public void Add2BHit (int runner)
		{
			AddHit (runner, 2);
		}

		public void Add3BHit (int runner)
		{
			AddHit (runner, 3);
		}

		public void AddHR (int runner)
		{
			AddHit (runner, 4);
		}

		void AddHit (int runnner, int moveCount)
		{
			InitPlayer ();
			Runner [0] = runnner;
			// Each pass moves every runner up one base, working from third downward. The
			// third-base occupant scores, and the batter moves from slot 0 to first. A double with
			// a runner on first leaves the batter on second and that runner on third; four passes
			// score everyone, including the batter.
			for (int count = 0; count < moveCount; count++) {
				for (int i = 0; i < Runner.Length; i++) {
					int oldRunnerIndex = Runner.Length - i;
					int newRunnerIndex = Runner.Length - i - 1;
					if (oldRunnerIndex >= Runner.Length) {
						if (Runner [newRunnerIndex] != RunnerNone) {
							AddScore (GetTeamIndex ());
						}
						Runner [newRunnerIndex] = RunnerNone;
					} else {
						Runner [oldRunnerIndex] = Runner [newRunnerIndex];
						Runner [newRunnerIndex] = RunnerNone;
					}
				}
			}
		}

		void AddScore (int scoreIndex)
		{
			// An out-of-range team index is ignored rather than thrown.
			if (scoreIndex < Score.Length) {
				Score [scoreIndex] += 1;
			}
		}

		// 裏がアウェー(試合開始時がアウェー)
		public int GetTeamIndex ()
		{
			// Even innings return 0 and odd ones 1; the default starting inning 17 gives team 1.
			return Inning % 2;
		}
	}
}
