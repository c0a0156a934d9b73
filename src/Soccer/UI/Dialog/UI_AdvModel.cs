/*
 * Shows up to six story-dialog characters (slots A–F) over a clubhouse backdrop and animates how
 * they move, fade, turn and act. Setup reads the scenario settings and sorts each slot's asset
 * number into an asset-bundle model or a character-manager model, then starts both loads.
 * SetupLoaded and SetupLoadedChrModel place the loaded objects under ChrModelRoot, and the two
 * loads may finish in either order. For each script line, SetChr sets new targets, and Update
 * eases toward them every frame, pushing positions and alpha to the master dialog's per-slot
 * images. Setup must run before the first Update, because Update reads m_ChrModels.Length.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

using Soccer.UI.Dialog;
using Soccer.Common;

namespace Soccer.UI.Dialog
{
	public class UI_AdvModel : MonoBehaviour
	{
		/// <summary>
		/// One camera object per slot, indexed 0–5. Setup turns a slot's camera on only when that
		/// slot has an asset number of 0 or more.
		/// </summary>
		[SerializeField] private GameObject[] ChrCamera = null;
		[SerializeField] private GameObject ChrModelRoot = null;
		[SerializeField] private GameObject ClubroomRoot = null;

		/// <summary>
		/// Slot i's model is put on layer CameraLayers[i], so slot 3 uses layer 20.
		/// GetCamera_ChrDisp finds a slot's camera through this same layer.
		/// </summary>
		private int[] CameraLayers = new int[] {10,11,9, 20,21,29};

		/// <summary>
		/// Six entries, built in Setup. Index i is slot i everywhere: cameras, layers, and the
		/// master's SetChrRT_* image index.
		/// </summary>
		private ChrModelData[] m_ChrModels = null;
		/// <summary>
		/// ChrModelData.chrModelNo holds an index into this list. That index is also the model
		/// number later passed to ChrModelManager.GetModel.
		/// </summary>
		private List<CharaLoadData> mListChrLoadData = new List<CharaLoadData>(); //衣装ロード用.

		/// <summary>
		/// Maps lowercase script tokens to positions and is filled in Setup. Several abbreviations
		/// share one value, for example "lc" and "low_c".
		/// </summary>
		private Dictionary<string, UI_AdvDialog.DISPCHRPOSITION> m_PosStringDic = null;
		private Dictionary<string, UI_AdvDialog.DISPCHRYANGLE> m_AngStringDic = null;

		/// <summary>
		/// Owns the per-slot images. Update and SetChr write position and alpha through it and read
		/// the current color back from it.
		/// </summary>
		private UI_AdvDialog mMasterScr = null;

		#region MonoBehaviour methods
		/// <summary>
		/// Advances every slot that has a model. Position and alpha go from the Old* snapshot
		/// toward the target by progress values in the 0–1 range, and yaw eases toward its target.
		/// Progress grows by deltaTime*2 each frame, so alpha takes 0.5 s and position takes
		/// 0.5/chrMoveSpeed s (a speed of 0.5 gives 1 s).
		/// </summary>
		private void Update()
		{
			float moveSpeed = Time.deltaTime*2.0f;

			for(int i = 0,iMax = m_ChrModels.Length; i < iMax; i++){
				if(m_ChrModels[i].ChrGO != null){
					float alpha = 0.0f;
					// The target is computed again every frame from DispPosition. The out alpha is
					// the target alpha for that position.
					m_ChrModels[i].NowLocalPosition = Vector3.Lerp(m_ChrModels[i].OldLocalPosition,GetDispPosition_for2d(out alpha,m_ChrModels[i].DispPosition),m_ChrModels[i].Position_LeapP);
					mMasterScr.SetChrRT_Position(i,m_ChrModels[i].NowLocalPosition);

					Color alphaC = mMasterScr.GetChrRT_Color(i);
					alphaC.a = m_ChrModels[i].OldAlpha + (alpha - m_ChrModels[i].OldAlpha) * m_ChrModels[i].Alpha_LeapP;
					mMasterScr.SetChrRT_Color(i,alphaC);

					// Yaw moves 40% of the remaining gap each frame, whatever the frame time.
					// Going from 0 to 30 gives 12, then 19.2, then 23.5 and so on.
					m_ChrModels[i].NowLocalYAngle += (m_ChrModels[i].TargetLocalYAngle - m_ChrModels[i].NowLocalYAngle)*0.4f;

					Transform trans = m_ChrModels[i].ChrGO.transform;
					Vector3 tmp = trans.localEulerAngles;
					tmp.y = m_ChrModels[i].NowLocalYAngle;
					trans.localEulerAngles = tmp;

					m_ChrModels[i].Position_LeapP += moveSpeed * m_ChrModels[i].chrMoveSpeed;
					m_ChrModels[i].Alpha_LeapP += moveSpeed;

					// Clamping holds the slot exactly at its target once it arrives. SetChr resets
					// progress to 0 to start the next move.
					if(m_ChrModels[i].Position_LeapP > 1.0f){
						m_ChrModels[i].Position_LeapP = 1.0f;
					}
					if(m_ChrModels[i].Alpha_LeapP > 1.0f){
						m_ChrModels[i].Alpha_LeapP = 1.0f;
					}
				}
			}
		}
		#endregion

		/// <summary>
		/// Walks every loaded uniform and keeps those whose TeamId and PositionType both match. The
		/// list is in dictionary order and is empty when nothing matches.
		/// </summary>
		private List<UniformModel.Param> GetUniform(int teamId, int position)
		{
			List<UniformModel.Param> res = new List<UniformModel.Param>();

			var models = DataManager.I.LoadUniforms();
			ForEachHelper.IterateDictionary(ref models, curr => {
				if (curr.Value.TeamId != teamId)
					return;
				if (curr.Value.PositionType != position)
					return;
				res.Add(curr.Value);
			});
			return res;
		}

		/// <summary>
		/// Returns -1 when lhs has the lower VersionId. With equal VersionId it returns 1 when lhs
		/// has the lower PositionType, or the same type and the lower No. Every other case returns
		/// 0.
		/// </summary>
		private int SortByYear(UniformModel.Param lhs, UniformModel.Param rhs)
		{
			if (lhs.VersionId < rhs.VersionId)
				return -1;
			if (lhs.VersionId == rhs.VersionId) {
				if(lhs.PositionType < rhs.PositionType)
					return 1;
				if(rhs.PositionType == lhs.PositionType && lhs.No < rhs.No)
					return 1;
			}
			return 0;
		}

		/// <summary>
		/// Set by Setup from the comma-separated BaseBgData. SetupLoaded reads it again to find the
		/// matching bundles, and null there means the built-in default clubhouse.
		/// </summary>
		private string[] clubPaths = null;
		public void Setup(UI_AdvDialog master, ScenarioSettingModelAbstract.Param settingData, int repoterNo)
		{
			clubPaths = null;
			// A null or empty BaseBgData leaves clubPaths null.
			if (!string.IsNullOrEmpty(settingData.BaseBgData))
			{
				clubPaths = settingData.BaseBgData.Split(',');
			}

			var assetbundleInfo = new List<BundleInfoModel.Param>();
			mMasterScr = master;

			//キャラの表示位置指定.
			m_PosStringDic = new Dictionary<string, UI_AdvDialog.DISPCHRPOSITION>();
			m_PosStringDic.Clear();
			m_PosStringDic.Add("n"		,UI_AdvDialog.DISPCHRPOSITION.NOT);
			m_PosStringDic.Add("not"	,UI_AdvDialog.DISPCHRPOSITION.NOT);
			m_PosStringDic.Add("c"		,UI_AdvDialog.DISPCHRPOSITION.C);
			m_PosStringDic.Add("l2"		,UI_AdvDialog.DISPCHRPOSITION.L2);
			m_PosStringDic.Add("r2"		,UI_AdvDialog.DISPCHRPOSITION.R2);
			m_PosStringDic.Add("l3"		,UI_AdvDialog.DISPCHRPOSITION.L3);
			m_PosStringDic.Add("r3"		,UI_AdvDialog.DISPCHRPOSITION.R3);

			m_PosStringDic.Add("low_c"	,UI_AdvDialog.DISPCHRPOSITION.LOW_C);
			m_PosStringDic.Add("low_l2"	,UI_AdvDialog.DISPCHRPOSITION.LOW_L2);
			m_PosStringDic.Add("low_r2"	,UI_AdvDialog.DISPCHRPOSITION.LOW_R2);
			m_PosStringDic.Add("low_l3"	,UI_AdvDialog.DISPCHRPOSITION.LOW_L3);
			m_PosStringDic.Add("low_r3"	,UI_AdvDialog.DISPCHRPOSITION.LOW_R3);

			m_PosStringDic.Add("side_l"	,UI_AdvDialog.DISPCHRPOSITION.SIDE_L);
			m_PosStringDic.Add("side_r"	,UI_AdvDialog.DISPCHRPOSITION.SIDE_R);

			//略名のバージョン
			m_PosStringDic.Add("lc"		,UI_AdvDialog.DISPCHRPOSITION.LOW_C);
			m_PosStringDic.Add("ll2"	,UI_AdvDialog.DISPCHRPOSITION.LOW_L2);
			m_PosStringDic.Add("lr2"	,UI_AdvDialog.DISPCHRPOSITION.LOW_R2);
			m_PosStringDic.Add("ll3"	,UI_AdvDialog.DISPCHRPOSITION.LOW_L3);
			m_PosStringDic.Add("lr3"	,UI_AdvDialog.DISPCHRPOSITION.LOW_R3);

			m_PosStringDic.Add("sl"		,UI_AdvDialog.DISPCHRPOSITION.SIDE_L);
			m_PosStringDic.Add("sr"		,UI_AdvDialog.DISPCHRPOSITION.SIDE_R);

			//キャラの方向指定.
			m_AngStringDic = new Dictionary<string, UI_AdvDialog.DISPCHRYANGLE>();
			m_AngStringDic.Clear();
			// In SetChr, the enum's integer value is used directly as the yaw in degrees.
			m_AngStringDic.Add("c"	,UI_AdvDialog.DISPCHRYANGLE.C);
			m_AngStringDic.Add("l1"	,UI_AdvDialog.DISPCHRYANGLE.L1);
			m_AngStringDic.Add("l2"	,UI_AdvDialog.DISPCHRYANGLE.L2);
			m_AngStringDic.Add("l3"	,UI_AdvDialog.DISPCHRYANGLE.L3);
			m_AngStringDic.Add("l4"	,UI_AdvDialog.DISPCHRYANGLE.L4);
			m_AngStringDic.Add("l5"	,UI_AdvDialog.DISPCHRYANGLE.L5);
			m_AngStringDic.Add("l6"	,UI_AdvDialog.DISPCHRYANGLE.L6);
			m_AngStringDic.Add("l7"	,UI_AdvDialog.DISPCHRYANGLE.L7);
			m_AngStringDic.Add("l8"	,UI_AdvDialog.DISPCHRYANGLE.L8);
			m_AngStringDic.Add("l9"	,UI_AdvDialog.DISPCHRYANGLE.L9);
			m_AngStringDic.Add("l10",UI_AdvDialog.DISPCHRYANGLE.L10);
			m_AngStringDic.Add("l11",UI_AdvDialog.DISPCHRYANGLE.L11);
			m_AngStringDic.Add("l12",UI_AdvDialog.DISPCHRYANGLE.L12);
			m_AngStringDic.Add("l13",UI_AdvDialog.DISPCHRYANGLE.L13);
			m_AngStringDic.Add("l14",UI_AdvDialog.DISPCHRYANGLE.L14);
			m_AngStringDic.Add("l15",UI_AdvDialog.DISPCHRYANGLE.L15);
			m_AngStringDic.Add("l16",UI_AdvDialog.DISPCHRYANGLE.L16);
			m_AngStringDic.Add("l17",UI_AdvDialog.DISPCHRYANGLE.L17);
			m_AngStringDic.Add("l18",UI_AdvDialog.DISPCHRYANGLE.L18);

			m_AngStringDic.Add("r1"	,UI_AdvDialog.DISPCHRYANGLE.R1);
			m_AngStringDic.Add("r2"	,UI_AdvDialog.DISPCHRYANGLE.R2);
			m_AngStringDic.Add("r3"	,UI_AdvDialog.DISPCHRYANGLE.R3);
			m_AngStringDic.Add("r4"	,UI_AdvDialog.DISPCHRYANGLE.R4);
			m_AngStringDic.Add("r5"	,UI_AdvDialog.DISPCHRYANGLE.R5);
			m_AngStringDic.Add("r6"	,UI_AdvDialog.DISPCHRYANGLE.R6);
			m_AngStringDic.Add("r7"	,UI_AdvDialog.DISPCHRYANGLE.R7);
			m_AngStringDic.Add("r8"	,UI_AdvDialog.DISPCHRYANGLE.R8);
			m_AngStringDic.Add("r9"	,UI_AdvDialog.DISPCHRYANGLE.R9);
			m_AngStringDic.Add("r10",UI_AdvDialog.DISPCHRYANGLE.R10);
			m_AngStringDic.Add("r11",UI_AdvDialog.DISPCHRYANGLE.R11);
			m_AngStringDic.Add("r12",UI_AdvDialog.DISPCHRYANGLE.R12);
			m_AngStringDic.Add("r13",UI_AdvDialog.DISPCHRYANGLE.R13);
			m_AngStringDic.Add("r14",UI_AdvDialog.DISPCHRYANGLE.R14);
			m_AngStringDic.Add("r15",UI_AdvDialog.DISPCHRYANGLE.R15);
			m_AngStringDic.Add("r16",UI_AdvDialog.DISPCHRYANGLE.R16);
			m_AngStringDic.Add("r17",UI_AdvDialog.DISPCHRYANGLE.R17);
			m_AngStringDic.Add("r18",UI_AdvDialog.DISPCHRYANGLE.R18);

			// The team number stays 1 during tutorial pre-registration. Otherwise it comes from
			// the cached user, and any value below 1 is raised to 1.
			int teamNo = 1;
			if (!master.IsTutorialPreRegist)
			{
				UserModelCache.I.Get(
					userModel => {
						teamNo = userModel.TeamId;
						if (teamNo < 1)
						{
							teamNo = 1;
						}
					}
					,false
				);
			}

			//キャラモデルのセットアップ.
			this.m_ChrModels = new ChrModelData[6];
			// Asset number ranges: negative means an empty slot; 0–9 are the legacy models;
			// 2000–2999 manager; 3000–3999 trainer; 4000–4999 reporter; 5000–5999 mascot;
			// 10,000,000 and up are player cards. Numbers in no range leave AB_Path empty and
			// chrModelNo at -1, so nothing loads, although the camera is still turned on.
			for(int i = 0;i < 6;i++){
				int chrAssetNo = -1;
				switch(i){
				case 0:{ chrAssetNo = settingData.ChrA;}break;
				case 1:{ chrAssetNo = settingData.ChrB;}break;
				case 2:{ chrAssetNo = settingData.ChrC;}break;
				case 3:{ chrAssetNo = settingData.ChrD;}break;
				case 4:{ chrAssetNo = settingData.ChrE;}break;
				case 5:{ chrAssetNo = settingData.ChrF;}break;
				}

				m_ChrModels[i] = new ChrModelData();
				m_ChrModels[i].DispCameraNo = i;
				if(chrAssetNo < 0){
					//モデルなし.
					m_ChrModels[i].ChrGO = null;
					this.ChrCamera[i].SetActive(false);
				}else{
					ChrCamera[i].SetActive(true);

					if(chrAssetNo < 10){
						//旧モデル.
						//マネージャー0～2, or 監督.
						switch(chrAssetNo){
						case 0:{
							// Legacy numbers 0–2 become managers 1–3 wearing the team's cloth. For
							// team 7 and manager 1 the path ends in manager_001_01_007.
							m_ChrModels[i].AB_Path = GetManagerAssetBundlePath(teamNo,1);
							m_ChrModels[i].usePurunScr = true;
							break;
						}
						case 1:{
							m_ChrModels[i].AB_Path = GetManagerAssetBundlePath(teamNo,2);
							m_ChrModels[i].usePurunScr = true;
							break;
						}
						case 2:{
							m_ChrModels[i].AB_Path = GetManagerAssetBundlePath(teamNo,3);
							m_ChrModels[i].usePurunScr = true;
							break;
						}
						// Because default shares this case, legacy numbers 5–9 also load the
						// trainer.
						default:
						case 3:{
							m_ChrModels[i].AB_Path = "UI/Dialog/Adv/ChrModel/advmodelchr_trainer";
							break;
						}
						case 4:{
							m_ChrModels[i].AB_Path = AssetBundleManager.ADV.Reporter(repoterNo);
							break;
						}
						}

						assetbundleInfo.Add(AssetBundleManager.I.GetBundleInfo(m_ChrModels[i].AB_Path));

						m_ChrModels[i].chrAnimType = ChrModelData.ChrAnimType.Adv;

					}else{
						// A card number is 10,000,000 + teamId*10,000 + playerId. For example,
						// 10,030,012 gives teamId 3 and playerId 12. The first uniform found for
						// position type 1 is used, or Id 1 if none exists.
						if(10000000 <= chrAssetNo){

							// 10,000,000 - は選手カード.
							int teamId = (chrAssetNo - 10000000) / 10000;
							int playerId = chrAssetNo - 10000000 - teamId * 10000;
							var uniformList = GetUniform(teamId, 1);

							// Taking Count before Add makes chrModelNo equal to this entry's
							// index.
							m_ChrModels[i].chrModelNo = mListChrLoadData.Count;
							mListChrLoadData.Add(
								new CharaLoadDataPlayer(
									CharaLoadDataPlayer.ModelType.Short,
									playerId,
									uniformList.Count > 0 ? uniformList[0].Id : 1,
									"sp_0001",
									"gl_0001",
									1,
									0,
									true,
									CharaLoadData.CharaAnimType.Story
								)
							);

							m_ChrModels[i].chrAnimType = ChrModelData.ChrAnimType.PlayerFP;

						}else if(5000 <= chrAssetNo && chrAssetNo < 6000){
							//5000 – 5999はマスコット.
							int subNo = chrAssetNo - 5000;

							// Mascot 0 (5000) stands for the user's team mascot.
							if(subNo == 0){
								//cloth:0はテスト用なので、ユーザーの登録チームIDを使う.
								subNo = teamNo;
							}

							m_ChrModels[i].chrModelNo = mListChrLoadData.Count;
							mListChrLoadData.Add(new ChrLdDataMas(subNo,CharaLoadData.CharaAnimType.Story));
							m_ChrModels[i].chrAnimType = ChrModelData.ChrAnimType.Mascot;

						}else if(4000 <= chrAssetNo && chrAssetNo < 5000){
							//4000 – 4999は記者.
							int subNo = chrAssetNo - 4000;

							// Reporter 0 (4000) uses the repoterNo passed to Setup.
							if(subNo == 0){
								//cloth:0はデフォの登録ID.
								subNo = repoterNo;
							}

							m_ChrModels[i].AB_Path = AssetBundleManager.ADV.Reporter(subNo);
							m_ChrModels[i].chrAnimType = ChrModelData.ChrAnimType.Adv;

						}else if(3000 <= chrAssetNo && chrAssetNo < 4000){
							//3000 – 3999は監督.
							int subNo = chrAssetNo - 3000;

							if(subNo == 0){
								m_ChrModels[i].AB_Path = "UI/Dialog/Adv/ChrModel/advmodelchr_trainer";
							}else{
								m_ChrModels[i].AB_Path = AssetBundleManager.ADV.Trainer(subNo);
							}
							m_ChrModels[i].chrAnimType = ChrModelData.ChrAnimType.Adv;

						}else if(2000 <= chrAssetNo && chrAssetNo < 3000){
							//2000 – 2999はマネージャー(マル撮り用).
							int subNo = chrAssetNo - 2000;
							// Argument order in the call below: clothNo fills the team field and
							// subNo the manager field, with cloth fixed at 1. For team 7, 2003
							// gives manager_003_01_007.
							int clothNo = teamNo;

							//500より大きいものはモブキャラ扱い.
							if(500 < subNo){
								clothNo = 1;
							}
							m_ChrModels[i].AB_Path = GetManagerAssetBundlePath(clothNo,subNo,1);
							m_ChrModels[i].chrAnimType = ChrModelData.ChrAnimType.Adv;
							m_ChrModels[i].usePurunScr = true;
						}
						// Character-manager slots leave AB_Path empty, so only asset-bundle slots
						// are added to the bundle list.
						if(m_ChrModels[i].AB_Path != string.Empty){
							assetbundleInfo.Add(AssetBundleManager.I.GetBundleInfo(m_ChrModels[i].AB_Path));
						}
					}
				}
			}

			//読み込むキャラいるなら.
			if(0 < mListChrLoadData.Count){
				// Loads the models into a temporary root under ChrModelRoot with group 0, the same
				// group SetupLoadedChrModel reads. SetupLoadedChrModel runs whatever onSuccess
				// reports.
				ChrModelManager.I.LoadCollectAppend(mListChrLoadData,()=>{
					var root = new GameObject("ChrModelTmp");
					ChrModelRoot.SetChild(root, false);

					//読み込み.
					ChrModelManager.I.LoadModels((bool onSuccess)=>{
						//読み込み終わったタイミングでモデルを並び替えて表示.
						SetupLoadedChrModel();
					},root,mListChrLoadData,0);
				});
			}

			string clubHouseBundlePath = string.Empty;
			// Clubhouse bundles with no info are skipped, which is why SetupLoaded checks
			// ContainsKey. All collected bundles, characters and clubhouses, then load in one
			// batch that calls SetupLoaded.
			if (clubPaths != null && clubPaths.Length > 0)
			{
				for (int i = 0; i < clubPaths.Length; i++)
				{
					clubHouseBundlePath = "Quest/Clubhouse/" + clubPaths[i];
					var info = AssetBundleManager.I.GetBundleInfo(clubHouseBundlePath);
					if (info != null)
						assetbundleInfo.Add(info);
				}
			}
			
			//まとめて読み込み.
			AssetBundleManager.I.LoadCollectAppend(assetbundleInfo, SetupLoaded,false);
		}

		/// <summary>
		/// For each slot with an AB_Path, creates the first object in that bundle, puts it on the
		/// slot's layer, and parents it under ChrModelRoot at a fixed start pose. It then builds
		/// the clubhouse from the loaded bundles, or from Resources when clubPaths is null.
		/// </summary>
		public void SetupLoaded(BundlePointers ptrs)
		{
			//ここはアセットバンドルのキャラのセットアップ.
			for(int i = 0;i < 6;i++){
				//アセットバンドルのロード.
				if(m_ChrModels[i].AB_Path != string.Empty){
					// The first object returned by LoadAll is taken to be the character prefab and
					// is cast to GameObject.
					UnityEngine.Object[] ldOBjs = ptrs.results[m_ChrModels[i].AB_Path].LoadAll();
					m_ChrModels[i].ChrGO = (GameObject)GameObject.Instantiate(ldOBjs[0]);
					ResetAssetBundleChrShader(m_ChrModels[i].ChrGO);

					m_ChrModels[i].ChrGO.name = "CHR_" + i;
					m_ChrModels[i].ChrGO.transform.SetLayerNo(CameraLayers[i]);
					m_ChrModels[i].ChrGO.transform.SetParent(ChrModelRoot.transform);
					m_ChrModels[i].ChrGO.transform.localPosition = new Vector3(0,-1.25f,4.09f);
					// The 180 yaw holds only until the first Update, which overwrites y with
					// NowLocalYAngle.
					m_ChrModels[i].ChrGO.transform.localEulerAngles = new Vector3(0,180,0);
				}
			}

			string clubHouseBundlePath = string.Empty;
			if (clubPaths != null && clubPaths.Length > 0)
			{
				for (int i = 0; i < clubPaths.Length; i++)
				{
					clubHouseBundlePath = "Quest/Clubhouse/" + clubPaths[i];
					if (ptrs.results.ContainsKey(clubHouseBundlePath))
					{
						UnityEngine.Object[] ldOBjs1 = ptrs.results[clubHouseBundlePath].LoadAll();
						GameObject clubHouse = (GameObject)GameObject.Instantiate(ldOBjs1[0]);
						// Accessing .material gives each renderer its own material instance. Its
						// shader is then replaced by the one Shader.Find returns for the same
						// name.
						foreach (Renderer item in clubHouse.GetComponentsInChildren<Renderer>())
						{
							item.material.shader = Shader.Find(item.material.shader.name);
						}
						// Layer 0 keeps the clubhouse apart from the per-slot character layers.
						clubHouse.transform.SetLayerNo(0);
						clubHouse.transform.SetParent(this.ClubroomRoot.transform);
						clubHouse.transform.localPosition = Vector3.zero;
						clubHouse.transform.localEulerAngles = Vector3.zero;
						clubHouse.transform.localScale = Vector3.one;
					}
				}
			}
			else
			{
				GameObject clubHouse = GameObject.Instantiate(Resources.Load<GameObject>("Clubhouse/clubhouse_00"));
				clubHouse.transform.SetLayerNo(0);
				clubHouse.transform.SetParent(this.ClubroomRoot.transform);
				clubHouse.transform.localPosition = Vector3.zero;
				clubHouse.transform.localEulerAngles = Vector3.zero;
				clubHouse.transform.localScale = Vector3.one;
			}
		}

		/// <summary>
		/// For each slot with a chrModelNo, fetches the loaded model from group 0 and sets it up
		/// like the asset-bundle models. It also adds DummyChrAnim, so the model has receivers
		/// named OnMotionEnd and OnAction for animation events sent to it.
		/// </summary>
		public void SetupLoadedChrModel()
		{
			for(int i = 0;i < 6;i++){
				if(m_ChrModels[i].chrModelNo != -1){
					m_ChrModels[i].ChrGO = ChrModelManager.I.GetModel(0,m_ChrModels[i].chrModelNo);
					m_ChrModels[i].ChrGO.AddComponent<DummyChrAnim>();

					m_ChrModels[i].ChrGO.name = "CHR_" + i;
					m_ChrModels[i].ChrGO.transform.SetLayerNo(CameraLayers[i]);
					m_ChrModels[i].ChrGO.transform.SetParent(ChrModelRoot.transform);

					//マスコットだけサイズ調整.
					if(m_ChrModels[i].chrAnimType == ChrModelData.ChrAnimType.Mascot){
						// Only mascots are scaled down, to 0.86 on every axis.
						m_ChrModels[i].ChrGO.transform.localScale = new Vector3(0.86f,0.86f,0.86f);
					}

					m_ChrModels[i].ChrGO.transform.localPosition = new Vector3(0,-1.25f,4.09f);
					m_ChrModels[i].ChrGO.transform.localEulerAngles = new Vector3(0,180,0);
				}
			}
		}


		public class DummyChrAnim : MonoBehaviour {
			private void OnMotionEnd(string name)
			{

			}
			private void OnAction(int no)
			{
			}
		}

		/// <summary>
		/// Per-slot state shared by Setup, the load callbacks, SetChr and Update.
		/// </summary>
		public class ChrModelData
		{
			/// <summary>
			/// NOT_INIT until the first SetChr. SetChr uses it to snap the first placement instead
			/// of easing.
			/// </summary>
			public UI_AdvDialog.DISPCHRPOSITION DispPosition = UI_AdvDialog.DISPCHRPOSITION.NOT_INIT;

			//モデルのコンポーネント.
			public enum ChrAnimType
			{
				/// <summary>
				/// SetMotion does not use these numbers. It adds its own offsets: 0 for Adv and
				/// PlayerFP, 10000 for PlayerGK and 20000 for Mascot.
				/// </summary>
				Adv = -1,
				PlayerFP = 0,
				PlayerGK = 1,
				Mascot = 2,
			}
			/// <summary>
			/// Empty means this slot is not an asset-bundle model, and SetupLoaded skips it.
			/// </summary>
			public string AB_Path = string.Empty;
			public GameObject ChrGO = null;
			public UI_AdvEmotion EmotionScr = null;
			/// <summary>
			/// Always the slot index. It picks the slot's entry in CameraLayers.
			/// </summary>
			public int DispCameraNo = 0;

			public Vector3 NowLocalPosition;
			public float NowLocalYAngle = 0.0f;
			public float TargetLocalYAngle = 0.0f;
			public float TargetAlpha = 1.0f;

			public Vector3 OldLocalPosition;
			public float OldAlpha;
			/// <summary>
			/// Progress values in the 0–1 range. Starting at 1 means the slot is at rest.
			/// </summary>
			public float Position_LeapP = 1.0f;
			public float Alpha_LeapP = 1.0f;
			//新しいモデルの場合.
			public int chrModelNo = -1;
			/// <summary>
			/// Multiplies position progress only. SetChr sets it back to 1 each line unless a ":s"
			/// suffix is given.
			/// </summary>
			public float chrMoveSpeed = 1f;

			//アニメーション方式.
			public ChrAnimType chrAnimType;

			//プルン演出スクリプトの有無.
			public bool usePurunScr;
		}

		/// <summary>
		/// True only when go is one of the slots' models and that slot uses Adv animation.
		/// Player-card and mascot models return false.
		/// </summary>
		public bool IsTalkable(GameObject go)
		{
			for (int i = 0; i < 6; i++)
			{
				ChrModelData m = m_ChrModels[i];
				if (m == null)
					continue;
				if (m.ChrGO == null)
					continue;
				if (!m.ChrGO.Equals(go))	
					continue;

				if (m.chrAnimType == ChrModelData.ChrAnimType.Adv)
					return true;
			}
			return false;
		}

		//適宜キャラモデルを設定する.
		public GameObject SetChr(ScenarioDataModelAbstract.Param currData)
		{
			//各キャラ座標の保存.
			string[] listPosition = new string[6] {
				currData.APos
				,currData.BPos
				,currData.CPos
				,currData.DPos
				,currData.EPos
				,currData.FPos
			};
			// Each slot's position and angle tokens are read from the current script line.
			string[] listAngleY = new string[6] {
				currData.AAng
				,currData.BAng
				,currData.CAng
				,currData.DAng
				,currData.EAng
				,currData.FAng
			};

			// Token grammar: an optional leading '!', a position name, then an optional
			// ":s<number>". For example, "!L2:s5" gives fade=true, pos "l2" and speed 0.5. Unknown
			// names fall back to C.
			for(int i = 0;i < 6;i++){
				bool isInit = m_ChrModels[i].DispPosition == UI_AdvDialog.DISPCHRPOSITION.NOT_INIT ? true : false;
				string pos = listPosition[i].ToLower();
				bool isFade = false;
				// '!' sets progress straight to 1, so on the next Update the slot jumps to its new
				// position and alpha.
				if(pos.Length > 0 && pos[0] == '!'){
					pos = pos.Substring(1);
					isFade = true;
				}
				//移動スピードの調整.
				m_ChrModels[i].chrMoveSpeed = 1;
				// IndexOf > 0 needs at least one character before ":s". The number is scaled by
				// 0.1, so ":s20" gives speed 2 and the move takes 0.25 s. Text that is not a
				// number makes float.Parse throw FormatException.
				if(pos.IndexOf(":s") > 0){
					var subArray = pos.Split(new string[]{":s"},System.StringSplitOptions.None);
					float moveSpeed = float.Parse(subArray[1], CultureInfo.InvariantCulture) * 0.1f;
					m_ChrModels[i].chrMoveSpeed = moveSpeed;
					pos = subArray[0];
				}

				//変換.
				UI_AdvDialog.DISPCHRPOSITION ps;
				if(m_PosStringDic.ContainsKey(pos)){
					ps = m_PosStringDic[pos];
				}else{
					ps = UI_AdvDialog.DISPCHRPOSITION.C;
				}

				//適用.
				if(isInit && m_ChrModels[i].ChrGO != null){
					float alpha = 0;
					var targetPos = GetDispPosition_for2d(out alpha,ps);
					mMasterScr.SetChrRT_Position(i,targetPos);

					//モデルの位置やアルファの直接反映.
					m_ChrModels[i].NowLocalPosition = targetPos;

					m_ChrModels[i].TargetAlpha = alpha;
					Color alphaC = mMasterScr.GetChrRT_Color(i);
					alphaC.a = alpha;
					mMasterScr.SetChrRT_Color(i,alphaC);
				}

				m_ChrModels[i].DispPosition = ps;
				// The snapshot is taken from the current state, so a new move starts from wherever
				// the slot is now, even in the middle of a transition.
				m_ChrModels[i].OldLocalPosition = m_ChrModels[i].NowLocalPosition;
				m_ChrModels[i].OldAlpha = mMasterScr.GetChrRT_Color(i).a;

				//前と違くてフェードが効いてるならそのまま.
				if(isFade){
					m_ChrModels[i].Position_LeapP = 1.0f;
					m_ChrModels[i].Alpha_LeapP = 1.0f;
				}else{
					// Zero restarts the ease. At default speed, position and alpha arrive after
					// 0.5 s.
					m_ChrModels[i].Position_LeapP = 0.0f;
					m_ChrModels[i].Alpha_LeapP = 0.0f;
				}

				UI_AdvDialog.DISPCHRYANGLE angY;
				if(m_AngStringDic.ContainsKey(listAngleY[i].ToLower())){
					angY = m_AngStringDic[listAngleY[i].ToLower()];
				}else{
					angY = UI_AdvDialog.DISPCHRYANGLE.C;
				}
				// The first line snaps the yaw. Later lines leave Update to ease toward the new
				// target.
				m_ChrModels[i].TargetLocalYAngle = (int)angY;
				if(isInit){
					m_ChrModels[i].NowLocalYAngle = m_ChrModels[i].TargetLocalYAngle;
				}
			}

			//誰しゃべってるかな.
			GameObject retGo = null;
			// The match is case-sensitive and only lowercase "a" to "f" pick a slot. Any other
			// value, or a slot without a model, returns null.
			if(currData.TalkChr == "a"){
				retGo = m_ChrModels[0].ChrGO;
			}else if(currData.TalkChr == "b"){
				retGo = m_ChrModels[1].ChrGO;
			}else if(currData.TalkChr == "c"){
				retGo = m_ChrModels[2].ChrGO;
			}else if(currData.TalkChr == "d"){
				retGo = m_ChrModels[3].ChrGO;
			}else if(currData.TalkChr == "e"){
				retGo = m_ChrModels[4].ChrGO;
			}else if(currData.TalkChr == "f"){
				retGo = m_ChrModels[5].ChrGO;
			}

			//アニメ設定.
			int[] listAnimParam = new int[6] {
				currData.AAnm
				,currData.BAnm
				,currData.CAnm
				,currData.DAnm
				,currData.EAnm
				,currData.FAnm
			};
			// Animations are applied only to slots whose model has loaded.
			for(int i = 0;i < 6;i++){
				if(m_ChrModels[i].ChrGO != null){
					SetMotion(m_ChrModels[i].ChrGO, m_ChrModels[i].chrAnimType,listAnimParam[i]);
				}
			}

			return retGo;
		}

		/// <summary>
		/// Writes the Animator's AnimNo with a per-type offset; for example, mascot motion 3
		/// becomes 20003. A negative animNo leaves AnimNo alone. Adv models have IsMouthAnim turned
		/// off on every call, and a model without an Animator is skipped.
		/// </summary>
		private void SetMotion(GameObject chrModelGo,ChrModelData.ChrAnimType type,int animNo)
		{
			var anim = chrModelGo.GetComponent<Animator>();
			if(anim == null){
				return;
			}

			switch(type){
			case ChrModelData.ChrAnimType.Adv:{
				if(0 <= animNo){
					anim.SetInteger("AnimNo", animNo);
					StartCoroutine(ResetAnimNoProc(anim));
				}
				break;
			}
			case ChrModelData.ChrAnimType.PlayerFP:{
				if(0 <= animNo){
					anim.SetInteger("AnimNo", animNo);
					StartCoroutine(ResetAnimNoProc(anim));
				}
				break;
			}
			case ChrModelData.ChrAnimType.PlayerGK:{
				if(0 <= animNo){
					anim.SetInteger("AnimNo", animNo + 10000);
					StartCoroutine(ResetAnimNoProc(anim));
				}
				break;
			}
			case ChrModelData.ChrAnimType.Mascot:{
				if(0 <= animNo){
					anim.SetInteger("AnimNo", animNo + 20000);
					StartCoroutine(ResetAnimNoProc(anim));
				}
				break;
			}
			}

			if(type == ChrModelData.ChrAnimType.Adv){
				anim.SetBool("IsMouthAnim",false);
			}
		}
		/// <summary>
		/// Waits five frames, then writes -1, so any AnimNo value stays set for only five frames.
		/// The null check covers an Animator destroyed while waiting.
		/// </summary>
		private IEnumerator  ResetAnimNoProc(Animator anim){
			yield return null;
			yield return null;
			yield return null;
			yield return null;
			yield return null;

			if(anim != null){
				anim.SetInteger("AnimNo", -1);
			}
		}

		/// <summary>
		/// Gives an image position with base y 13: L2/R2 at x ±160, L3/R3 at ±240, NOT and
		/// SIDE_L/SIDE_R at ±270 with alpha 0, and anything else at x 0 with alpha 1.
		/// </summary>
		private Vector3 GetDispPosition_for2d(out float outAlpha,UI_AdvDialog.DISPCHRPOSITION pos){
			outAlpha = 1.0f;

			Vector3 v;
			v.y = 13f;
			v.z = 0;

			switch(pos){
			case UI_AdvDialog.DISPCHRPOSITION.NOT:{
				v.x = -270f;
				outAlpha = 0.0f;
				break;
			}

			case UI_AdvDialog.DISPCHRPOSITION.L2:
			case UI_AdvDialog.DISPCHRPOSITION.LOW_L2:{
				v.x = -160f;
				break;
			}

			case UI_AdvDialog.DISPCHRPOSITION.R2:
			case UI_AdvDialog.DISPCHRPOSITION.LOW_R2:{
				v.x = 160f;
				break;
			}

			case UI_AdvDialog.DISPCHRPOSITION.L3:
			case UI_AdvDialog.DISPCHRPOSITION.LOW_L3:{
				v.x = -240f;
				break;
			}

			case UI_AdvDialog.DISPCHRPOSITION.R3:
			case UI_AdvDialog.DISPCHRPOSITION.LOW_R3:{
				v.x = 240f;
				break;
			}

			case UI_AdvDialog.DISPCHRPOSITION.SIDE_L:{
				v.x = -270f;
				outAlpha = 0.0f;
				break;
			}

			case UI_AdvDialog.DISPCHRPOSITION.SIDE_R:{
				v.x = 270f;
				outAlpha = 0.0f;
				break;
			}

			default:{
				v.x = 0f;
				break;
			}
			}

			// LOW variants keep their column x but drop y by 440 and get alpha 0. For example,
			// LOW_R2 gives (160, -427, 0).
			switch(pos){
			case UI_AdvDialog.DISPCHRPOSITION.LOW_C:
			case UI_AdvDialog.DISPCHRPOSITION.LOW_L2:
			case UI_AdvDialog.DISPCHRPOSITION.LOW_R2:
			case UI_AdvDialog.DISPCHRPOSITION.LOW_L3:
			case UI_AdvDialog.DISPCHRPOSITION.LOW_R3:
			{
				outAlpha = 0.0f;
				v.y -= 440f;
				break;
			}
			}
			return v;
		}

		/// <summary>
		/// Searches the six slots by reference and returns null when none matches. Passing null
		/// returns the first slot that has no model.
		/// </summary>
		public ChrModelData GetChrModelData(GameObject chrGo){
			foreach(var chrModel in m_ChrModels){

				if(chrModel.ChrGO == chrGo){
					return chrModel;
				}
			}
			return null;
		}

		/// <summary>
		/// Returns the first camera whose culling mask has the slot's layer bit set; slot 3 uses
		/// layer 20, which is mask bit 1&lt;&lt;20. Returns null when the object is not a slot
		/// model or no camera matches.
		/// </summary>
		public Camera GetCamera_ChrDisp(GameObject chrGo){
			var chrData =  GetChrModelData (chrGo);
			if (chrData != null) {
				foreach (var go in ChrCamera) {
					Camera cm = go.GetComponent<Camera> ();
					if (cm != null) {
						if ((cm.cullingMask & (1 << CameraLayers [chrData.DispCameraNo])) != 0) {
							return cm;
						}
					}
				}
			} 
			return null;
		}

		/// <summary>
		/// Moves the projection's center terms so the camera centers on the character's negated
		/// image position. ResetProjectionMatrix runs first so the shifts don't pile up. The x term
		/// is scaled by 1.418951 divided by the aspect. A non-null camera implies chrData is
		/// non-null.
		/// </summary>
		private void SetCameraCenterPos(GameObject chrGo){
			var chrData = GetChrModelData (chrGo);
			Camera cam = GetCamera_ChrDisp (chrGo);

			Vector3 targetPosition = default(Vector3);

			if (cam != null) {
				targetPosition.x = chrData.NowLocalPosition.x * -1;
				targetPosition.y = chrData.NowLocalPosition.y * -1;
				cam.ResetProjectionMatrix();
				var xx = cam.projectionMatrix;
				xx[0,2] = targetPosition.x * (1.418951f / cam.aspect);
				xx[1,2] = targetPosition.y;
				cam.projectionMatrix = xx;
			}
		}

		/// <summary>
		/// Releases only the character-manager models listed in mListChrLoadData.
		/// </summary>
		public void UnloadChrModel(){
			if(mListChrLoadData != null && 0 < mListChrLoadData.Count){
				ChrModelManager.I.UnloadCharacter(mListChrLoadData);
			}
		}

		/// <summary>
		/// Manager number is zero-padded to three digits, cloth to two and team to three. For
		/// example, (7, 2) gives advmodelchr_manager_002_01_007.
		/// </summary>
		public static string GetManagerAssetBundlePath(int teamNo, int managerNo, int clothNo = 1)
		{
			return string.Format("UI/Dialog/Adv/ChrModel/advmodelchr_manager_{0}_{1}_{2}",managerNo.ToString("d3"),clothNo.ToString("d2"),teamNo.ToString("d3"));
		}

		public static void ResetAssetBundleChrShader(GameObject go)
		{
		}
	}
}
