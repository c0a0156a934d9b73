/*
 * Builds a dribble course as child objects from placement data, then checks each frame what the
 * controlled player is touching. SetPlaceInfo creates every cone, recovery item, orb and the goal
 * once and attaches their behaviour components; Init must then name the player. UpdateTrack clears
 * the hit flags and sets them again. Touched items are hidden, cones are reported once per
 * contact, and checkpoints must be passed in order, each moving the restart point. ReStart puts
 * the player back at that point, and Reset shows cones, orbs and items again. CheckAeraPosition
 * keeps a position inside the rectangular areas.
 */
using System.Collections.Generic;
using UnityEngine;
using Soccer.Common;
using Training;

/// <summary>
/// ドリブルトレーニングのコース。配置情報（SpeedDribblePlaceInfo）からコーン・オーブ・回復アイテム・チェックポイント・ゴールを置き、
/// 操作中の選手がそれらに触れたかを UpdateTrack で調べる（結果は次の UpdateTrack まで isHit* に残る）。
/// </summary>
public class DribbleTrack : MonoBehaviour
{
	/// <summary>
	/// All distances are measured in the XZ plane only.
	/// </summary>
	private const float BLOCK_HIT_DIST = 1.0f;		// コーンに当たる距離
	private const float ITEM_HIT_DIST = 1.2f;		// アイテムを取る距離
	private const float CHECKPOINT_DIST = 2.0f;		// チェックポイントを通る距離

	public bool isHitBlock { get; private set; }
	public bool isHitHealingItem { get; private set; }
	public bool isHitOrbItem { get; private set; }
	public bool isHitRedOrbItem { get; private set; }
	public int passCheckPointCount { get; private set; }
	/// <summary>
	/// Copied from the placement data; nothing in this class acts on it.
	/// </summary>
	public bool isRoundHealingRepop { get; private set; }

	private SpeedDribblePlaceInfo mPlaceInfo;
	private PlayerScript mPlayer;
	private Vector3 mStartPos;
	private readonly List<GameObject> mBlocks = new List<GameObject>();
	private readonly List<GameObject> mHeals = new List<GameObject>();
	private readonly List<GameObject> mOrbs = new List<GameObject>();
	private readonly List<GameObject> mRedOrbs = new List<GameObject>();
	private readonly List<Vector3> mCheckPoints = new List<Vector3>();
	private GameObject mGoal;
	private GameObject mLastHitBlock;

	/// <summary>配置情報からコースを作る</summary>
	public void SetPlaceInfo(SpeedDribblePlaceInfo placeInfo)
	{
		mPlaceInfo = placeInfo;
		isRoundHealingRepop = placeInfo.roundHealingRepop;
		// The first start position is used, or the origin when none is given.
		mStartPos = (placeInfo.stPos.Count > 0) ? placeInfo.stPos[0] : Vector3.zero;

		// The three cone lists all go into mBlocks and share the same stamina type and value.
		CreateObjects(mBlocks, "Cone", placeInfo.crPos);
		CreateObjects(mBlocks, "Cone", placeInfo.cyPos);
		CreateObjects(mBlocks, "Cone", placeInfo.cbPos);
		foreach (GameObject block in mBlocks)
		{
			TrainingBlock tb = block.AddComponent<TrainingBlock>();
			SetBlockStamina(tb, placeInfo.crType, placeInfo.crValue);
		}
		// The plain list passes type 0, so its items use the default maximum recovery.
		CreateHeals(placeInfo.rePos, 0, 0f);
		CreateHeals(placeInfo.re1Pos, placeInfo.re1Type, placeInfo.re1Value);
		CreateHeals(placeInfo.re2Pos, placeInfo.re2Type, placeInfo.re2Value);
		CreateHeals(placeInfo.re3Pos, placeInfo.re3Type, placeInfo.re3Value);
		CreateObjects(mOrbs, "Orb", placeInfo.obPos);
		CreateObjects(mRedOrbs, "RedOrb", placeInfo.osPos);
		foreach (GameObject orb in mRedOrbs)
		{
			orb.AddComponent<OrbItem>().orbType = OrbItem.OrbType.Red;
		}
		foreach (GameObject orb in mOrbs)
		{
			orb.AddComponent<OrbItem>().orbType = OrbItem.OrbType.Bule;
		}
		// The order of lPos is the order in which checkpoints must be passed.
		mCheckPoints.AddRange(placeInfo.lPos);
		if (placeInfo.gPos.Count > 0)
		{
			mGoal = new GameObject("Goal");
			mGoal.transform.SetParent(transform);
			// Only the first goal position is used.
			mGoal.transform.position = placeInfo.gPos[0];
		}
	}

