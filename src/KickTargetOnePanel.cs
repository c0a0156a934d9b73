/*
 * Single breakable target panel. Awake caches its BoxCollider, Rigidbody and starting local pose,
 * and leaves the collider off until Init restores the pose, stops all motion and re-arms it. A
 * layer 9 collision makes the panel fall under gravity, reports it to the nearest KickTargetPanels
 * above it and hides it 0.6 seconds later.
 */
using UnityEngine;
using System.Collections;

public class KickTargetOnePanel : MonoBehaviour
{
	// Collider.
	protected Collider mCollider = null;

	// Rigidbody.
	protected Rigidbody mRigidbody = null;

	private Vector3 mInitPos = Vector3.zero;
	private Quaternion mInitRot = Quaternion.identity;

	private int mPanelId = 0;

	public int panelId
	{
		get {return mPanelId;}
		set {mPanelId = value;}
	}

	private KickTargetPanels mPanel = null;
	protected KickTargetPanels panel
	{
		get
		{
			// Found lazily on first use, so the panel must sit under a KickTargetPanels in the
			// hierarchy by the time it is hit.
			if (!mPanel)
			{
				mPanel = transform.GetComponentInParent<KickTargetPanels>();
			}

			return mPanel;
		}
	}

	// Awake.
	void Awake()
	{
		mCollider = gameObject.GetComponent<BoxCollider>();
		mRigidbody = gameObject.GetComponent<Rigidbody>();
		mInitPos = transform.localPosition;
		mInitRot = transform.localRotation;

		mCollider.enabled = false;
	}
	
	protected virtual void OnCollisionEnter (Collision collision)
	{
		if (collision.gameObject.layer == 9)
		{
			mRigidbody.useGravity = true;
			// With the collider off, the falling panel gets no further OnCollisionEnter calls.
			mCollider.enabled = false;

			panel.OnHitPanel(this);

			StartCoroutine(Invisible());
		}
	}

	public virtual void Init()
	{
		gameObject.transform.localPosition = mInitPos;
		gameObject.transform.localRotation = mInitRot;

		mRigidbody.velocity = Vector3.zero;
		mRigidbody.angularVelocity = Vector3.zero;
		mRigidbody.useGravity = false;
		// Drag is set again on every Init, so the falling panel slows under the same drag each
		// round.
		mRigidbody.drag = 2.5f;
		mCollider.enabled = true;

		gameObject.SetActive (true);
	}

	public void Freeze()
	{
		mCollider.enabled = false;
	}

	protected IEnumerator Invisible ()
	{
		yield return new WaitForSeconds (0.6f);
		gameObject.SetActive (false);
	}
}
