/*
 * Tilts a map icon to follow the pitch of a given transform and switches its Animator state. Init
 * supplies the index, the transform to follow and the controller; until then Update does nothing.
 */
using UnityEngine;

public class QuestMapIcon : MonoBehaviour
{
	private int mIndex;

	private Transform mLook;
	private float mLookAngle;

	public int Index { get { return mIndex; } }

	private Animator mAnim;
	public Animator Anim
	{
		get { return mAnim; }
		set { mAnim = value; }
	}

	private RuntimeAnimatorController AnimController
	{
		get { return Anim ? Anim.runtimeAnimatorController : null; }
		set { if ( Anim ) Anim.runtimeAnimatorController = value; }
	}

	void Awake()
	{
		Anim = GetComponent< Animator >();
	}

	void Update()
	{
		UpdateLookAngle();
	}

	void UpdateLookAngle()
	{
		if ( mLook == null ) return;

		Vector3 lookRot = mLook.rotation.eulerAngles;
		// The rotation is only rewritten when the followed pitch changes. A pitch of 45 gives the
		// icon x = 45 - 90 = -45, keeping its own y and z.
		if ( lookRot.x == mLookAngle ) return ;
		mLookAngle = lookRot.x;

		Vector3 rot = transform.eulerAngles;
		transform.rotation = Quaternion.Euler( mLookAngle - 90f , rot.y, rot.z );
	}

	public void Init( int index, Transform look, RuntimeAnimatorController animator )
	{
		mIndex = index;
		mLook = look;
		AnimController = animator;
	}

	/// <summary>
	/// Sets the state parameter and jumps to the Switch state. Without an Animator it does nothing.
	/// </summary>
	public void SetAniamtorState( int state )
	{
		if ( Anim )
		{
			Anim.SetInteger( "state", state );
			Anim.Play( "Switch" );
		}
	}
}
