/*
 * A debug viewer that steps through town building models, building icons and present prefabs,
 * shows their asset paths in text fields, and loads each kind on demand. Awake reads the building
 * list from the scene's town master data, normalises the three indices and loads one of each kind.
 * Step buttons only change an index and refresh the labels; the separate load buttons fetch the
 * asset. Screen touches cycle a six-state spin mode that Update turns into a Y angle, shared by
 * the building and the present model.
 */
using System.Collections.Generic;
using System;
using System.Linq;
using Soccer.Common;
using UnityEngine;
using UnityEngine.UI;

public class RC_TownCheck : RC_Check
{
	[SerializeField]
	private GameObject storeGo;
	
	/// <summary>
	/// Shared Y angle in degrees. Update writes it to both loaded models every frame, and
	/// CheckBuildingIndex resets it to 135.
	/// </summary>
	private float mHeadRotY = 135f;
	
	/// <summary>
	/// Spin mode, kept in 0..5 by OnTouchScreen. Modes 0 and 3 hold still, 1 and 2 turn one way at
	/// 45 and 90 degrees per second, and 4 and 5 turn back at the same speeds.
	/// </summary>
	private int mStep;

	public List<TownModelLoadModelAbstract.Param> mModelLoadParam;

	/// <summary>
	/// The building index wraps around the list, while the icon and present numbers are clamped to
	/// 1..1000 by their Check methods.
	/// </summary>
	private int mModelIndex;
	private int mIconNo;
	private int mColorIndex;
	private int mPresentIndex = 1;
	
	private GameObject mModelGo;
	private GameObject mModel2Go;

	private void Awake()
	{
		var param = Singleton<DataManager>.I.SceneData.TownMasterModel;
		mModelLoadParam = param.townModelLoads;
		
		CheckBuildingIndex();
		LoadAsset(mModelIndex);
		
		CheckIconIndex();
		LoadAsset2(mIconNo);
		
		CheckPreIndex();
		LoadAsset3(mPresentIndex);
	}

	private void Update()
	{
		// The turn is scaled by frame time, so it does not depend on frame rate: in mode 2 with
		// deltaTime 0.02 the angle drops by 1.8 degrees that frame.
		switch (mStep)
		{
		case 0:
			break;
		case 1:
			mHeadRotY -= 45f * Time.deltaTime;
			break;
		case 2:
			mHeadRotY -= 90f * Time.deltaTime;
			break;
		case 3:
			break;
		case 4:
			mHeadRotY += 45f * Time.deltaTime;
			break;
		case 5:
			mHeadRotY += 90f * Time.deltaTime;
			break;
		}
		if (mModelGo != null) {
			mModelGo.transform.rotation = Quaternion.Euler(0f, mHeadRotY, 0f);	
		}
		if (mModel2Go != null) {
			mModel2Go.transform.rotation = Quaternion.Euler(0f, mHeadRotY, 0f);	
		}
	}

	/// <summary>
	/// Dispatches on the clicked object's name, so renaming a button silently breaks it. The step
	/// buttons only move an index and update labels; nothing loads until the matching load button
	/// is pressed.
	/// </summary>
	public void OnButtonClick(UnityEngine.Object btn)
	{
		switch (btn.name)
		{
		case "btn_p1":
			mModelIndex++;
			CheckBuildingIndex();
			break;
		case "btn_m1":
			mModelIndex--;
			CheckBuildingIndex();
			break;

		case "btn_p10":
			mModelIndex += 10;
			CheckBuildingIndex();
			break;
		case "btn_m10":
			mModelIndex -= 10;
			CheckBuildingIndex();
			break;

		case "btn_p100":
			mModelIndex += 100;
			CheckBuildingIndex();
			break;
		case "btn_m100":
			mModelIndex -= 100;
			CheckBuildingIndex();
			break;

		case "btn_load":
			LoadAsset(mModelIndex);
			break;
			
			
			
		case "btn_icon_p1":
			mIconNo++;
			CheckIconIndex();
			break;
		case "btn_icon_m1":
			mIconNo--;
			CheckIconIndex();
			break;
			
		case "btn_icon_p10":
			mIconNo += 10;
			CheckIconIndex();
			break;
		case "btn_icon_m10":
			mIconNo -= 10;
			CheckIconIndex();
			break;
			
		case "btn_icon_p100":
			mIconNo += 100;
			CheckIconIndex();
			break;
		case "btn_icon_m100":
			mIconNo -= 100;
			CheckIconIndex();
			break;

		case "btn_load2":
			LoadAsset2(mIconNo);
			break;
			
		case "btn_pre_p1":
			mPresentIndex++;
			CheckPreIndex();
			break;
		case "btn_pre_m1":
			mPresentIndex--;
			CheckPreIndex();
			break;
			
		case "btn_pre_p10":
			mPresentIndex += 10;
			CheckPreIndex();
			break;
		case "btn_pre_m10":
			mPresentIndex -= 10;
			CheckPreIndex();
			break;
						
		case "btn_pre_p100":
			mPresentIndex += 100;
			CheckPreIndex();
			break;
		case "btn_pre_m100":
			mPresentIndex -= 100;
			CheckPreIndex();
			break;

		case "btn_load3":
			LoadAsset3(mPresentIndex);
			break;
			
		case "btn_bk_color":
			mColorIndex ++;
			ChangeColor();
			break;
		}
	}
	