	private void CreateObjects(List<GameObject> list, string name, List<Vector3> posList)
	{
		foreach (Vector3 pos in posList)
		{
			GameObject go = new GameObject(name);
			go.transform.SetParent(transform);
			go.transform.position = pos;
			list.Add(go);
		}
	}

	private void CreateHeals(List<Vector3> posList, int type, float value)
	{
		// Starting at the previous count makes only the items created by this call get this type.
		int start = mHeals.Count;
		CreateObjects(mHeals, "Heal", posList);
		for (int i = start; i < mHeals.Count; i++)
		{
			HealingItem item = mHeals[i].AddComponent<HealingItem>();
			switch (type)
			{
				// Type 1 is a rate, type 2 a fixed amount, and any other value means full
				// recovery.
				case 1: item.SetStaminaTypeRate(value); break;
				case 2: item.SetStaminaTypeValue(value); break;
				default: item.SetStaminaTypeMax(); break;
			}
		}
	}

	private static void SetBlockStamina(TrainingBlock block, int type, float value)
	{
		switch (type)
		{
			case 1: block.SetStaminaTypeRate(value); break;
			case 2: block.SetStaminaTypeValue(value); break;
			default: block.SetStaminaTypeNone(); break;
		}
	}

	/// <summary>操作する選手を決める</summary>
	public void Init(PlayerScript player)
	{
		mPlayer = player;
		// Does not reset objects or the last touched cone.
		passCheckPointCount = 0;
		ClearHit();
	}

	public void ChangePlayer(PlayerScript player)
	{
		// Keeps the checkpoint count and flags.
		mPlayer = player;
	}

	/// <summary>ガイドの床を消す</summary>
	public void GuideBaseOff()
	{
		// Looks only for a direct child with that name; nothing happens if it is missing.
		Transform guide = transform.FindChild("GuideBase");
		if (guide != null)
		{
			guide.gameObject.SetActive(false);
		}
	}

	/// <summary>スタート位置からやり直す（通ったチェックポイントは残る）</summary>
	public void ReStart()
	{
		// The start point is the last checkpoint passed, and y is forced to 0.
		ClearHit();
		mLastHitBlock = null;
		if (mPlayer != null)
		{
			mPlayer.transform.position = new Vector3(mStartPos.x, 0f, mStartPos.z);
		}
	}

	/// <summary>コーンと回復アイテムを元に戻す</summary>
	public void Reset(bool resetBlock, bool resetHeal)
	{
		if (resetBlock)
		{
			mLastHitBlock = null;
			// Cones and both kinds of orb come back together.
			foreach (GameObject go in mBlocks) go.SetActive(true);
			foreach (GameObject go in mOrbs) go.SetActive(true);
			foreach (GameObject go in mRedOrbs) go.SetActive(true);
		}
		if (resetHeal)
		{
			foreach (GameObject go in mHeals) go.SetActive(true);
		}
		ClearHit();
	}

	private void ClearHit()
	{
		isHitBlock = false;
		isHitHealingItem = false;
		isHitOrbItem = false;
		isHitRedOrbItem = false;
	}

