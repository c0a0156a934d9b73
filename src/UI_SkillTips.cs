/*
 * Keeps the object it sits on, a skill hint, beside a player on screen. setCamera supplies the
 * camera and SkillHintSetUp the player; from then on Update maps the player's viewport position to
 * a centred, aspect-corrected offset every frame.
 */
using UnityEngine;

public class UI_SkillTips : MonoBehaviour
{

	PlayerScript PlScr;
	GameObject mSkillHint;
	Camera CameraScr;

	void Awake ()
	{
		mSkillHint = this.gameObject;
	}

	void Start ()
	{
	
	}
	
	void Update ()
	{
		if (CameraScr != null && PlScr != null) {
			// For example, viewport (0.75, 0.5) becomes (0.5, 0). On a 16:9 screen, x scales to
			// about 0.89, and the final position is about (1.09, -0.15).
			Vector3 pl_pos = CameraScr.WorldToViewportPoint (PlScr.transform.localPosition);
			pl_pos.x -= 0.5f;
			pl_pos.y -= 0.5f;
			pl_pos.x *= 2f; 
			pl_pos.y *= 2f; 
			pl_pos.z = 0;
			pl_pos.x *= Screen.width / (float)Screen.height;
			pl_pos.x += 0.2f;
			pl_pos.y -= 0.15f;
			mSkillHint.transform.position = pl_pos;
		}
	}

	public void SkillHintSetUp (PlayerScript plScr)
	{
		PlScr = plScr; 
		// setCamera must run first, because CameraScr is dereferenced here.
		Vector3 pl_pos = CameraScr.WorldToViewportPoint (PlScr.transform.localPosition);
		mSkillHint.transform.position = pl_pos;
		// Moving the hint to the last sibling makes it draw above its siblings in UI order.
		int siblingIndex = transform.parent.childCount - 1;
		transform.SetSiblingIndex (siblingIndex);
	}

	public void setCamera (GameObject cameraPrefab)
	{
		CameraScr = cameraPrefab.GetComponent<Camera> ();
	}

}
