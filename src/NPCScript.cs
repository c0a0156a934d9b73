/*
 * Drives a non-player character's placement and animation. Awake adds a ChrAnim component, and
 * every animation request is forwarded to it. Animator controllers can be swapped on the attached
 * Animator by animation type. An active flag is cleared by OffActive and set again by the next
 * Update.
 */
using UnityEngine;
using Soccer.Common;

public class NPCScript : MonoBehaviour {
	private ChrAnim mAnim;
	private bool mActiveFlag;

	void Awake()
	{
		mAnim = gameObject.AddComponent<ChrAnim>();
	}

	// Use this for initialization
	void Start () {
		mActiveFlag = false;
	}
	
	// Update is called once per frame
	void Update () {
		// Set every frame, so IsActive is false only between an OffActive call and the next
		// Update.
		mActiveFlag = true;
	}

	//---------------------
	public void SetAnim( ChrAnimNo animNo , Vector3 pos , float rotY )
	{
		// Places the character and turns it about Y only, then starts the animation; ForceAnim
		// does the same through ForceAnimNo.
		gameObject.transform.position = pos;
		gameObject.transform.rotation = Quaternion.Euler(0.0f,rotY,0.0f);
		mAnim.SetAnimNo( animNo );
	}
	public void SetAnim( ChrAnimNo animNo )
	{
		mAnim.SetAnimNo( animNo );
	}

	public void ForceAnim( ChrAnimNo animNo , Vector3 pos , float rotY )
	{
		gameObject.transform.position = pos;
		gameObject.transform.rotation = Quaternion.Euler(0.0f,rotY,0.0f);
		mAnim.ForceAnimNo( animNo );
	}

	public void OffActive()
	{
		mActiveFlag = false;
	}
	public bool IsActive()
	{
		return mActiveFlag;
	}
	
	//------------------------
	/// <summary>
	/// キャッシュ化したAnimatarを変更します。
	/// </summary>
	/// <param name="animType">アニメーションタイプ</param>
	public void CacheChangeAnimator( CharaLoadData.CharaAnimType animType )
	{
		RuntimeAnimatorController runtimeAnimCtrl = Singleton<ChrModelManager>.I.GetAnimatorCache( animType );
		ChangeRuntimeAnimator( runtimeAnimCtrl );
	}
	
	/// <summary>
	/// 現在読み込んでいるAnimatarキャッシュしてから変更します。
	/// </summary>
	/// <param name="animType">アニメーションタイプ</param>
	public void LoadChangeAnimator( CharaLoadData.CharaAnimType animType )
	{
		// Loads the controller for this type and instantiates it, then applies the controller that
		// ChrModelManager's cache returns for the same type.
		RuntimeAnimatorController runtimeAnimCtrl = Singleton<ResourceManager>.I.Load<RuntimeAnimatorController>( ResourceInfo.Chara.AnimCtrl( animType ) );
		Object.Instantiate( runtimeAnimCtrl );
		CacheChangeAnimator( animType );
	}
	
	private void ChangeRuntimeAnimator( RuntimeAnimatorController runtimeAnimCtrl )
	{
		// Does nothing if there is no controller or no Animator on this object.
		if( runtimeAnimCtrl == null ){ return; }	// 有無のチェック
		Animator anim = GetComponent<Animator>();
		if( anim == null ){ return; }	// 有無のチェック

		anim.runtimeAnimatorController = runtimeAnimCtrl;
	}

	public void SkipAnim( float skipTime )
	{
		mAnim.SkipAnim( skipTime );
	}
}
