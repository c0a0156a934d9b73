/*
 * Holds a town character reference with its direction, distance, zone flag and self flag.
 */
using UnityEngine;

public struct TownOtherChrInfo
{
	public TownChr chrScr;
	public Vector3 dir;
	public float dist;
	public int sameSection; // 同ゾーンかどうか
	public bool isSelf;
}
