/*
 * Holds the pitch geometry centred on the origin and the rules built on it: line-out tests, area
 * tests relative to the goal a team defends, goal and shot predictions, and a 5x5 grid seen from
 * the attacking side. Every team-relative method goes through AttackSign, so team 0 maps to +1 and
 * any other team number maps to -1. Grid splits come from the first pitch grid table in
 * GameManagerScript when a match model and table exist; otherwise the pitch is cut into equal
 * fifths. Several checks read the ball from GameManagerScript's singleton.
 */
using UnityEngine;

/// <summary>
/// ピッチの寸法と判定。チーム0は -z 側のゴールを守り +z へ攻める、チーム1は逆。
/// グリッドは攻める方向から見て x 列 0～4（左から）、z 行 0～4（相手ゴール側が 0）。
/// </summary>
public class FieldScript : Singleton<FieldScript>
{
	// ピッチの半分の幅・長さ
	public const float PTC_WIDTH_H = 30.6f;
	public const float PTC_HEIGHT_H = 47.25f;

	// グリッドの列の端
	public enum LittlePieceX
	{
		lBorder = 0,
		/// <summary>
		/// Index of the last grid column, which is 4 with five columns.
		/// </summary>
		rBorder = GRID_NUM - 1,
	}

	private const int GRID_NUM = 5;

	/// <summary>
	/// Full width and length are twice the half sizes: 61.2 by 94.5.
	/// </summary>
	public readonly float ptcWIDTH = PTC_WIDTH_H * 2f;
	public readonly float ptcHEIGHT = PTC_HEIGHT_H * 2f;
	public readonly float ptcWIDTH_H = PTC_WIDTH_H;
	public readonly float ptcHEIGHT_H = PTC_HEIGHT_H;

	// ゴール
	public readonly float ptcGOAL_WIDTH = 6.6f;
	public readonly float ptcGOAL_HALF_WIDTH = 3.3f;
	public readonly float ptcGOAL_HEIGHT = 2.2f;
	public readonly Vector3 ptcGOAL_MIDP = Vector3.zero;
	private const float GOAL_POST_WIDTH = 0.2f;

	// ペナルティエリア・ゴールエリア
	public readonly float ptcPENALTY_AREA_WIDTH = 36.3f;
	public readonly float ptcPENALTY_AREA_HEIGHT = 14.85f;
	private const float GOAL_AREA_WIDTH = 16.5f;
	private const float GOAL_AREA_HEIGHT = 4.95f;
	public readonly float ptcPENALTY_KICK_Z = 9.9f;	// ゴールラインからの距離

	// セットプレーの位置
	public readonly float ptcCK_PL_X = PTC_WIDTH_H;
	public readonly float ptcCK_PL_Z = PTC_HEIGHT_H;
	public readonly float ptcGK_PL_X = GOAL_AREA_WIDTH * 0.5f;
	/// <summary>
	/// Goal kick spot at 8.25 from the centre in x and 47.25 - 4.95 = 42.3 in z, the corner of the
	/// goal area.
	/// </summary>
	public readonly float ptcGK_PL_Z = PTC_HEIGHT_H - GOAL_AREA_HEIGHT;
	public readonly float ptcTHROWIN_X = PTC_WIDTH_H;
	public readonly float ptcKEEPER_Z = PTC_HEIGHT_H - 1.5f;
	public readonly float ptcKICKOFF_KX = 0f;
	public readonly float ptcKICKOFF_KZ = 0.8f;
	public readonly float ptcKICKOFF_RX = 2.5f;
	public readonly float ptcKICKOFF_RZ = 0.5f;

	// 良いエリア（ピッチの3x4分割の境界）
	public readonly float ptcGOOD_AREA_X_LINE = PTC_WIDTH_H / 3f;
	/// <summary>
	/// Boundaries at a third of the half width (10.2) and at half of the half length (23.625).
	/// </summary>
	public readonly float ptcGOOD_AREA_Z_LINE = PTC_HEIGHT_H / 2f;

