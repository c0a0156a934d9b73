/*
 * Counts each team's active players in a 3x3 grid over the pitch, and answers AI queries from
 * those counts and from live enemy positions. Init stores the player table and pitch size and
 * takes a first count. UpdateDistribution must be called again after players move, because
 * GetCount and IsProfitableArea read only the stored counts. PassEnable does not use the counts:
 * it scans enemy transforms directly for one standing in the pass lane.
 */
using UnityEngine;

/// <summary>
/// ピッチを9分割（3x3）したエリアごとの選手数。UpdateDistribution で数え直し、AIがパス先・ドリブル先の判断に使う。
/// </summary>
public class FieldDistribution : MonoBehaviour
{
	private const int DIV = 3;
	private const float PASS_LANE_WIDTH = 1.5f;		// パスコースを塞ぐとみなす距離
	private const float PASS_TOE_OFFSET = 0.25f;	// 受け手のつま先の手前

	private PlayerScript[,] mPlayers;
	private float mWidth;
	private float mHeight;
	/// <summary>
	/// Indexed [team, column, row]. Only teams 0 and 1 are counted, so extra rows in the player
	/// table are left out.
	/// </summary>
	private readonly int[,,] mCount = new int[2, DIV, DIV];

	public void Init(PlayerScript[,] players, float width, float height)
	{
		mPlayers = players;
		mWidth = width;
		mHeight = height;
		UpdateDistribution();
	}

	/// <summary>エリアごとのチーム別の人数を数え直す</summary>
	public void UpdateDistribution()
	{
		// Clearing first means a null table leaves every area at zero instead of keeping old
		// counts.
		System.Array.Clear(mCount, 0, mCount.Length);
		if (mPlayers == null)
		{
			return;
		}
		for (int tm = 0; tm < mPlayers.GetLength(0) && tm < 2; tm++)
		{
			for (int pl = 0; pl < mPlayers.GetLength(1); pl++)
			{
				PlayerScript scr = mPlayers[tm, pl];
				// Missing or inactive players are skipped, so players taken off the field stop
				// counting.
				if (scr == null || !scr.gameObject.activeInHierarchy)
				{
					continue;
				}
				int ax, az;
				GetArea(scr.transform.position, out ax, out az);
				mCount[tm, ax, az]++;
			}
		}
	}

	public int GetCount(int teamNo, Vector3 pos)
	{
		int ax, az;
		GetArea(pos, out ax, out az);
		return mCount[teamNo, ax, az];
	}

	/// <summary>pos のエリアでボールを持つチームの人数が相手以上か（持っていなければチーム0）</summary>
	public bool IsProfitableArea(Vector3 pos)
	{
		int team = 0;
		PlayerManagerScript plMgr = Singleton<PlayerManagerScript>.I;
		if (plMgr != null)
		{
			int keep = plMgr.GetBallKeepTeam();
			if (keep == 0 || keep == 1)
			{
				team = keep;
			}
		}
		// With no manager, or a keep team other than 0 or 1, team 0 is compared with team 1. A tie
		// counts as favourable because of >=.
		return GetCount(team, pos) >= GetCount(1 - team, pos);
	}

	/// <summary>
	/// from から target へのパスコースに相手がいなければ true。trgPos は受け手のつま先の手前（相手がいれば相手を避けた位置）
	/// </summary>
	public bool PassEnable(int teamNo, int rarity, Vector3 from, Vector3 target, out Vector3 trgPos, bool checkOnly)
	{
		Vector3 d = target - from;
		d.y = 0f;
		float len = d.magnitude;
		Vector3 dir = (len > 0f) ? d / len : Vector3.forward;
		trgPos = target - dir * PASS_TOE_OFFSET;
		if (mPlayers == null)
		{
			return true;
		}
		int enemy = 1 - teamNo;
		// レアリティが高いほど相手の近くを通せる
		float lane = PASS_LANE_WIDTH / Mathf.Max(1, rarity);
		for (int pl = 0; pl < mPlayers.GetLength(1); pl++)
		{
			PlayerScript scr = mPlayers[enemy, pl];
			if (scr == null || !scr.gameObject.activeInHierarchy)
			{
				continue;
			}
			Vector3 p = scr.transform.position - from;
			p.y = 0f;
			float along = Vector3.Dot(p, dir);
			// Only enemies strictly between the two ends along the pass direction, measured on the
			// horizontal plane, can block the pass.
			if (along <= 0f || along >= len)
			{
				continue;
			}
			float side = (p - dir * along).magnitude;
			if (side < lane)
			{
				if (checkOnly)
				{
					return false;
				}
				// 相手の横を通る位置へずらす
				Vector3 normal = new Vector3(dir.z, 0f, -dir.x);
				// normal is dir turned 90 degrees in XZ. The target moves away from the first
				// blocking enemy found, by lane minus side: an enemy 0.2 off the line with lane
				// 1.5 shifts it by 1.3.
				float sign = (Vector3.Dot(p, normal) > 0f) ? -1f : 1f;
				trgPos += normal * (sign * (lane - side));
				return false;
			}
		}
		return true;
	}

	private void GetArea(Vector3 pos, out int ax, out int az)
	{
		// A size of zero or less falls back to the full pitch from FieldScript. Example: x = 10 on
		// a 61.2 wide pitch gives (10/61.2 + 0.5) * 3 = 1.99, so column 1; points past the edge
		// clamp to 0 or 2.
		float w = (mWidth > 0f) ? mWidth : FieldScript.PTC_WIDTH_H * 2f;
		float h = (mHeight > 0f) ? mHeight : FieldScript.PTC_HEIGHT_H * 2f;
		ax = Mathf.Clamp((int)((pos.x / w + 0.5f) * DIV), 0, DIV - 1);
		az = Mathf.Clamp((int)((pos.z / h + 0.5f) * DIV), 0, DIV - 1);
	}
}
