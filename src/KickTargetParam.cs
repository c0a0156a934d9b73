/*
 * Per-level stage settings: each level lists the panel kinds and position indexes it allows, and
 * one of each is picked at random for the current level. Init goes back to level 1 and draws both.
 * LevelUp raises the level without drawing again, so ChangePanel and ChangePos must be called to
 * draw for the new level.
 */
using UnityEngine;

public class KickTargetParam : MonoBehaviour 
{
	public KickTargetParam.StageData[]	stageDatas;
	public int							level = 1;

	private int	mRandomPanelIdx;
	private int	mRandomPosIdx;

	public enum PANEL
	{
		FOUR,
		SIX,
		EIGHT,
	}

	[System.Serializable]
	public class StageData
	{
		public KickTargetParam.PANEL[]	panels;
		public int[]					posIdxs;
	}

	public KickTargetParam.StageData stageData
	{
		get { return stageDatas[ levelIdx ]; }
	}
	
	public int levelMax
	{
		get { return stageDatas.Length; }
	}

	public int levelIdx
	{
		// Level is 1-based and clamped, so with three stages level 0 maps to index 0 and level 5
		// maps to index 2.
		get { return Mathf.Clamp( level - 1, 0, stageDatas.Length-1 ); }
	}

	public KickTargetParam.PANEL selectPanel
	{
		get { return stageDatas[ levelIdx ].panels[ mRandomPanelIdx ]; }
	}

	public int selectPosIdx
	{
		get { return stageDatas[ levelIdx ].posIdxs[ mRandomPosIdx ]; }
	}



	public void Init()
	{
		Reset ();
		
		ChangePanel ();
		ChangePos ();
	}
	
	public void Reset()
	{
		level = 1;
		
		mRandomPanelIdx = 0; 
		mRandomPosIdx = 0;
	}
	
	public void LevelUp()
	{
		// Stops at levelMax, so repeated calls past the last stage keep the last stage.
		level = Mathf.Clamp( level+1, 1, levelMax );
	}

	public void ChangePanel()
	{
		// Random.Range with integers excludes the upper bound and gives 0 to Length - 1; the
		// panels array must not be empty for selectPanel to read it.
		mRandomPanelIdx = Random.Range (0, stageData.panels.Length);
	}
	
	public void ChangePos()
	{
		mRandomPosIdx = Random.Range (0, stageData.posIdxs.Length);
	}
}
