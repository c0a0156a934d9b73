/*
 * Reports a ball entering this trigger on layer 9 to hitReceiver through SendMessage, passing
 * itself, then disables its own collider so each panel reports at most once until
 * SetEnableCollider turns it back on.
 */
using UnityEngine;

namespace Training
{
	public class GoalTargetPanel : MonoBehaviour
	{
		const int			BallLayer = 9;
		public GameObject	hitReceiver;
		Collider			mCollider;
		

		void Awake()
		{
			mCollider		= gameObject.GetComponent< Collider >();
		}
		
		void OnTriggerEnter( Collider other )
		{
			if( other.gameObject.layer == BallLayer )
			{
				if( hitReceiver )
				{
					hitReceiver.SendMessage("OnHitGoalTarget", this );
				}
				mCollider.enabled = false;
			}
		}
		
		public void SetEnableCollider( bool value )
		{
			mCollider.enabled = value;
		}
	}

}
