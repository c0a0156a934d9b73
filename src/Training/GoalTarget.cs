/*
 * Records which panel the ball hits first while the target is active. Awake makes this object each
 * panel's hitReceiver, so panels report their hits to OnHitGoalTarget. ActivePanel clears the
 * record and enables the colliders, and FreezePanel disables them. LastHitPanelIdx is -1 until a
 * hit is recorded.
 */
using UnityEngine;

namespace Training
{
	public class GoalTarget : MonoBehaviour
	{
		public GoalTargetPanel[] panels;
		
		int mLastHitPanelIdx;
		bool mIsFreeze;
		public int LastHitPanelIdx { get { return mLastHitPanelIdx; } }
		public bool IsFreeze { get { return mIsFreeze; } }
		

		void Awake()
		{
			mLastHitPanelIdx = -1;
			mIsFreeze = true;
			for( int i = 0; i < panels.Length; ++i )
			{
				panels[i].hitReceiver = gameObject;
			}
		}
		
		public void InitPanel()
		{
			mLastHitPanelIdx = -1;
			FreezePanel();
		}
		
		public void ActivePanel()
		{
			mIsFreeze = false;
			mLastHitPanelIdx = -1;
			for( int i = 0; i < panels.Length; ++i )
			{
				panels[i].SetEnableCollider( true );
			}
		}
		
		public void FreezePanel()
		{
			mIsFreeze = true;
			for( int i = 0; i < panels.Length; ++i )
			{
				panels[i].SetEnableCollider( false );
			}
		}
		
		public void OnHitGoalTarget( GoalTargetPanel panel )
		{
			// Only the first hit after activation is kept; later hits and any hits while frozen
			// are ignored.
			if( !mIsFreeze && mLastHitPanelIdx == -1 )
			{
				for( int i = 0; i < panels.Length; ++i )
				{
					if( panels[i].Equals( panel ) )
					{
						mLastHitPanelIdx = i;
						break;
					}
				}
			}
		}
	}
}
