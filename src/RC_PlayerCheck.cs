/*
 * Previews one character head chosen on a number panel. Awake limits the panel to 1..10000, routes
 * its load button to LoadAsset, then loads model 1. LoadAsset gathers the head model and its three
 * textures. In the completion callback it replaces the previous head instance, shows each texture,
 * and packs the head and skin textures into one 512 texture for the head material; a separate load
 * shows the face sprite. Screen touches cycle mStep, which Update turns into a spin speed applied
 * to the head every frame.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.IO;
using Soccer.Common;


public class RC_PlayerCheck : RC_Check
{
	[SerializeField]
	private GameObject storeGo;
	[SerializeField]
	private RC_NumPanel numPanel;
	/// <summary>
	/// Steps 0 and 3 hold the angle, 1 and 2 turn it down, and 4 and 5 turn it up.
	/// </summary>
	private int mStep;
	private GameObject mHeadGo = null;
	/// <summary>
	/// Current head yaw in degrees, written to mHeadGo each frame.
	/// </summary>
	private float mHeadRotY = 180.0f;

	// Use this for initialization
	private void Awake()
	{
		numPanel.Title = "Model Id";
		numPanel.MinValue = 1;
		numPanel.MaxValue = 10000;
		numPanel.CurrValue = 1;
		numPanel.BgPanelColor = Color.yellow;
		// Loads the chosen number, then reports completion back to the panel.
		numPanel.OnLoadClickCallback = (no, onResult) => {
			LoadAsset (no);
			onResult ();
		};

		ChangeText(string.Empty + numPanel.CurrValue);
		LoadAsset(numPanel.CurrValue);
	}

	// Update is called once per frame
	private void Update()
	{
		switch (mStep)
		{
			case 0:
				break;
			case 1:
				{
					// At 45 degrees per second a full turn takes 8 seconds; step 2 doubles that
					// speed.
					mHeadRotY -= 45.0f * Time.deltaTime;
				}
				break;
			case 2:
				{
					mHeadRotY -= 90.0f * Time.deltaTime;
				}
				break;
			case 3:
				break;
			case 4:
				{
					mHeadRotY += 45.0f * Time.deltaTime;
				}
				break;
			case 5:
				{
					mHeadRotY += 90.0f * Time.deltaTime;
				}
				break;
		}
		// The angle is reapplied even in the still steps, which overrides the 180 degrees set when
		// a head is instantiated.
		if (mHeadGo != null)
		{
			mHeadGo.transform.rotation = Quaternion.Euler(0.0f, mHeadRotY, 0.0f);
		}
	}

	public void OnButtonClick(Object btn)
	{
	}

	public void OnTouchScreen()
	{
		mStep++;
		mStep %= 6;
	}
	

	public void LoadAsset(int headNo)
	{
		// Starts a collection that the following append and load calls fill, in this order.
		AssetBundleManager.I.LoadCollectInit();

		// Room for the four head assets; entries whose bundle info is null are left out.
		var btlst = new List<BundleInfoModel.Param> (4);
		BundleInfoModel.Param bp = AssetBundleManager.I.GetBundleInfo(ResourceInfo.Chara.Head(headNo).path);
		if (bp != null) {
			btlst.Add (bp);
		}
		bp = AssetBundleManager.I.GetBundleInfo(ResourceInfo.Chara.TexHead(headNo).path);
		if (bp != null) {
			btlst.Add (bp);
		}
		bp = AssetBundleManager.I.GetBundleInfo(ResourceInfo.Chara.TexSkin(headNo).path);
		if (bp != null) {
			btlst.Add (bp);
		}
		bp = AssetBundleManager.I.GetBundleInfo(ResourceInfo.Chara.TexName(headNo).path);
		if (bp != null) {
			btlst.Add (bp);
		}

		AssetBundleManager.I.LoadCollectAppend (btlst, (BundlePointers ptrs) => {
			if (mHeadGo != null)
			{
				// Removes the old instance so only one head stays under this object.
				Destroy(mHeadGo);
			}
			bp = AssetBundleManager.I.GetBundleInfo(ResourceInfo.Chara.Head(headNo).path);
			mHeadGo = (GameObject)LoadObj(ptrs, bp);
			if (mHeadGo != null)
			{
				// From here mHeadGo refers to the clone, not to the loaded prefab.
				mHeadGo = Instantiate(mHeadGo);
				transform.SetChild(mHeadGo.transform);
				mHeadGo.transform.rotation = Quaternion.Euler(0.0f, 180.0f, 0.0f);
			}
			bp = AssetBundleManager.I.GetBundleInfo(ResourceInfo.Chara.TexHead(headNo).path);
			Object loaded = LoadObj(ptrs, bp);
			// Missing textures stay null and are still passed to ChangeImage.
			Texture2D tex_he = null;
			if (loaded != null)
			{
				tex_he = loaded as Texture2D;
				ChangeText("text_he", GetAbPath(bp), true);
			}
			
			bp = AssetBundleManager.I.GetBundleInfo(ResourceInfo.Chara.TexSkin(headNo).path);
			loaded = LoadObj(ptrs, bp);
			Texture2D tex_sk = null;
			if (loaded != null)
			{
				tex_sk = loaded as Texture2D;
				ChangeText("text_sk", GetAbPath(bp), true);
			}
			
			bp = AssetBundleManager.I.GetBundleInfo(ResourceInfo.Chara.TexName(headNo).path);
			loaded = LoadObj(ptrs, bp);
			Texture2D tex_na = null;
			if (loaded != null)
			{
				tex_na = loaded as Texture2D;
				ChangeText("text_na", GetAbPath(bp), true);
			}
			ChangeImage("ImageHe", tex_he);
			ChangeImage("ImageSk", tex_sk);
			ChangeImage("ImageNa", tex_na);

			// Packing needs the head's Renderer, so it runs only when a head was created.
			if (mHeadGo != null)
			{
				TexturePacker texPacker = new TexturePacker();
				PackPlTexture(texPacker, tex_he, tex_sk);
				texPacker.Make((Texture2D newTex) => {
					Renderer r = mHeadGo.GetComponent<Renderer>();
					r.material.mainTexture = newTex;
					MaterialBinder.ResetShader(mHeadGo);
				}, 512);
			}
		});

		// face
		AssetBundleManager.I.LoadCollectLoad (ptrs => {

			string path, path2;
			// Both variables hold the same face sprite path.
			path = path2 = AssetBundleManager.PlayerSprite.Face(headNo);
			// 選手情報をアセットバンドルから取ってくる
			BundleInfoModel.Param InfoParam = AssetBundleManager.I.GetBundleInfo(path);
			if (InfoParam != null)
			{
				Transform imageTr = transform.FindChild("Canvas/ImageFace");
				LoadImage(imageTr, path2);
				ChangeText("text_face", GetAbPath(InfoParam), true);
			}
		});
	}

	private void ChangeText(string text)
	{
		Transform targetTr = transform.GetTargetTransformEq("TextNo");
		if (targetTr != null)
		{
			Text t = targetTr.GetComponent<Text>();
			t.text = text;
		}
	}
	
	private void PackPlTexture(TexturePacker texPacker, Texture2D texHeadSkin, Texture2D texSkin)
	{
		Texture2D srcTex = texHeadSkin;
		texPacker.AddTex(srcTex, 0.5f, 0.5f, 1.0f, 0.0f);

		srcTex = texSkin;
		texPacker.AddTex(srcTex, 0.0f, 0.125f, 0.5f, 0.0f);
	}

	public void LoadImage(Transform imageTr, string path)
	{
		AssetBundleManager.I.LoadAsset(path, Path.GetFileName(path), (Object loaded) =>
		{
			if (imageTr != null)
			{
				Image img = imageTr.GetComponent<Image>();
				img.sprite = loaded.CreateSpriteFromTexture2d();
				img.enabled = true;
				// Image設定後にサイズを変える
				RectTransform rt = imageTr.GetComponent<RectTransform>();
				// Sized after the sprite is assigned, since it reads the sprite's rect.
				rt.sizeDelta = new Vector2(img.sprite.rect.width, img.sprite.rect.height);
			}
		}, "prefab");
	}
}