	// シュート・センタリング判定
	private const float SHOOT_MAX_ANGLE = 60f;
	private const float CENTERING_Z_RATE = 0.6f;

	// 攻める方向（チーム0は+z）
	private static float AttackSign(int teamNo)
	{
		// Any team number other than 0 is treated as team 1.
		return (teamNo == 0) ? 1f : -1f;
	}

	// 守るゴールのz
	private float OwnGoalZ(int teamNo)
	{
		// Team 0 defends z = -47.25 and attacks z = +47.25; team 1 is the reverse.
		return -AttackSign(teamNo) * ptcHEIGHT_H;
	}

	// 攻めるゴールのz
	private float AttackGoalZ(int teamNo)
	{
		return AttackSign(teamNo) * ptcHEIGHT_H;
	}

	//------------------------------------------------
	// ライン判定
	//------------------------------------------------
	/// <summary>ピッチのライン内（ライン上を含む）か</summary>
	public bool checkLine(Vector3 pos)
	{
		return checkLineSimple(pos, 0f);
	}

	/// <summary>ラインから margin だけ広げた（負なら狭めた）範囲内か</summary>
	public bool checkLineSimple(Vector3 pos, float margin = 0f)
	{
		// Uses <=, so a point exactly on a line still counts as inside; a negative margin shrinks
		// the area.
		return Mathf.Abs(pos.x) <= ptcWIDTH_H + margin && Mathf.Abs(pos.z) <= ptcHEIGHT_H + margin;
	}

	/// <summary>ピッチ内なら true。外なら reIndex に出たライン（0:タッチライン 1:ゴールライン）</summary>
	public bool CheckPitchLine(Vector3 pos, out int reIndex)
	{
		reIndex = -1;
		// The touch line is tested first, so a point past both lines near a corner reports 0.
		if (Mathf.Abs(pos.x) > ptcWIDTH_H)
		{
			reIndex = 0;
		}
		else if (Mathf.Abs(pos.z) > ptcHEIGHT_H)
		{
			reIndex = 1;
		}
		return reIndex < 0;
	}

	/// <summary>ボールがライン上（ボールがラインにかかっている）なら true</summary>
	public bool BallCheckLine(out int reIndex)
	{
		reIndex = -1;
		BallScript ball = Singleton<GameManagerScript>.I.GetBallScr();
		if (ball == null)
		{
			return false;
		}
		Vector3 pos = ball.transform.position;
		float r = ball.GetBallCollRadius();
		// True only while the ball centre is beyond a line but within one ball radius of it, and
		// inside on the other axis. A ball fully out, or fully in, gives false.
		if (Mathf.Abs(pos.x) > ptcWIDTH_H && Mathf.Abs(pos.x) - r <= ptcWIDTH_H && Mathf.Abs(pos.z) <= ptcHEIGHT_H)
		{
			reIndex = 0;
		}
		else if (Mathf.Abs(pos.z) > ptcHEIGHT_H && Mathf.Abs(pos.z) - r <= ptcHEIGHT_H && Mathf.Abs(pos.x) <= ptcWIDTH_H)
		{
			reIndex = 1;
		}
		return reIndex >= 0;
	}

	/// <summary>ライン内（margin だけ広げた範囲）に収めた位置</summary>
	public Vector3 RevisePitchLinePos(Vector3 pos, float margin)
	{
		pos.x = Mathf.Clamp(pos.x, -(ptcWIDTH_H + margin), ptcWIDTH_H + margin);
		pos.z = Mathf.Clamp(pos.z, -(ptcHEIGHT_H + margin), ptcHEIGHT_H + margin);
		return pos;
	}

