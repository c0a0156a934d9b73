/*
 * Tracks hits on a fixed set of child panels, which Awake collects, and identifies each panel by
 * its GameObject name parsed as a number starting at 1. Init arms every panel and sizes the hit
 * arrays. Clear forgets all hits, while Reset only starts a new round and re-arms panels that are
 * not yet flagged, so earlier hits stay down. Rollback stops input and unflags the current round's
 * hits so the next Reset raises them again. Init must run before the other methods, which read the
 * arrays it allocates.
 */
using UnityEngine;

public class KickTargetPanel : MonoBehaviour
{
	public Object	hitEffect;

	private KickTargetOnePanel[] mPanels;
	private bool[] mHitPanelFlags = null;
	private int[] mLastHitPanelIdxs = null;
	private bool mIsFreeze = false;
	
	public int lastHitPanelIdx
	{ get { return (0 < hitPanelCount) ? mLastHitPanelIdxs[hitPanelCount - 1] : -1; } }
	
	public int hitPanelCount
	{ get; private set; }

	public int panelNum
	{ get { return mPanels.Length; } }

	/// <summary>
	/// True once every panel is flagged; needs Init first.
	/// </summary>
	public bool isComplete
	{ get { bool isComplete = true; foreach (bool isHit in mHitPanelFlags) if (!isHit) { isComplete = false; break; } return isComplete; } }
	
	/// <summary>
	/// Gets the count of the panel.
	/// </summary>
	/// <value>The count of the panel.</value>
	public int panelCount
	{
		get { return mPanels.Length; }
	}

	void Awake()
	{
		mPanels = transform.GetComponentsInChildren<KickTargetOnePanel> ();

		hitPanelCount = 0;

		mHitPanelFlags = null;
		mLastHitPanelIdxs = null;
	}

	public void Init ()
	{
		for (int i = 0; i < mPanels.Length; i++){
			mPanels [i].Init ();
		}

		mHitPanelFlags = new bool[mPanels.Length];
		mLastHitPanelIdxs = new int[mPanels.Length];

		Clear ();
	}

	/// <summary>
	/// Clear this instance.
	/// </summary>
	public void Clear ()
	{
		for (int i = 0; i < mHitPanelFlags.Length; ++i)
			mHitPanelFlags [i] = false;

		Reset ();
	}

	/// <summary>
	/// Reset this instance.
	/// </summary>
	public void Reset ()
	{
		hitPanelCount = 0;
		mIsFreeze = false;
		
		for (int i = 0; i < mHitPanelFlags.Length; ++i){
			// Panels hit in an earlier round keep their flag and are not re-armed.
			if(!mHitPanelFlags [i])
				mPanels [i].Init ();
		}

		for (int i = 0; i < mLastHitPanelIdxs.Length; ++i)
			mLastHitPanelIdxs [i] = -1;

	}

	/// <summary>
	/// Rollback this instance.
	/// </summary>
	public void Rollback ()
	{
		Freeze ();

		for (int i = 0; i < hitPanelCount; ++i) {
			int lastHitPanelIdxs = mLastHitPanelIdxs [i];
			mHitPanelFlags [lastHitPanelIdxs] = false;
		}
	}

	public void Freeze ()
	{
		mIsFreeze = true;

		for (int i = 0; i < mHitPanelFlags.Length; ++i)
			mPanels [i].Freeze ();
	}

	public void OnHitPanel (KickTargetOnePanel panel)
	{
		if (mIsFreeze)
			return;

		int panelNum = int.Parse (panel.name);
		// Names start at 1, so a panel named "3" uses index 2; a name that is not an integer makes
		// int.Parse throw.
		int panelIdx = panelNum - 1;

		if (!mHitPanelFlags [panelIdx]) {
			mHitPanelFlags		[panelIdx] = true;
			// Stores the order of hits; a panel that is already flagged is skipped, so each panel
			// is counted once until its flag is cleared.
			mLastHitPanelIdxs	[hitPanelCount] = panelIdx;
			++hitPanelCount;

			if (hitEffect) {
				var effect = Instantiate (hitEffect) as GameObject;
				effect.transform.position = panel.transform.position;
				Destroy (effect, 1);
			}
		}
	}
}
