/*
 * Plain value struct that groups two input records, each with its own int frame field.
 */
using UnityEngine;

public struct AheadInpInfoData
{
	public int flkDstLv;
	public Vector3 flkDirXZNml;
	public int flkOnFrame;
	public Vector3 tapOnHitPos;
	public int tapOnFrame;
}