	/// <summary>
	/// checkStartPos から pos への線分がピッチのラインと交わる点。戻り値は交わった辺（0:タッチライン 1:ゴールライン）
	/// </summary>
	public int GetPtcCrossPosXZ(ref Vector3 outPos, Vector3 checkStartPos, Vector3 pos)
	{
		checkStartPos.y = 0f;
		pos.y = 0f;
		Vector3 cross;
		float sx = (pos.x < 0f) ? -ptcWIDTH_H : ptcWIDTH_H;
		float sz = (pos.z < 0f) ? -ptcHEIGHT_H : ptcHEIGHT_H;
		// Each side line is tested only when pos lies past it. sx and sz pick which side by the
		// sign of pos.
		if (Mathf.Abs(pos.x) > ptcWIDTH_H
			&& MathTool.GetCrossPointXZ(out cross, checkStartPos, pos, new Vector3(sx, 0f, -ptcHEIGHT_H), new Vector3(sx, 0f, ptcHEIGHT_H)))
		{
			outPos = cross;
			return 0;
		}
		if (Mathf.Abs(pos.z) > ptcHEIGHT_H
			&& MathTool.GetCrossPointXZ(out cross, checkStartPos, pos, new Vector3(-ptcWIDTH_H, 0f, sz), new Vector3(ptcWIDTH_H, 0f, sz)))
		{
			outPos = cross;
			return 1;
		}
		// When no intersection is found, pos is clamped onto the pitch and the edge is guessed
		// from whether z is out.
		outPos = RevisePitchLinePos(pos, 0f);
		return (Mathf.Abs(pos.z) > ptcHEIGHT_H) ? 1 : 0;
	}

	//------------------------------------------------
	// 座標変換（ピッチ座標 <-> -1.0～1.0 の規格化座標）
	//------------------------------------------------
	public Vector3 GetPtcNormPos(Vector3 pos)
	{
		// Example: (15.3, y, -23.625) becomes (0.5, y, -0.5). y passes through unchanged in both
		// directions.
		return new Vector3(pos.x / ptcWIDTH_H, pos.y, pos.z / ptcHEIGHT_H);
	}

	public Vector3 GetPtcPos(Vector3 nrmPos)
	{
		return new Vector3(nrmPos.x * ptcWIDTH_H, nrmPos.y, nrmPos.z * ptcHEIGHT_H);
	}

	public void ChangePtcPos(ref Vector3 nrmPos)
	{
		nrmPos = GetPtcPos(nrmPos);
	}

	public void ChangePtcNormPos(ref Vector3 pos)
	{
		pos = GetPtcNormPos(pos);
	}

	//------------------------------------------------
	// エリア判定（teamNo の守るゴール側）
	//------------------------------------------------
	/// <summary>teamNo が守るペナルティエリア内か</summary>
	public bool IsPenaltyArea(int teamNo, Vector3 pos)
	{
		return IsOwnArea(teamNo, pos, ptcPENALTY_AREA_WIDTH * 0.5f, ptcPENALTY_AREA_HEIGHT);
	}

	/// <summary>teamNo が守るゴールエリア内か</summary>
	public bool IsGoalArea(int teamNo, Vector3 pos)
	{
		return IsOwnArea(teamNo, pos, GOAL_AREA_WIDTH * 0.5f, GOAL_AREA_HEIGHT);
	}

	/// <summary>teamNo が守るゴール前（ゴールエリアを倍に広げた範囲）か</summary>
	public bool IsGoalAreaL(int teamNo, Vector3 pos)
	{
		return IsOwnArea(teamNo, pos, GOAL_AREA_WIDTH, GOAL_AREA_HEIGHT * 2f);
	}

	/// <summary>キーパーが自分でキックできる範囲（自陣ペナルティエリア）か</summary>
	public bool IsKprOwnKichArea(int teamNo, Vector3 pos)
	{
		return IsPenaltyArea(teamNo, pos);
	}

	/// <summary>teamNo の自陣深く（自陣ゴールから1/4）か</summary>
	public bool IsHomeDeep(int teamNo, Vector3 pos)
	{
		return IsOwnArea(teamNo, pos, ptcWIDTH_H, ptcHEIGHT_H * 0.5f);
	}

	/// <summary>ゴールの正面（ゴールの幅の延長上）か</summary>
	public bool IsGoalFront(Vector3 pos)
	{
		return Mathf.Abs(pos.x) <= ptcPENALTY_AREA_WIDTH * 0.5f;
	}

