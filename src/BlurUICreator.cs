/*
 * Captures the screen, blurs it and fades the result into m_Image as a backdrop, then runs a
 * callback. Start makes the image transparent, and OnDestroy destroys the blurred texture the
 * image holds. SetTexture runs the capture in a coroutine so it can wait for the end of the frame.
 * The capture is passed to TextureScale.Bilinear with 512 by 512, then to CreateBlurTexture.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using DG.Tweening;
using System;

public class BlurUICreator : MonoBehaviour {
	public RawImage m_Image;

	Color clear = new Color (1,1,1,0);
	Color white = new Color (1,1,1,1);

	void Start(){
		m_Image.color = clear;
	}

	void OnDestroy(){
		// The texture here was made by CreateBlurTexture, so this component owns it. The image is
		// detached before the texture is destroyed, so it never points at a destroyed texture.
		if (m_Image.texture != null) {
			Texture tex = m_Image.texture;
			m_Image.texture = null;
			Destroy (tex);
			tex = null;
			Resources.UnloadUnusedAssets ();
		}
	}
		
	[ContextMenu("Test")]
	public void SetTexture(Action callback){
		StartCoroutine (coSetTexture (callback));
	}
		
	private IEnumerator coSetTexture(Action callback){
		// Waiting for the end of the frame lets ReadPixels read the finished frame.
		yield return new WaitForSeconds (0.1f);
		yield return new WaitForEndOfFrame ();
		// RGB24 without mipmaps, so no alpha is captured.
		Texture2D ss = new Texture2D( Screen.width, Screen.height, TextureFormat.RGB24, false );
		ss.ReadPixels(new Rect(0,0, Screen.width, Screen.height), 0, 0);
		ss.Apply();

		TextureScale.Bilinear(ss,512,512);

		m_Image.texture = CreateBlurTexture (1, ss);
		// Only the blurred copy is kept; the raw capture is freed at once.
		Destroy (ss);
		m_Image.enabled = true;
		// Alpha is reset to 0 so DOFade always animates from transparent to opaque over half a
		// second.
		m_Image.color = clear;
		m_Image.DOFade(1f,0.5f);

		yield return null;
		if(callback != null) callback();
	}

	/// <summary>
	/// Each output pixel is the mean of nine samples: itself and the eight neighbours at distance
	/// blur in x and y. Coordinates are clamped to the edges, so with blur 1 at corner (0,0) the
	/// pixel itself is sampled four times.
	/// </summary>
	public static Texture2D CreateBlurTexture(int blur , Texture2D tex){
		int width  = tex.width;
		int height = tex.height;

		var src = tex.GetPixels();
		var copy = new Color[src.Length];

		for (int x = 0; x < width; x++) {
			for (int y = 0; y < height; y++) {
				var avg = Color.black;
				avg += src [x + y * width] / 9;
				avg += src [x + System.Math.Min (y + blur, height - 1) * width] / 9;
				avg += src [System.Math.Max (x - blur, 0) + System.Math.Min (y + blur, height - 1) * width] / 9;
				avg += src [System.Math.Min (x + blur, width - 1) + System.Math.Min (y + blur, height - 1) * width] / 9;
				avg += src [System.Math.Max (x - blur, 0) + y * width] / 9;
				avg += src [System.Math.Min (x + blur, width - 1) + y * width] / 9;
				avg += src [x + Mathf.Max (y - blur, 0) * width] / 9;
				avg += src [System.Math.Max (x - blur, 0) + System.Math.Max (y - blur, 0) * width] / 9;
				avg += src [System.Math.Min (x + blur, width - 1) + System.Math.Max (y - blur, 0) * width] / 9;
				copy [x + y * width] = avg;
			}
		}

		// A new texture is returned, and the caller must destroy it.
		Texture2D newTex = new Texture2D (width, height);
		newTex.SetPixels (copy);
		newTex.Apply ();
		return newTex;
	}
}
