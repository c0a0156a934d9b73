/*
 * Creates the normal and Ex marker instances once in Awake, parented under this object and hidden.
 * After Init, each UpdateMarker call shows a marker at the ball once the goal reports the ball
 * inside. The Ex marker is chosen when the GoalTarget has recorded a panel hit. The marker stays
 * in place until HideTargetMarker or Init runs.
 */
using UnityEngine;

namespace Training
{
	/// <summary>
	/// ゴール時の Marker 制御.
	/// </summary>
	public class GoalTargetMark : MonoBehaviour
	{
		public Object targetMarkPrefab;		//<! マーカープレファブ.
		public Object targetMarkExPrefab;	//<! Ex マーカープレファブ.
		
		private GameObject	mTargetMarkObj;		//<! マーカー.
		private GameObject	mTargetMarkExObj;	//<! Ex マーカー.
		private GoalScript	mGoalScr;	//<! ゴールスクリプト.
		private GoalTarget	mGoalTarget;	//<! ゴールターゲット.
		private bool		mShowTarget;	//<! 表示中.

		/// <summary>
		/// アタッチ時.
		/// </summary>
		void Awake()
		{
			mTargetMarkObj = Instantiate( targetMarkPrefab ) as GameObject;
			mTargetMarkObj.transform.SetParent( this.transform );
			mTargetMarkExObj = Instantiate( targetMarkExPrefab ) as GameObject;
			mTargetMarkExObj.transform.SetParent( this.transform );
			// 先に生成して非アクティブで置いておく.
			HideTargetMarker();
		}
		
		/// <summary>
		/// 初期化.
		/// </summary>
		public void Init( GoalScript goal, GoalTarget goal_target )
		{
			mGoalScr = goal;
			mGoalTarget = goal_target;
			HideTargetMarker();
		}
		
		/// <summary>
		/// 更新.
		/// </summary>
		public void UpdateMarker()
		{
			// mShowTarget stops repeated calls from moving the marker, so it stays where the ball
			// was on the first frame the goal reported it in.
			if( !mShowTarget && mGoalScr.IsGoalInBall() )
			{
				var ballScr = Singleton<GameManagerScript>.I.GetBallScr();
				ShowTargetMark( ballScr.transform.position, mGoalTarget.LastHitPanelIdx != -1 );
			}
		}
		
		/// <summary>
		/// ゴールターゲットマーカー 表示.
		/// </summary>
		public void ShowTargetMark( Vector3 pos, bool is_ex )
		{
			mShowTarget = true;
			// Exactly one of the two markers is active; both are moved to the same spot, so
			// switching between them needs no repositioning.
			mTargetMarkObj.SetActive( !is_ex );
			mTargetMarkExObj.SetActive( is_ex );
			mTargetMarkObj.transform.position = pos;
			mTargetMarkExObj.transform.position = pos;
		}
		
		/// <summary>
		/// ゴールターゲットマーカー 非表示.
		/// </summary>
		public void HideTargetMarker()
		{
			mTargetMarkObj.SetActive( false );
			mTargetMarkExObj.SetActive( false );
			mShowTarget = false;
		}
	}
}