	private bool IsOwnArea(int teamNo, Vector3 pos, float halfWidth, float depth)
	{
		// Example: team 0 at z = -40 is -40 + 47.25 = 7.25 from its own goal line; team 1 at the
		// same z is 87.25 from its own.
		float fromLine = pos.z * AttackSign(teamNo) + ptcHEIGHT_H;	// 自陣ゴールラインからの距離
		return Mathf.Abs(pos.x) <= halfWidth && fromLine >= 0f && fromLine <= depth;
	}

	/// <summary>teamNo が攻めるペナルティエリアの横（グリッド行0、端の列）か</summary>
	public bool IsGridAttackPenaltyAreaSide(int teamNo, Vector3 pos)
	{
		GridPoint g = GetGridPoint(teamNo, pos);
		// Row 0 is the band nearest the goal the team attacks, so this means an outer column in
		// that band.
		return g.z == 0 && (g.x == 0 || g.x == GRID_NUM - 1);
	}

	/// <summary>攻めるペナルティエリアでのゴールへの近さ（エリアの奥で1、エリアの外で0）</summary>
	public float AttackPenaltyAreaShootDepth(int teamNo, Vector3 pos)
	{
		// toLine is the distance from pos to the attacked goal line. Example: 4.95 short gives 1 -
		// 4.95/14.85 = 0.667; 14.85 or more gives 0, and beyond the line gives 1.
		float toLine = AttackGoalZ(teamNo) * AttackSign(teamNo) - pos.z * AttackSign(teamNo);
		return Mathf.Clamp01(1f - toLine / ptcPENALTY_AREA_HEIGHT);
	}

	/// <summary>ファールを受けた（ボールを取った）位置のエリア番号（0:自陣 1:中盤 2:敵陣 3:敵ペナルティエリア前）</summary>
	public int GetFoulAreaNo(int teamNo, Vector3 pos)
	{
		// Measured from the team's own goal line: below 31.5 is 0, below 63 is 1, below 94.5 -
		// 14.85 - 5 = 74.65 is 2, and anything further is 3.
		float fromOwnLine = pos.z * AttackSign(teamNo) + ptcHEIGHT_H;
		if (fromOwnLine < ptcHEIGHT / 3f)
		{
			return 0;
		}
		if (fromOwnLine < ptcHEIGHT * 2f / 3f)
		{
			return 1;
		}
		if (fromOwnLine < ptcHEIGHT - ptcPENALTY_AREA_HEIGHT - 5f)
		{
			return 2;
		}
		return 3;
	}

	//------------------------------------------------
	// ゴール
	//------------------------------------------------
	/// <summary>teamNo が守るゴールの中心</summary>
	public Vector3 GetGoalPos(int teamNo)
	{
		return new Vector3(0f, 0f, OwnGoalZ(teamNo));
	}

	/// <summary>teamNo が守るゴールの、pos に最も近いゴールマウスの位置</summary>
	public Vector3 GetGoalPos(int teamNo, Vector3 pos)
	{
		// x is clamped to the goal half width, so points far to one side map onto the near post.
		return new Vector3(Mathf.Clamp(pos.x, -ptcGOAL_HALF_WIDTH, ptcGOAL_HALF_WIDTH), 0f, OwnGoalZ(teamNo));
	}

	/// <summary>ゴールポストの内側と外側のx</summary>
	public void GetPostWidth(out float inner, out float outer)
	{
		inner = ptcGOAL_HALF_WIDTH;
		outer = ptcGOAL_HALF_WIDTH + GOAL_POST_WIDTH;
	}