	private void ChangeColor(){
		// The modulo keeps the index at 0 or 1, so each press toggles the touch panel. It starts
		// at 0, so the first press gives 1 and an opaque white panel; the next gives a fully
		// transparent black one.
		mColorIndex = mColorIndex % 2;
		var trans = transform.FindChild("Canvas/TouchPanel");
		if(trans != null){
			var image = trans.GetComponent<Image>();
			var col = new Color();
			if(mColorIndex == 0){
				col = Color.black;
				col.a = 0f;
			}else{
				col = Color.white;
				col.a = 1f;
			}
			
			image.color = col;
		}
	}
	
	
	public void OnTouchScreen()
	{
		mStep++;
		// Wraps 5 back to 0, so a sixth touch stops the spin.
		mStep %= 6;
	}
	
	
	private void CheckBuildingIndex()
	{
		// Picking another building also stops the spin and returns the angle to its start.
		mHeadRotY = 135f;
		mStep = 0;
		
		// Wraps instead of clamping: stepping -10 from index 3 lands on the last entry, not ten
		// before it.
		if (mModelIndex < 0) {
			mModelIndex = mModelLoadParam.Count - 1;
		}
		else if (mModelIndex >= mModelLoadParam.Count) {
			mModelIndex = 0;	
		}

		// The label is 1-based, so index 0 shows "1".
		ChangeText("TextNo", mModelIndex + 1+ string.Empty, false);
		
		var param = mModelLoadParam[mModelIndex];
		ChangeText("text_tobj", param.Path, false);
		ChangeText("text_tobj_image", param.Path, false);
	}
	
	private void CheckIconIndex()
	{
		// Both limits are inclusive, so values stay in 1..1000.
		if (mIconNo <= 0) {
			mIconNo = 1;	
		}
		else if (mIconNo >= 1000) {
			mIconNo = 1000;		
		}

		ChangeText("TextNo2", mIconNo+ string.Empty, false);
		
		ChangeText("text_icon_s", AssetBundleManager.Icon.Town.BuildingIcon(mIconNo, false), false);
		ChangeText("text_icon_l", AssetBundleManager.Icon.Town.BuildingIcon(mIconNo, true), false);
	}	
	  
	private void CheckPreIndex()
	{
		if (mPresentIndex <= 0) {
			mPresentIndex = 1;
		}
		else if (mPresentIndex >= 1000) {
			mPresentIndex = 1000;		
		}
		ChangeText("TextPreNo", mPresentIndex+ string.Empty, false);
		
		// D4 pads the number to four digits, for example 7 gives present_0007.
		string res_path = "Town/tpresent/present_" + mPresentIndex.ToString("D4");
		ChangeText("text_present", res_path, false);
	}

