/*
 * Sweeps a highlight across a cloned shader material by animating _EffectPos. SetMaterial must run
 * before Start, which clones the target material, copies the texture from the UI Image or the
 * Renderer, and assigns the clone. Sub-step 0 holds the position at -2 until StartEffect; sub-step
 * 1 advances it at the configured speed until it passes 1.5; sub-step 2 waits out the interval and
 * then restarts at -1.5. StopEffect returns to sub-step 0.
 */
using UnityEngine;

/// <summary>
/// GACHA用キラ制御
/// </summary>
public class GachaKira : MonoBehaviour 
{

	//キラシェーダー処理
	private Material mKiraMat;
	private int mStep1;
	private float mTimer1;
	/// <summary>
	/// Starts at -1, so the first sweep begins there rather than at -1.5.
	/// </summary>
	private float mKiraPos = -1;
	private Renderer mRenderer;
	
	private Gacha mGachaScr;

	private bool mIs2D;
	private Material mTargetMaterial;
	
	public void SetMaterial(Material mat, bool is2D){
		mTargetMaterial = mat;
		mIs2D = is2D;
	}

	void Start()
	{
		mGachaScr = GameObject.Find("GachaBase").GetComponent<Gacha>();
		// Cloning the material means this object's shader values do not change the source
		// material.
		mKiraMat = GameObject.Instantiate(mTargetMaterial);

		if(mIs2D){
			UnityEngine.UI.Image img = gameObject.GetComponent<UnityEngine.UI.Image>();
			mKiraMat.mainTexture = img.material.mainTexture;
			img.material = mKiraMat;
		}
		else{
			mRenderer = this.gameObject.GetComponent<Renderer>();
			mKiraMat.mainTexture = mRenderer.sharedMaterial.mainTexture;
			mRenderer.material = mKiraMat;
		}


		mKiraMat.SetFloat("_EffectThick", mGachaScr.GachaConfig.gachaTopKiraThin);
		mStep1 = 0;
	}

	public void StopEffect(){
		mStep1 = 0;
		mPlayEffect = false;
	}

	public void StartEffect(){
		mStep1 = 0;
		mPlayEffect = true;
	}

	private bool mPlayEffect = false;
	void Update()
	{
		switch(mStep1){
		case 0:
			if(mPlayEffect){
				mTimer1 = 0;
				mStep1++;
			}
			if(mIs2D){
				mKiraMat.SetFloat("_EffectPos", -2);
			}
			else{
				mRenderer.sharedMaterial.SetFloat("_EffectPos", -2);
			}

			break;
		case 1:
			// With the default speed of 3, one sweep from -1.5 to 1.5 takes 1 s, followed by a 4 s
			// pause at the default interval.
			mKiraPos += mGachaScr.GachaConfig.gachaTopKiraSpeed * Time.deltaTime;

			if(mIs2D){
				mKiraMat.SetFloat("_EffectPos", mKiraPos);
			}
			else{
				mRenderer.sharedMaterial.SetFloat("_EffectPos", mKiraPos);
			}

			if(mKiraPos>1.5f)
			{
				mStep1++;
				mTimer1 = 0;
			}
			break;
		case 2:
			mTimer1 += Time.deltaTime;
			if(mTimer1 > mGachaScr.GachaConfig.gachaTopKiraInterval)
			{
				mStep1 = 1;
				mKiraPos = -1.5f;
			}
			break;
		}
	}
}