	/// <summary>
	/// ボールが teamNo のゴール（z = lineZ の線）に入るか。入るときは hitX にその x
	/// </summary>
	public bool CheckBallGoal(int teamNo, float lineZ, out float hitX)
	{
		hitX = 0f;
		BallScript ball = Singleton<GameManagerScript>.I.GetBallScr();
		if (ball == null)
		{
			return false;
		}
		Vector3 hitPos;
		float passTime;
		// Nothing is reported unless the ball's predicted path reaches the line z = lineZ.
		if (!ball.CheckBallGoalLine(out hitPos, out passTime, lineZ))
		{
			return false;
		}
		// ボールが teamNo の守るゴールへ向かっているか
		if (ball.ballRigidbody.velocity.z * AttackSign(teamNo) > 0f)
		{
			return false;
		}
		// Counts only when the crossing point is strictly between the posts and below the 2.2
		// crossbar height; a zero z velocity passes the direction check above.
		if (Mathf.Abs(hitPos.x) < ptcGOAL_HALF_WIDTH && hitPos.y < ptcGOAL_HEIGHT)
		{
			hitX = hitPos.x;
			return true;
		}
		return false;
	}

	/// <summary>
	/// pos から dirXZNml へ蹴ったとき teamNo が攻めるゴールの枠内に入るか（枠内なら guessFlag が true）。戻り値はゴールラインとの交点
	/// </summary>
	public Vector3 GetGoalGuessPoint(out bool guessFlag, int teamNo, Vector3 pos, Vector3 dirXZNml, float range)
	{
		guessFlag = false;
		float goalZ = AttackGoalZ(teamNo);
		float dz = goalZ - pos.z;
		Vector3 cross = new Vector3(pos.x, 0f, goalZ);
		// Gives up when the kick runs away from or parallel to the goal line, which also avoids
		// dividing by a zero z, or when the line is farther than range in z. The returned point
		// then keeps pos.x.
		if (dirXZNml.z * dz <= 0f || Mathf.Abs(dz) > range)
		{
			return cross;
		}
		// Extends the direction to the goal line. Example: team 0 at (10, 0, 30) with dir (-0.6,
		// 0, 0.8) gives dz = 17.25 and x = 10 - 0.6 * 21.5625 = -2.9375, inside the 3.3 half
		// width.
		cross.x = pos.x + dirXZNml.x * (dz / dirXZNml.z);
		guessFlag = Mathf.Abs(cross.x) < ptcGOAL_HALF_WIDTH;
		return cross;
	}

	/// <summary>pos から攻めるゴールまでが range 以内か</summary>
	public bool IsShootArea(int teamNo, Vector3 pos, float range)
	{
		Vector3 goal = new Vector3(0f, 0f, AttackGoalZ(teamNo));
		// Distance is taken to the centre of the attacked goal line.
		return MathTool.GetDistXZ(goal, pos) <= range;
	}

	/// <summary>range 以内で、dirXZNml がゴールの方（正面から SHOOT_MAX_ANGLE 度以内）を向いているか</summary>
	public bool IsShootReady(int teamNo, Vector3 pos, Vector3 dirXZNml, float range)
	{
		if (!IsShootArea(teamNo, pos, range))
		{
			return false;
		}
		Vector3 toGoal = new Vector3(0f, 0f, AttackGoalZ(teamNo)) - pos;
		toGoal.y = 0f;
		dirXZNml.y = 0f;
		// Vector3.Angle is unsigned, so anything up to 60 degrees either side of the line to the
		// goal centre passes.
		return Vector3.Angle(toGoal, dirXZNml) <= SHOOT_MAX_ANGLE;
	}

	/// <summary>敵陣深くのサイドからゴール前へ蹴るセンタリングか</summary>
	public bool IsCentering(int teamNo, Vector3 pos, Vector3 dirXZNml)
	{
		float sign = AttackSign(teamNo);
		// Deep means past 28.35 (0.6 of the half length) in the attacking half. Side means farther
		// than 18.15 from the centre in x. Inward means the kick's x direction points back toward
		// x = 0.
		bool deep = pos.z * sign > ptcHEIGHT_H * CENTERING_Z_RATE;
		bool side = Mathf.Abs(pos.x) > ptcPENALTY_AREA_WIDTH * 0.5f;
		bool inward = pos.x * dirXZNml.x < 0f;
		return deep && side && inward;
	}

