/*
 * Scales a set of cylinders to show a distance zone and colors one of two mesh renderers to show
 * it. SetDistance sizes the mask cylinder from the minimum distance and both drawn cylinders from
 * the maximum. SetDrawType picks the plain or rainbow renderer, gives the other the disabled color
 * and applies off, steady or pulsing color. SetColor only changes stored colors, so a later
 * SetDrawType call is what puts them on the materials.
 */
using UnityEngine;

using DG.Tweening;

public class BaseballDistanceArea : MonoBehaviour
{
	[SerializeField] private Transform mDrawCylinder;
	[SerializeField] private Transform mDrawRainbowCylinder;
	[SerializeField] private Transform mMaskCylinder;

	[SerializeField] private Color mDisableColor = new Color(1.0f, 0.67f, 0.0f, 0.0f);
	[SerializeField] private Color mEnableColorStart = new Color(1.0f, 0.67f, 0.0f, 0.2f);
	[SerializeField] private Color mEnableColorEnd = new Color(1.0f, 0.67f, 0.0f, 0.6f);
	[SerializeField] private MeshRenderer mDrawMesh;
	[SerializeField] private MeshRenderer mDrawRainbowMesh;
	/// <summary>
	/// Starts as Off, the enum default, and is read by SetDrawType to know whether a running tween
	/// from the previous mode has to be stopped.
	/// </summary>
	private DrawType mDrawType;
	/// <summary>
	/// Holds the endless color tween; it is only assigned in OnColorAnimation mode and is killed
	/// and cleared when the mode changes.
	/// </summary>
	private Tweener mDrawAnimation;

	private float mDistanceMin = 40f;
	private float mDistanceMax = 60f;
	private float mDistanceCurve = 1f;

	public enum DrawType
	{
		Off,
		OnColor,
		OnColorAnimation,
	};

	void Start()
	{
		SetDrawType(DrawType.Off);
	}

	public void SetDrawType(DrawType drawType, bool useRainbow = true)
	{
		// Switches on the old mode before it is replaced, because a looping tween left alive would
		// keep rewriting the material color after the switch.
		switch (mDrawType)
		{
			case DrawType.OnColorAnimation:
				{
					if (mDrawAnimation != null)
					{
						mDrawAnimation.Kill();
						mDrawAnimation = null;
					}
				}
				break;
		}

		mDrawType = drawType;

		MeshRenderer meshRenderer = useRainbow ? mDrawRainbowMesh : mDrawMesh;
		MeshRenderer meshRendererHidden = useRainbow ? mDrawMesh : mDrawRainbowMesh;

		// The renderer not chosen gets the disabled color, whose default alpha is 0, so only one
		// of the two cylinders is visible at a time.
		meshRendererHidden.material.color = mDisableColor;
		switch (mDrawType)
		{
			case DrawType.Off:
				{
					meshRenderer.material.color = mDisableColor;
				}
				break;
			case DrawType.OnColor:
				{
					meshRenderer.material.color = mEnableColorEnd;
				}
				break;
			case DrawType.OnColorAnimation:
				{
					meshRenderer.material.color = mEnableColorStart;
					// Yoyo with -1 loops fades the color from start to end over one second and
					// back again, with no end until Kill is called on the next mode change.
					mDrawAnimation = meshRenderer.material.DOColor(mEnableColorEnd, 1.0f).SetLoops(-1, LoopType.Yoyo);
				}
				break;
		}
	}

	public void SetDistance(float min, float max, float curve = 1f)
	{
		mDistanceMin = min;
		mDistanceMax = max;
		mDistanceCurve = curve;

		// Both axes take twice the stored value and only x is multiplied by the curve factor; for
		// example min 40 and curve 1.5 give x = 120 and z = 80, while y keeps its current scale.
		Vector3 distance = mMaskCylinder.localScale;
		distance.x = mDistanceMin * 2f * mDistanceCurve;
		distance.z = mDistanceMin * 2f;
		mMaskCylinder.localScale = distance;

		// The drawn and rainbow cylinders get identical sizes from the maximum distance, so
		// switching useRainbow never changes the shape shown.
		distance = mDrawCylinder.localScale;
		distance.x = mDistanceMax * 2f * mDistanceCurve;
		distance.z = mDistanceMax * 2f;
		mDrawCylinder.localScale = distance;

		distance = mDrawRainbowCylinder.localScale;
		distance.x = mDistanceMax * 2f * mDistanceCurve;
		distance.z = mDistanceMax * 2f;
		mDrawRainbowCylinder.localScale = distance;
	}

	/// <summary>
	/// Replaces the red, green and blue of all three stored colors while each keeps its own alpha,
	/// so the off, start and end transparency levels stay as they were.
	/// </summary>
	public void SetColor(Color color)
	{
		Color daf = mDisableColor;
		daf.r = color.r;
		daf.g = color.g;
		daf.b = color.b;
		mDisableColor = daf;

		daf = mEnableColorStart;
		daf.r = color.r;
		daf.g = color.g;
		daf.b = color.b;
		mEnableColorStart = daf;

		daf = mEnableColorEnd;
		daf.r = color.r;
		daf.g = color.g;
		daf.b = color.b;
		mEnableColorEnd = daf;
	}
}