	/// <summary>操作中の選手が触れたものを調べる</summary>
	public void UpdateTrack()
	{
		// Flags describe this call only.
		ClearHit();
		if (mPlayer == null)
		{
			return;
		}
		Vector3 pos = mPlayer.transform.position;

		// Takes the first cone in range in list order, not the nearest one. Cones stay active.
		GameObject block = FindNear(mBlocks, pos, BLOCK_HIT_DIST);
		// 当たり続けている同じコーンは一度だけ
		isHitBlock = (block != null && block != mLastHitBlock);
		// Remembered for one call: staying next to cone A reports a hit on the first frame only,
		// while leaving and coming back reports it again.
		mLastHitBlock = block;

		// Each list gives up at most one item per call, and that item is hidden.
		isHitHealingItem = TakeNear(mHeals, pos);
		isHitOrbItem = TakeNear(mOrbs, pos);
		isHitRedOrbItem = TakeNear(mRedOrbs, pos);

		// Only the next checkpoint in order is checked, so skipping one blocks all later ones, and
		// at most one is passed per call.
		if (passCheckPointCount < mCheckPoints.Count
			&& MathTool.GetDistXZ(mCheckPoints[passCheckPointCount], pos) < CHECKPOINT_DIST)
		{
			mStartPos = mCheckPoints[passCheckPointCount];
			passCheckPointCount++;
		}
	}

	private static GameObject FindNear(List<GameObject> list, Vector3 pos, float dist)
	{
		foreach (GameObject go in list)
		{
			// Hidden objects are skipped.
			if (go.activeSelf && MathTool.GetDistXZ(go.transform.position, pos) < dist)
			{
				return go;
			}
		}
		return null;
	}

	private static bool TakeNear(List<GameObject> list, Vector3 pos)
	{
		GameObject go = FindNear(list, pos, ITEM_HIT_DIST);
		if (go == null)
		{
			return false;
		}
		go.SetActive(false);
		return true;
	}

	public GameObject GetNearCone(Vector3 pos)
	{
		return GetNearest(mBlocks, pos);
	}

	public GameObject GetNearHeal(Vector3 pos)
	{
		return GetNearest(mHeals, pos);
	}

	public GameObject GetGoal()
	{
		return mGoal;
	}

	private static GameObject GetNearest(List<GameObject> list, Vector3 pos)
	{
		GameObject ret = null;
		float best = float.MaxValue;
		foreach (GameObject go in list)
		{
			// Hidden objects are skipped. Returns null when every object is hidden or the list is
			// empty.
			float d = MathTool.GetDistXZ(go.transform.position, pos);
			if (go.activeSelf && d < best)
			{
				best = d;
				ret = go;
			}
		}
		return ret;
	}

	/// <summary>
	/// pos をエリア（配置情報の P の2点の矩形）の中に収める。pos が隣のエリアに入っていればそのエリアへ移る（newIndex）
	/// </summary>
	public Vector3 CheckAeraPosition(Vector3 pos, int areaIndex, out int newIndex)
	{
		// The first area containing pos wins. If none does, pos is clamped into the current area,
		// with the index forced into range. With area x 0–10 and z 0–20, (12, 0, 5) becomes (10,
		// 0, 5). y is never changed.
		newIndex = areaIndex;
		if (mPlaceInfo == null || mPlaceInfo.arPos.Count == 0)
		{
			return pos;
		}
		for (int i = 0; i < mPlaceInfo.arPos.Count; i++)
		{
			if (IsInArea(i, pos))
			{
				newIndex = i;
				return pos;
			}
		}
		int index = Mathf.Clamp(areaIndex, 0, mPlaceInfo.arPos.Count - 1);
		List<Vector3> p = mPlaceInfo.arPos[index].pPos;
		// Areas with fewer than two points leave pos as it is.
		if (p.Count >= 2)
		{
			pos.x = Mathf.Clamp(pos.x, Mathf.Min(p[0].x, p[1].x), Mathf.Max(p[0].x, p[1].x));
			pos.z = Mathf.Clamp(pos.z, Mathf.Min(p[0].z, p[1].z), Mathf.Max(p[0].z, p[1].z));
		}
		newIndex = index;
		return pos;
	}

	private bool IsInArea(int index, Vector3 pos)
	{
		List<Vector3> p = mPlaceInfo.arPos[index].pPos;
		if (p.Count < 2)
		{
			return false;
		}
		// Bounds are inclusive; only the first two points are used, in either order.
		return pos.x >= Mathf.Min(p[0].x, p[1].x) && pos.x <= Mathf.Max(p[0].x, p[1].x)
			&& pos.z >= Mathf.Min(p[0].z, p[1].z) && pos.z <= Mathf.Max(p[0].z, p[1].z);
	}
}