	//------------------------------------------------
	// グリッド
	//------------------------------------------------
	public GridPoint GetGridPoint(int teamNo, Vector3 pos)
	{
		return GetGridPoint(teamNo, ref pos);
	}

	/// <summary>teamNo の攻める向きから見たグリッド位置（ix, iz はマスの中の半分：0 が左・相手ゴール側）</summary>
	public GridPoint GetGridPoint(int teamNo, ref Vector3 pos)
	{
		float sign = AttackSign(teamNo);
		// 攻める向きの左端・相手ゴールラインからの割合 0～1
		float rx = Mathf.Clamp01((pos.x * sign + ptcWIDTH_H) / ptcWIDTH);
		float rz = Mathf.Clamp01((ptcHEIGHT_H - pos.z * sign) / ptcHEIGHT);
		GridPoint g = new GridPoint();
		g.x = GridIndex(rx, 0);
		g.z = GridIndex(rz, 1);
		g.ix = (GridInner(rx, g.x, 0) < 0.5f) ? 0 : 1;
		g.iz = (GridInner(rz, g.z, 1) < 0.5f) ? 0 : 1;
		return g;
	}

	/// <summary>グリッドの中心のピッチ座標</summary>
	public Vector3 GetGridToPichPos(int teamNo, int gx, int gz)
	{
		float sign = AttackSign(teamNo);
		float rx = (GridSplit(gx, 0) + GridSplit(gx + 1, 0)) * 0.5f;
		float rz = (GridSplit(gz, 1) + GridSplit(gz + 1, 1)) * 0.5f;
		// Inverse of the GetGridPoint mapping, taken at the cell centre. Example with equal
		// fifths: team 0, column 0, row 0 gives (-24.48, 0, 37.8).
		return new Vector3((rx * ptcWIDTH - ptcWIDTH_H) * sign, 0f, (ptcHEIGHT_H - rz * ptcHEIGHT) * sign);
	}

	// 分割位置（0～1）。json/pitch_grid_table があればその区切り、なければ等分
	private float GridSplit(int index, int axis)
	{
		// Edges 0 and GRID_NUM are fixed at 0 and 1. Inner edges 1 to 4 read entries 0 to 3 of the
		// table list, and a list with fewer than four values falls back to equal fifths.
		if (index <= 0)
		{
			return 0f;
		}
		if (index >= GRID_NUM)
		{
			return 1f;
		}
		Soccer.Common.PitchGrid grid = GetPitchGrid();
		if (grid != null)
		{
			System.Collections.Generic.List<float> split = (axis == 0) ? grid.gridSplitX : grid.gridSplitZ;
			if (split != null && split.Count >= GRID_NUM - 1)
			{
				return split[index - 1];
			}
		}
		return (float)index / GRID_NUM;
	}

	private int GridIndex(float r, int axis)
	{
		int i = 0;
		// Linear scan over the four inner edges. A ratio equal to an edge belongs to the cell
		// after that edge.
		while (i < GRID_NUM - 1 && r >= GridSplit(i + 1, axis))
		{
			i++;
		}
		return i;
	}

	private float GridInner(float r, int index, int axis)
	{
		float lo = GridSplit(index, axis);
		float hi = GridSplit(index + 1, axis);
		// A zero-width cell, from a table with repeated edges, yields 0, which puts the point in
		// the first half.
		return (hi > lo) ? (r - lo) / (hi - lo) : 0f;
	}

	private Soccer.Common.PitchGrid GetPitchGrid()
	{
		GameManagerScript gm = Singleton<GameManagerScript>.I;
		// Returning null here makes GridSplit use equal splits.
		if (gm == null || gm.GameMatchModel == null || gm.PitchGridTbl == null)
		{
			return null;
		}
		Soccer.Common.PitchGrid[] tbl = gm.PitchGridTbl.GetPitchGridTbl();
		return (tbl != null && tbl.Length > 0) ? tbl[0] : null;
	}
}
