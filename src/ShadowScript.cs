/*
 * Keeps an object at a fixed height of 0.05 under a target, which is the target's "hip" transform
 * when one is returned and otherwise the target itself, and resets its world rotation every frame.
 * It mirrors the target's activeSelf onto its own Renderer's enabled flag, acting only when that
 * state changes. Setup and Resetup use the transform cached in Awake, and DestroyShadow only sets
 * a flag that the next Update acts on.
 */
using UnityEngine;

public class ShadowScript : MonoBehaviour {

	private GameObject ShadowTargetGo;
	private Transform ShadowTargetTrs;
	private bool renderer_flag;
	private bool ShadowKillFlag;

	private Transform _transform;
	void Awake () {
		_transform = transform;
	}

	// Use this for initialization
	void Start () 
	{
		renderer_flag = true;

		transform.localPosition = new Vector3(0, 0, 0);

		ShadowKillFlag = false;
	}

	// Update is called once per frame
	void Update ()
	{
		// Resetting world rotation each frame keeps the object flat even when it is parented under
		// a moving, rotating target.
		transform.rotation = Quaternion.identity;

		if (ShadowTargetTrs != null)
		{
			Vector3 wPos = ShadowTargetTrs.position;
			// Only the height is forced, so the object follows the target's x and z while staying
			// at the same y.
			wPos.y = 0.05f;
			_transform.position = wPos;
		}
		// renderer_flag starts true in Start, so the first change seen is the target becoming
		// inactive, which disables this object's Renderer.
		if (renderer_flag != ShadowTargetGo.activeSelf)
		{
			renderer_flag = ShadowTargetGo.activeSelf;
			if (gameObject.GetComponent<Renderer>() != null)
			{
				var mr = gameObject.GetComponent<Renderer>();
				mr.enabled = renderer_flag;
			}
		}

		if (ShadowKillFlag)
		{
			Destroy(this.gameObject);
		}
	}

	public ShadowScript Setup(GameObject go, float size)
	{
		ShadowTargetGo = go;
		// If no "hip" transform comes back, the target root is followed and this object is not
		// reparented; if one does, it is parented to the root with local values kept and moved to
		// the root's position.
		ShadowTargetTrs = TransformTool.GetTargetTransformEquals(go.transform, "hip", false, false);
		if (ShadowTargetTrs == null)
		{
			ShadowTargetTrs = ShadowTargetGo.transform;
		}else{
			_transform.SetParent(go.transform,false);
			_transform.position = go.transform.position;
		}
		_transform.localScale = new Vector3(size, 1, size);

		// Running Update at once places the object and syncs visibility in the same frame instead
		// of waiting for the next one.
		Update();

		return this;
	}

	/// <summary>
	/// Does the same lookup and reparenting as Setup for a new target, but leaves the scale set
	/// earlier unchanged.
	/// </summary>
	public void Resetup(GameObject go)
	{
		ShadowTargetGo = go;
		ShadowTargetTrs = TransformTool.GetTargetTransformEquals(go.transform, "hip", false, false);
		if (ShadowTargetTrs == null)
		{
			ShadowTargetTrs = ShadowTargetGo.transform;
		} else
		{
			_transform.SetParent(go.transform,false);
			_transform.position = go.transform.position;
		}
	}

	/// <summary>
	/// Destruction is deferred to Update, which destroys the whole GameObject once it sees the
	/// flag.
	/// </summary>
	public void DestroyShadow()
	{
		ShadowKillFlag = true;
	}
}
