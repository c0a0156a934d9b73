/*
 * Variant of the target panel that counts a hit on the first layer 9 contact, whether a collision
 * or a trigger entry, and then keeps being pushed by the ball. The wasHit flag, cleared by Init,
 * lets only that first contact report to the parent KickTargetPanels; later trigger contacts only
 * add impulse.
 */
using UnityEngine;

public class KickTargetNewOnePanel : KickTargetOnePanel
{

	private bool wasHit = false;

	public override void Init ()
	{
		base.Init();
		wasHit = false;
	}

	protected override void OnCollisionEnter (Collision collision)
	{
		// Only the first layer 9 collision reports the hit; later layer 9 contacts just switch the
		// collider off so the ball passes through the falling panel.
		if (wasHit) {
			if (collision.gameObject.layer == 9)
				mCollider.enabled = false;
		} else if (collision.gameObject.layer == 9) {
			wasHit = true;
			base.OnCollisionEnter (collision);
		}
	}

	void OnTriggerStay (Collider collider)
	{
		if (wasHit && collider.gameObject.layer == 9)
			AddTriggerImpulse (collider);
	}

	void OnTriggerEnter (Collider collider)
	{
		// Follows the base hit steps, except the collider stays enabled so OnTriggerStay can keep
		// pushing the panel.
		if (!wasHit && collider.gameObject.layer == 9) {
			AddTriggerImpulse (collider);
			wasHit = true;
			mRigidbody.useGravity = true;
			panel.OnHitPanel (this);
			StartCoroutine (Invisible ());
		}
	}

	/// <summary>
	/// Pushes the panel along the ball-to-panel direction with a force of ½·m·v², applied at the
	/// ball's surface point facing the panel; mass 0.4 at speed 10 gives 0.5·0.4·100 = 20. The ball
	/// needs a Rigidbody and a SphereCollider.
	/// </summary>
	void AddTriggerImpulse (Collider ballCollider)
	{
		Vector3 normal = (transform.position - ballCollider.transform.position).normalized;
		Rigidbody ballRigid = ballCollider.GetComponent<Rigidbody> ();
		mRigidbody.AddForceAtPosition (0.5f * ballRigid.mass * ballRigid.velocity.sqrMagnitude * normal, ballCollider.transform.position + normal * (ballCollider as SphereCollider).radius);
	}
}