	public void LoadAsset(int modelIndex)
	{
		// The bundle requests are gathered between LoadCollectInit and LoadCollectLoad. The
		// building bundle is appended only when its bundle info exists.
		AssetBundleManager.I.LoadCollectInit();
		var model = mModelLoadParam[modelIndex];
		var boList = new List<BundleInfoModel.Param>(1);
		var bo = AssetBundleManager.I.GetBundleInfo(AssetBundleInfo.Town.Building(model.Path).path);
		if (bo != null) boList.Add(bo);
		AssetBundleManager.I.LoadCollectAppend(boList,(BundlePointers ptrs)=>
		{
			// The previous building is destroyed first, so only one is shown at a time.
			if (mModelGo != null) {
				Destroy(mModelGo);	
			}
	
			bo = AssetBundleManager.I.GetBundleInfo(AssetBundleInfo.Town.Building(model.Path).path);
			mModelGo = (GameObject) LoadObj(ptrs, bo);
			if (mModelGo != null)
			{
				// LoadObj yields the loaded asset; mModelGo is then replaced by the scene
				// instance, which is what later loads destroy.
				mModelGo = Instantiate(mModelGo);
				AssingSpecialScript(mModelGo);
				
				mModelGo.transform.rotation = Quaternion.Euler(0f, 180f, 0f);
				mModelGo.transform.position = new Vector3(0f, 0f, 0f);
				MaterialBinder.ResetShader(mModelGo);
				TransformExtender.SetChild(transform, mModelGo.transform, false);
				ChangeText("text_tobj", GetAbPath(bo), true);
			}

		}, false);

		AssetBundleManager.I.LoadCollectLoad((BundlePointers ptrs)=>
		{
			// The icon sprite and its label are updated only when the icon's bundle info is found;
			// otherwise the old image stays.
			var path = ResourceInfo.Town.BuildingIcon(model.Path).path;
			var bio = AssetBundleManager.I.GetBundleInfo(path);
			if (bio != null)
			{
				var trans = transform.FindChild("Canvas/image1");
				trans.GetComponent<Image>().SetAssetBundleSprite(path);
				ChangeText("text_tobj_image", GetAbPath(bio), true);
			}
		});
	}
	
	public void LoadAsset2(int iconNo)
	{
		string path = AssetBundleManager.Icon.Town.BuildingIcon(iconNo, false);
		var smallIconBi = AssetBundleManager.I.GetBundleInfo(path);
		// The small and large icons are handled independently, so one can update while the other
		// is left unchanged.
		if (smallIconBi != null)
		{
			var trans = transform.FindChild("Canvas/image2");
			trans.GetComponent<Image>().SetAssetBundleSprite(path);
			ChangeText("text_icon_s", GetAbPath(smallIconBi), true);
		}
		
		path = AssetBundleManager.Icon.Town.BuildingIcon(iconNo, true);
		var largeIconBi = AssetBundleManager.I.GetBundleInfo(path);
		if (largeIconBi != null)
		{
			var trans = transform.FindChild("Canvas/image3");
			trans.GetComponent<Image>().SetAssetBundleSprite(path);
			ChangeText("text_icon_l", GetAbPath(largeIconBi), true);
		}
	}
	
	public void LoadAsset3(int presentId)
	{
		string res_path = "Town/tpresent/present_" + mPresentIndex.ToString("D4");
		// The bundle info is looked up before the load so the callback can show its path.
		var biPre = AssetBundleManager.I.GetBundleInfo(res_path);
		
		AssetBundleManager.Town.LoadTreasurePrefab(presentId, delegate(GameObject prefab)
		{
			if(mModel2Go != null){
				Destroy(mModel2Go);
			}
			
			mModel2Go = Instantiate(prefab);
			MaterialBinder.ResetShader2(mModel2Go);
			TransformExtender.SetChild(this.gameObject, mModel2Go, true);
			// Multiplying turns the prefab's own rotation by 180 degrees about Y, and x = 10
			// places it beside the building at the origin.
			mModel2Go.transform.rotation *= Quaternion.Euler(0f, 180f, 0f);
			mModel2Go.transform.position = new Vector3(10, 0f, 0f);
			
			ChangeText("text_present", GetAbPath(biPre), true);
		});
	}

	public void AssingSpecialScript(GameObject mdlGo)
	{
		// Searches for a transform whose name contains "roty" and attaches a Y rotation with 20
		// and a random value from 0 to 180.
		var tO = TransformTool.GetTargetTransformContains(mdlGo.transform, "roty");
		if (tO != null)
		{
			var to = tO.gameObject.AddComponent<TownObjAnimRot>();
			to.Init(TownObjAnimRot.Rot.Y, 20f, UnityEngine.Random.Range(0f, 180f));
		}
		
		// A transform whose name contains "parapara_" gets the TownObjAnimParapara component with
		// no further setup.
		tO = TransformTool.GetTargetTransformContains(mdlGo.transform, "parapara_");
		if (tO != null)
		{
			tO.gameObject.AddComponent<TownObjAnimParapara>();
		}
	}
}
