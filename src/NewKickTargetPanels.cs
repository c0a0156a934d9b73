/*
 * Remembers which panel type the current set uses, so ReactivatePanels can reinitialize that row
 * of mOnePanels after some panels were hit. AllPanelsHit compares the base hit count with the
 * panel count.
 */
using UnityEngine;

/// <summary>
/// 新キックターゲットのパネル。全部のパネルを当てたら次のセット、残っていれば当てたパネルを元に戻して続ける。
/// </summary>
public class NewKickTargetPanels : KickTargetPanels
{
	private PanelType mPanelType = PanelType.Num2;

	public override void SetPanels(PanelType panelType, int count, int[] points)
	{
		mPanelType = panelType;
		base.SetPanels(panelType, count, points);
	}

	/// <summary>前回の Clear から num 枚すべてに当てたか</summary>
	public bool AllPanelsHit(int num)
	{
		return hitPanelCount >= num;
	}

	/// <summary>今のセットの num 枚のパネルを元の位置に戻して当てられるようにする</summary>
	public void ReactivatePanels(int num)
	{
		int t = (int)mPanelType;
		for (int i = 0; i < num && i < mOnePanels.GetLength(1); ++i)
		{
			if (mOnePanels[t, i] != null)
			{
				mOnePanels[t, i].Init();
			}
		}
	}
}
