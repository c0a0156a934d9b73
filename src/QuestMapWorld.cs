/*
 * Builds and runs an interactive world quest map. Init queues the character and seven asset
 * bundles (map, clouds, three icon kinds, grid, ball). Once they load, it sorts the world nodes by
 * id, then builds the map, icons, emblems and tappable grid areas, and places the character at the
 * current node. It then fades the clouds out and shows the model UI before it turns input on.
 * Update does nothing until that UI sequence sets mIsInit. After that it drives a small phase
 * machine: Wait reads taps, drags and pinches, and InAreaMap moves the camera to the character,
 * fades out and reports the current node through onSelectStage. mNodeIndex is an index into the
 * sorted node list, and areas, icons and emblems carry the same index.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Soccer.Common;
using UnityEngine;

using Soccer.UI;
using Soccer.UI.Tutorial;
using Soccer.UIScene;
using DG.Tweening;
using Soccer;

public class QuestMapWorld : MonoBehaviour
{
	/// <summary>
	/// Invoked once the fade-out to black completes in PhaseInAreaMap, with the node at mNodeIndex,
	/// and only while that index is within the list.
	/// </summary>
	public System.Action<Soccer.UIScene.QuestWorldNodeData> onSelectStage;
	/// <summary>
	/// Receives a team id and, in every call here, false; fired after Init, on an area tap outside
	/// the tutorial quest, during the first-new sequence and when the character is sent to another
	/// node.
	/// </summary>
	public System.Action<int, bool> onPreSelectStage;

	/// <summary>
	/// Used for tap-driven and ForcusTarget runs; the first-new opening run uses 10 instead.
	/// </summary>
	private static readonly float PLAYER_RUN_SPEED = 20f;

	/// <summary>
	/// Update handles Wait and InAreaMap each frame; the FirstNew case does nothing in Update.
	/// </summary>
	private enum Phase : int
	{
		Wait,
		FirstNew,
		InAreaMap,
		Num,
	}

	/// <summary>
	/// Parent of every spawned map object, so DestroyMapObject can clear them all by destroying its
	/// children.
	/// </summary>
	private Transform mMapParent;
	private QuestMapCamera mMapCamera;

	/// <summary>
	/// Stays false until the model UI sequence finishes, so Update skips all phase work during
	/// loading and the opening effects.
	/// </summary>
	private bool mIsInit;
	
	/// <summary>
	/// Index into the id-sorted mQuestWorldNodes, not into the list passed to Init; areas, icons
	/// and emblems are matched by their Index against this value.
	/// </summary>
	private int mNodeIndex;
	/// <summary>
	/// Gates only PhaseWait input handling; the UIFade input lock is a separate switch.
	/// </summary>
	private bool mInputEnable;

	/// <summary>
	/// Assigned only to the map child named "ocean_poly".
	/// </summary>
	[SerializeField]
	private Material mWaterBasicMaterial;

	/// <summary>
	/// Handed to every icon, emblem and area on Init.
	/// </summary>
	[SerializeField]
	private RuntimeAnimatorController mItemAnim;

	private List<Soccer.UIScene.QuestWorldNodeData> mQuestWorldNodes = new List<Soccer.UIScene.QuestWorldNodeData>();
	/// <summary>
	/// Only nodes that are not Unchallenged get an area, so list position and node index can
	/// differ; look areas up by Index.
	/// </summary>
	private List<QuestMapArea> mQuestMapAreas = new List<QuestMapArea>();
	/// <summary>
	/// Filled only for New, Clear and Complete nodes.
	/// </summary>
	private List<QuestMapIcon> mQuestMapIcons = new List<QuestMapIcon>();
	/// <summary>
	/// One entry per node that is not Unchallenged.
	/// </summary>
	private List<QuestMapIcon> mQuestMapEmblems = new List<QuestMapIcon>();

	private QuestMapInput mInput = new QuestMapInput();

	[SerializeField]
	private Ease cloudEaseType;
	/// <summary>
	/// Set in CreateMap; stays unset if the map or cloud asset was missing.
	/// </summary>
	private GameObject mCloudObj;

	/// <summary>
	/// Looks up the map root and camera rig by child name, so both children must exist under this
	/// object.
	/// </summary>
	private void Awake()
	{
		mMapParent = transform.FindChild("Map");
		mMapCamera = this.GetFindChildComponent<QuestMapCamera>("CameraLockAt");

		if (mMapCamera)
		{
			mMapCamera.Init(80f, 80f, 80f, 80f, -50f, -30f); // 中心点x=0、中心点z=0、汎用的に 深い角度で自由に動かせる範囲; 端にいっても25fくらいは残す; 縦-50度、横-30度ずらして表示
		}

		SetPhase(Phase.Wait);

		// While the tutorial runs, PhaseWait processes taps but skips drag, inertia and pinch.
		mIsDragCamera = TutorialProgress.IsTutorial();
	}

	private void OnDestroy()
	{
		// Destroys material instances and map children before the shared New model is released.
		DestroyMapObject();
		
		if (Singleton<ModelUIManager>.IsValid())
			Singleton<ModelUIManager>.I.ReleaseObject(ModelUIManager.ModelType.New);
	}

	/// <summary>
	/// Toggles only the first Camera found among children; the map objects stay active.
	/// </summary>
	public void SetVisible(bool isShow)
	{
		GetComponentInChildren<Camera>().enabled = isShow;
	}
	
	private void Update()
	{
		if (!mIsInit)
		{
			return;
		}

		switch (mPhase)
		{
		case Phase.Wait:
			PhaseWait();
			break;
		case Phase.FirstNew:
			break;
		case Phase.InAreaMap:
			PhaseInAreaMap();
			break;
		}
	}

	/// <summary>
	/// Resets the sub-step and timer so every phase begins again at step 0.
	/// </summary>
	private void SetPhase(Phase phase)
	{
		mPhase = phase;
		mPhase1 = 0;
		mPhaseTimer = 0f;
	}

	/// <summary>
	/// Step 0 issues the whole camera, fade and select sequence once, then moves mPhase1 to 1,
	/// which no case handles, so the phase idles until SetPhase is called again.
	/// </summary>
	private void PhaseInAreaMap()
	{
		switch (mPhase1)
		{
		case 0:
			
			Singleton<UIManager>.I.UIFade.SetInputOff();

			mMapCamera.MoveTargetLerp(mQuestMapChr.gameObject.transform.position, () =>
			{

				Singleton<UIManager>.I.UIFade.SetInputOn();
				
				// ◆ ここにエリアマップに移った時の挙動を記述
				mMapCamera.setInAreaMap();
				
				// 消えるタイミング
				Singleton<UIManager>.I.UIFade.FadeColorValue = Color.black;
				Singleton<UIManager>.I.UIFade.Out(() =>
				{
					
					// A range guard: an index of -1, or one at or past Count, fades back in
					// instead of selecting a stage.
					if(mNodeIndex >= mQuestWorldNodes.Count || -1>=mNodeIndex){
						// TOWNで何かトラブルなどでFadeOutしてしまった時用の対策処理
						Singleton<UIManager>.I.UIFade.In();
					}else{
						Soccer.Common.Util.Action.Call<Soccer.UIScene.QuestWorldNodeData>(onSelectStage, mQuestWorldNodes[mNodeIndex]);
					}
					

					// フェードインは直接移動したExQuestにかけたい為、CountryMenuで行います
				}, 0.5f);
			});

			// Advancing here stops the next frame from restarting the camera move and fade.
			mPhase1++;
			break;
		}
	}

	/// <summary>
	/// Opening sequence for a newly opened world, each step waiting on its callback flag polled
	/// once per frame: the camera goes to the emblem, the emblem and icon pop from scale 0 to 1
	/// with OutBack over 0.5 s, the icon animator is switched back on, and the New model UI is
	/// shown. Then the character runs to the node, shakes hands, and the camera returns to it
	/// before InAreaMap begins.
	/// </summary>
	private IEnumerator CoPhaseFirstNew(GameObject emblem, GameObject icon)
	{
		// 初回はエンブレムのみ
		Singleton<UIManager>.I.UIFade.SetInputOff();

		
		// Takes the first New node in id order; with none, the phase returns to Wait and no
		// animation plays.
		Soccer.UIScene.QuestWorldNodeData node = mQuestWorldNodes.Find((Soccer.UIScene.QuestWorldNodeData m) => m.progress == Soccer.UIScene.QuestWorldNodeData.Progress.New);
		if(emblem != null && icon != null){
			emblem.transform.localScale = Vector3.zero;
			icon.transform.localScale = Vector3.zero;
		}

		if (null == node)
		{
			SetPhase(Phase.Wait);
			yield break;
		}

		bool isWait = true;
		mMapCamera.MoveTargetLerp(emblem.transform.position, () =>
		{
			isWait = false;
		});
		while (isWait) yield return null;

		if(emblem != null && icon != null){
			isWait = true;
			icon.transform.DOScale(1.0f, 0.5f).SetEase(Ease.OutBack);
			emblem.transform.DOScale(1.0f, 0.5f).SetEase(Ease.OutBack).OnComplete(
				() =>{
	                icon.GetComponent<Animator>().enabled = true;
					isWait = false;
				}
			);
			while (isWait) yield return null;
		}

		isWait = true;
		Singleton<SoundUtil>.I.CallSE(9);
		Singleton<ModelUIManager>.I.RequestShow(ModelUIManager.ModelType.New, 0f, 8f, true, () =>
		{
			isWait = false;
		});
		while (isWait) yield return null;

		// 右上の黒板表示
		Soccer.Common.Util.Action.Call<int, bool>(this.onPreSelectStage, node.teamId, false);

		// 初回位置
		isWait = true;
		// Camera following is off during the scripted run and restored once the character arrives.
		mQuestMapChr.followCamera = false;
		mQuestMapChr.RequestRunVec2(node.position, 10f, () =>
		{
			isWait = false;
		});
		while (isWait) yield return null;
		mQuestMapChr.followCamera = true;

		mQuestMapChr.RequestShakeHand(node.position);
		// RequestShakeHand is asynchronous; the loop polls until the character's action state
		// returns to Wait.
		while(mQuestMapChr.GetFhaseAction() != QuestMapChr.PhaseAction.Wait){ yield return null; }

		// Clears any object target so MoveTargetLerp alone drives the camera back to the
		// character.
		mMapCamera.SetObjectTarget(false, null);
		mMapCamera.MoveTargetLerp(mQuestMapChr.gameObject.transform.position, () =>
		{
			// IndexOf on the sorted list yields the same index the areas, icons and emblems were
			// built with.
			SetNodeIndex(mQuestWorldNodes.IndexOf(node));

			SetPhase(Phase.InAreaMap);
			InputEnable();
			Singleton<UIManager>.I.UIFade.SetInputOn();
		});
	}

	/// <summary>
	/// Input is reset on every frame it is disabled, and once more when step 0 runs, so touches
	/// made while locked are dropped rather than replayed. Step 1 then reads input every frame, and
	/// taps are handled even in the tutorial.
	/// </summary>
	private void PhaseWait()
	{
		if (false == mInputEnable)
		{
			mInput.Reset();
			return;
		}

		switch (mPhase1)
		{
		case 0:
			mInput.Reset();
			mPhase1++;
			break;
		case 1:
			mInput.Update();
			UpdateInputTap();
			
			if(!mIsDragCamera){
				UpdateInputDrag();
				UpdateSmooth();
				UpdateInputPinch();
			}
			break;
		}
	}

	// ワールドマップ演出始める前に作る
	public void Init(List<Soccer.UIScene.QuestWorldNodeData> world_list, int teamId, int portalId, PersonCustomModel.Param person, int openNewWorld, System.Action<bool> onComplete, List<ModelUIManager.ModelType> models)
	{ 
		// Disables input and clears any previous map before loading. Everything else runs in the
		// LoadCollectLoad callback, and onComplete(true) is called there right after building,
		// before the cloud fade and model UI finish.
		InputDisable();
		
		DestroyMapObject();
		
		
		// リソースロード（地面、クラウド、再生）
		Singleton<AssetBundleManager>.I.LoadCollectInit();
		AppendChrAssetBundle(person);
		var ptrs_request = new List<BundleInfoModel.Param>();
		var mapPath = AssetBundleManager.Quest.WorldMap(portalId);
		var cloudPath = AssetBundleManager.Quest.WorldCloud(portalId);
		ptrs_request.Add(AssetBundleManager.I.GetBundleInfo(mapPath));
		ptrs_request.Add(AssetBundleManager.I.GetBundleInfo(cloudPath));
		var clearPath = ResourceInfo.QuestMap.CreateIconCleared().path ;
		var completePath = ResourceInfo.QuestMap.CreateIconComplete().path ;
		var newPath = ResourceInfo.QuestMap.CreateIconNew().path ;
		ptrs_request.Add(AssetBundleManager.I.GetBundleInfo(clearPath));
		ptrs_request.Add(AssetBundleManager.I.GetBundleInfo(completePath));
		ptrs_request.Add(AssetBundleManager.I.GetBundleInfo(newPath));
		var gridPath = ResourceInfo.QuestMap.CreateGridWorld(portalId).path;
		ptrs_request.Add(AssetBundleManager.I.GetBundleInfo(gridPath));
		int id = 1;
		var ballPath = ResourceInfo.InGame.Core.CreateBallRenderer(id).path;
		ptrs_request.Add(AssetBundleManager.I.GetBundleInfo(ballPath));
		// The append callback is empty; results are read from the LoadCollectLoad callback below.
		AssetBundleManager.I.LoadCollectAppend(ptrs_request, ptrs =>
		{ });

		AssetBundleManager.I.LoadCollectLoad((ptrs) =>
		{
			// The load can finish after this component is destroyed; Unity's overloaded == makes a
			// destroyed object compare equal to null, so the callback exits.
			if(this == null || this.gameObject == null) return;

			GameObject worldMap = null;
			GameObject cloudObj = null;
			GameObject gridWorld = null;
			GameObject clearObj = null;
			GameObject compObj = null;
			GameObject newObj = null;
			GameObject ballModel = null;
            // Each result is matched to its path and yields its first loaded asset; a path with no
            // result leaves its variable null.
            foreach (var item in ptrs.results)
			{
                if (mapPath == item.Key)
				{
                    worldMap = (GameObject)item.Value.LoadAll(null)[0];
                    continue;
                }
                
                if (cloudPath == item.Key)
				{
                    cloudObj = (GameObject)item.Value.LoadAll(null)[0];
                    continue;
                }

                if (clearPath == item.Key)
				{
					clearObj = (GameObject)item.Value.LoadAll(null)[0];
					// Shader.Find by name rebinds each renderer's shared material to the runtime
					// shader of the same name; the map and cloud shaders are instead set in
					// CreateMap.
					foreach (var a in clearObj.GetComponentsInChildren<Renderer>(true))
						a.sharedMaterial.shader = Shader.Find(a.sharedMaterial.shader.name);
                    continue;
                }
                
                if (completePath == item.Key)
				{
					compObj = (GameObject)item.Value.LoadAll(null)[0];
					foreach (var a in compObj.GetComponentsInChildren<Renderer>(true))
						a.sharedMaterial.shader = Shader.Find(a.sharedMaterial.shader.name);
                    continue;
                }
                
                if (newPath == item.Key)
				{
					newObj = (GameObject)item.Value.LoadAll(null)[0];
					foreach (var a in newObj.GetComponentsInChildren<Renderer>(true))
						a.sharedMaterial.shader = Shader.Find(a.sharedMaterial.shader.name);
                    continue;
                }

                if (gridPath == item.Key)
				{
					gridWorld = (GameObject)item.Value.LoadAll(null)[0];
					foreach (var a in gridWorld.GetComponentsInChildren<Renderer>(true))
						a.sharedMaterial.shader = Shader.Find(a.sharedMaterial.shader.name);
                    continue;
                }

                if (ballPath == item.Key)
				{
					ballModel = (GameObject)item.Value.LoadAll(null)[0];
					foreach (var a in ballModel.GetComponentsInChildren<Renderer>(true))
						a.sharedMaterial.shader = Shader.Find(a.sharedMaterial.shader.name);
                    continue;
                }
            }

			// 前処理
			int idx = -1;
			int teamIdx = 0;
			// idx is the first node with the requested team, and teamIdx is the last
			// non-Unchallenged node seen up to that point. Example: progress [Clear, New,
			// Unchallenged] with no matching team gives idx -1, so idx falls back to 1.
			for(int i = 0; i < world_list.Count; i++){
				if(world_list[i].progress != Soccer.UIScene.QuestWorldNodeData.Progress.Unchallenged){
					teamIdx = i;
				}
				if(world_list[i].teamId == teamId){
					idx = i;
					break;
				}
			}
			// ワールドの一番最初じゃなければ開放済みのワールドIDに設定
			if(idx <0){
				idx = teamIdx;
			}
			// This call runs before any areas, icons or emblems exist, so it only stores the
			// index; the second call after they are built applies the animator states.
			// Nodes are re-sorted by id here; idx was found in world_list order, so it is mapped
			// to the same node's position in the sorted list.
			CreateQuestWorldNode(world_list);
			SetNodeIndex(world_list.Count > 0 ? mQuestWorldNodes.IndexOf(world_list[idx]) : idx);
			CreateMap(worldMap, cloudObj);
			// Returns the New icon only when openNewWorld is 1, otherwise null; with several New
			// nodes, the last one in id order is returned.
			GameObject icon = CreateIcon(newObj, clearObj, compObj, (openNewWorld == 1));
			GameObject emblemAnim = CreateEmblem((openNewWorld == 1));
			SetNodeIndex(mNodeIndex);
			// Builds the QuestMapArea objects that OnMapTap raycasts against.
			CreateGrid(gridWorld);
			
			// ワールドのオープニング始める場所作成
			int initAreaIndex = -1;
			for(int i = 0; i < mQuestMapAreas.Count; i++){
				if(mQuestMapAreas[i].QuestWorldNode.teamId == teamId){ initAreaIndex = i; }
			}
			if(initAreaIndex < 0){ initAreaIndex = mQuestMapAreas.Count - 1; }

			// Places the character at the current node using the model queued by
			// AppendChrAssetBundle.
			CreatePlayer(mQuestWorldNodes[mNodeIndex], person, ballModel);
			Soccer.Common.Util.Action.Call<int, bool>(this.onPreSelectStage, teamId, false);
			// Input is enabled only once both the opening camera animation and the model UI have
			// finished, whichever comes last; each callback checks both flags. With no areas there
			// is no camera animation, so only the model UI is waited for; during the tutorial quest
			// the tutorial enables input itself.
			bool isInitCameraAnim = false;
			bool isShowModelUI = false;
								
			if (mQuestMapAreas.Count > 0)
			{
				if(!(TutorialProgress.IsTutorialQuest())){
					// ワールドのオープニング始める
					mMapCamera.AngleInit();
					// The callback fires once the camera comes within 150 units of the character,
					// then settles on the Down angle.
					mMapCamera.SetStartAnim(mQuestMapChr.transform.position, 150f, () => // とりあえず150m内に入っていたら位置補正修正
					{
						mMapCamera.SetAngleType(QuestMapCamera.AngleType.Down, true);
						
						isInitCameraAnim = true; 
						if(isInitCameraAnim && isShowModelUI){
							InputEnable();
						}
					});
					
				}else{
					mMapCamera.SetCameraDefault();
				}
				
				// Reading material gives each renderer its own instance. Its alpha fades to 0 over
				// 3 s, and WaitForCloudAlpha disables the renderer once alpha hits 0.
				foreach (var a in mCloudObj.GetComponentsInChildren<Renderer>())
				{
					a.enabled = true;
					a.material.DOFade(0, 3f).SetEase(cloudEaseType);
					StartCoroutine(WaitForCloudAlpha(a));
				}
			}else{
				isInitCameraAnim = true;
				foreach (var a in mCloudObj.GetComponentsInChildren<Renderer>())
				{
					a.enabled = true;
					a.material.DOFade(0, 3f).SetEase(cloudEaseType);
					StartCoroutine(WaitForCloudAlpha(a));
				}
			}
			
 			
			// The new emblem and icon start at scale 0 with the icon animator off; CoPhaseFirstNew
			// scales them up and turns the animator back on.
			if(openNewWorld == 1){
				emblemAnim.transform.localScale = Vector3.zero;
				icon.transform.localScale = Vector3.zero;
				icon.GetComponent<Animator>().enabled = false;
			}
			

			// 初回ダイアログ
			StartCoroutine(ShowEffectUI(models, ()=>{
				if(openNewWorld == 1){
					StartCoroutine(CoPhaseFirstNew(emblemAnim, icon));
				}else{
					Singleton<UIManager>.I.UIFade.SetInputOn();
					isShowModelUI = true;
					if(isInitCameraAnim && isShowModelUI){
						InputEnable();
					}
				}
				mIsInit = true;
			}));
			
			Soccer.Common.Util.Action.Call(onComplete, true);

		});
	}

	/// <summary>
	/// Polls alpha each frame and stops quietly if the renderer has been destroyed.
	/// </summary>
	private IEnumerator WaitForCloudAlpha(Renderer animatedRenderer)
	{
		while(animatedRenderer != null && animatedRenderer.material.color.a > 0){
			yield return null;
		}
		
		if(animatedRenderer != null){
			animatedRenderer.enabled = false;
		}
	}

	private void InitSequence()
	{
		StartCoroutine(coInitSeuquence());
	}
	
	private IEnumerator coInitSeuquence()
	{
		yield return null;
	}

	/// <summary>
	/// Shows the requested models one at a time, each with a sound effect, and re-locks UIFade
	/// input every frame while waiting. A null list goes straight to unlocking input and calling
	/// onComplete.
	/// </summary>
	private IEnumerator ShowEffectUI(List<ModelUIManager.ModelType> models, System.Action onComplete)
	{
		Singleton<UIManager>.I.UIFade.SetInputOff();

		if(null != models){
			bool isWait = true;
			foreach (var type in models)
			{
				isWait = true;
				Singleton<SoundUtil>.I.CallSE(108);
				Singleton<ModelUIManager>.I.RequestShow(type, true, () =>
				{
					isWait = false;
				});
				while (isWait) {
					yield return null; 
					Singleton<UIManager>.I.UIFade.SetInputOff();
				} 
			}
		}
		
		Singleton<UIManager>.I.UIFade.SetInputOn();
		Soccer.Common.Util.Action.Call(onComplete);
	}
	
	/// <summary>
	/// Queues one character load: position 4 uses goalkeeper model, uniform and captain fields, any
	/// other position uses field-player fields, and a null person uses a fixed default player.
	/// Loading starts after the append completes and is skipped if this object is gone.
	/// </summary>
	public void AppendChrAssetBundle(PersonCustomModel.Param person)
	{
		List<CharaLoadData> plLoadData = new List<CharaLoadData>();
		
		if(person != null)
		{
			if(person.Position == 4)
			{
				plLoadData.Add(new CharaLoadDataGK(person.ModelTypeGK, person.ModelId, person.UniformIdGK, person.GloveNameFix, person.SpikeNameFix, person.UniformNumber, person.captainMarkNoGK, false, CharaLoadData.CharaAnimType.Town));
			}
			else
			{
				plLoadData.Add(new CharaLoadDataPlayer(person.ModelTypeFP, person.ModelId, person.UniformIdFP, person.GloveNameFix, person.SpikeNameFix, person.UniformNumber, person.captainMarkNoFP, false, CharaLoadData.CharaAnimType.Town));
			}
		}
		else
		{
			plLoadData.Add(new CharaLoadDataPlayer(CharaLoadDataPlayer.ModelType.Short, 1, 2, "gl_0001_01", "sp_0001_05", 11, 0, false, CharaLoadData.CharaAnimType.Town));
		}

		ChrModelManager.I.LoadCollectAppend(plLoadData, () =>
		{
			if(this == null || this.gameObject == null) return;

			ChrModelManager.I.LoadModels((success) =>
			{
			},
				gameObject, plLoadData, 1);
		});
	}
	
	private void UpdateInputTap()
	{
		if (mInput != null && mInput.IsTap())
		{
			OnMapTap(mInput.GetTapPosition());
		}
	}

	private void UpdateInputDrag()
	{
		if (mInput != null && mInput.IsDrag())
		{
			mMapCamera.MoveLockAt(mInput.GetDragMove());
		}
	}

	/// <summary>
	/// When neither tapping nor dragging, GetDragAfter is applied so the camera keeps the leftover
	/// motion of a released drag.
	/// </summary>
	private void UpdateSmooth()
	{
		if (mInput != null && !mInput.IsTap() && !mInput.IsDrag())
		{
			mMapCamera.MoveLockAt(mInput.GetDragAfter());
		}
	}

	private void UpdateInputPinch()
	{
		// Pinches are ignored while an angle change is still animating, so the two checks cannot
		// flip the angle twice.
		if (mMapCamera.IsAngleMove())
		{
			return;
		}

		// ピンチアウト発動、カメラアングルがDown（一番引いた状態）中発動
		if (mInput != null && mInput.IsPinchOut() && mMapCamera != null && mMapCamera.IsAngleTypeDown())
		{
			mMapCamera.SetAngleType(QuestMapCamera.AngleType.Up, true);
		}

		// ピンチイン発動、カメラアングルがUp（最寄状態）中発動
		if (mInput != null && mInput.IsPinchIn() && mMapCamera != null && mMapCamera.IsAngleTypeUp())
		{
			mMapCamera.SetAngleType(QuestMapCamera.AngleType.Down, true);
		}
	}

	/// <summary>
	/// Raycasts from the main camera up to 1000 units against layer mask 1, the Default layer. Only
	/// hits carrying a QuestMapArea react, and the move itself is deferred through
	/// UI_TutoProgQuest.Next.
	/// </summary>
	private void OnMapTap(Vector3 position)
	{
		if (Camera.main == null)
		{
			return;
		}
		
		// タップ判定
		var ray = Camera.main.ScreenPointToRay(position);
		var hit = new RaycastHit();

		if (Physics.Raycast(ray, out hit, 1000f, 1))
		{
			var go = hit.collider.gameObject;

			// エリア管理を継承しているか確認
			var area = go.GetComponent<QuestMapArea>();
			if(area && !(TutorialProgress.IsTutorialQuest())){
				Soccer.Common.Util.Action.Call<int, bool>(this.onPreSelectStage, area.QuestWorldNode.teamId, false);
			}
			
			if (area)
			{
				UI_TutoProgQuest.Next(() => 
				{
					StartCoroutine(RequestWorldNode(area.QuestWorldNode));
					Singleton<SoundUtil>.I.CallSysSE_Tap();
				});
			}
			
		}
	}

	/// <summary>
	/// After a 0.3 s pause, tapping the current node's team enters the area map directly. Otherwise
	/// the index moves, the character runs to the area and the camera lerps to it. Map input
	/// returns when the camera arrives, but UIFade input and InAreaMap wait for the run to end.
	/// </summary>
	private IEnumerator RequestWorldNode(Soccer.UIScene.QuestWorldNodeData questWorldNode)
	{
		Singleton<UIManager>.I.UIFade.SetInputOff();
		
		yield return new WaitForSeconds(0.3f); // カメラが引いて胎動するのを待つ
		
		if(mQuestWorldNodes[mNodeIndex].teamId == questWorldNode.teamId){
			Singleton<UIManager>.I.UIFade.SetInputOn();
			SetPhase(Phase.InAreaMap);
		}else{
			SetNodeIndex(mQuestWorldNodes.IndexOf(questWorldNode));
			
			// Areas exist only for nodes not Unchallenged, so the area is looked up by its node
			// index rather than by list position.
			QuestMapArea targetArea = mQuestMapAreas.Find((m)=>m.Index == mNodeIndex);
			mQuestMapChr.RequestRunVec3(targetArea.transform.position, PLAYER_RUN_SPEED, () =>
			{
				Singleton<UIManager>.I.UIFade.SetInputOn();
				SetPhase(Phase.InAreaMap);
			});
			InputDisable();
			mMapCamera.MoveTargetLerp(targetArea.transform.position, InputEnable);

			Soccer.Common.Util.Action.Call<int, bool>(this.onPreSelectStage, questWorldNode.teamId, false);
		}
	}

	/// <summary>
	/// Copies the list and sorts ascending by id; this order defines the Index of every icon,
	/// emblem and area.
	/// </summary>
	public void CreateQuestWorldNode(List<Soccer.UIScene.QuestWorldNodeData> world_list)
	{
		mQuestWorldNodes.Clear();
		
		for (int i = 0, max = world_list.Count; i < max; i++)
		{
			mQuestWorldNodes.Add(world_list[i]);
		}

		mQuestWorldNodes.Sort((a, b) => (a.id - b.id));
	}
	
	/// <summary>
	/// Puts the character under the map root so DestroyMapObject removes it. Its render queue of
	/// 3010 sits below the clouds' 3011, so the clouds draw over it until they fade.
	/// </summary>
	private void CreatePlayer(Soccer.UIScene.QuestWorldNodeData questWorldNode, PersonCustomModel.Param person, GameObject ballModel)
	{
		if (questWorldNode == null)
		{
			return;
		}

		var chr = Singleton<ChrModelManager>.I.GetModel(1, 0);
		chr.transform.SetParent(mMapParent.transform);
		
		RenderQueue.SetQueue(chr, 3010);

		mQuestMapChr = chr.AddComponent<QuestMapChr>();
		mQuestMapChr.forceRun = false;
		mQuestMapChr.RequestWait(questWorldNode.position);
		
		CreateBall(chr, ballModel);
		
		mQuestMapChr.SetPosition(questWorldNode.position);
	}

	/// <summary>
	/// Parents the ball to the character's "ball" transform when one exists; otherwise the ball
	/// stays at the map root.
	/// </summary>
	private void CreateBall(GameObject attachObject, GameObject ballModel)
	{
		GameObject ball = this.InstantiateChild(ballModel, mMapParent.gameObject);
		if (ball)
		{
			Transform attachTs = TransformTool.GetTargetTransformEquals(attachObject.transform, "ball", false);
			if (attachTs)
			{
				ball.transform.SetParent(attachTs);
			}
		}
	}

	/// <summary>
	/// Needs both the map and cloud assets. Each direct map child gets either the water material
	/// with WaterBasic ("ocean_poly") or an Unlit/Transparent shader. The clouds are raised one
	/// unit and given queue 3011 to draw after the character.
	/// </summary>
	private void CreateMap(GameObject worldMap, GameObject cloudObj)
	{
		if(worldMap == null || cloudObj == null) {return;}

		GameObject map = this.InstantiateChild(worldMap, mMapParent.gameObject);
		if (map == null)
		{
			return;
		}
		foreach (Transform ts in map.transform)
		{
			if (ts.Equals(map.transform)){ continue; }

			if(ts.name=="ocean_poly"){
				if (ts == null)
				{
					return;
				}
				ts.GetComponent<MeshRenderer>().material = mWaterBasicMaterial;
				ts.gameObject.AddComponent<UnityStandardAssets.Water.WaterBasic>();
			}else{
				ts.GetComponent<MeshRenderer>().material.shader = Shader.Find("Unlit/Transparent");
			}
		}
		
		mCloudObj = this.InstantiateChild(cloudObj, mMapParent.gameObject);
		if (mCloudObj == null)
		{
			return;
		}
		
		mCloudObj.transform.localPosition = Vector3.up;
		
		foreach (Transform ts in mCloudObj.transform)
		{
			if (ts.Equals(mCloudObj.transform)){ continue; }

			var material = ts.GetComponent<MeshRenderer>().material;
			material.shader = Shader.Find("Unlit/Transparent_color");
			material.renderQueue = 3011;
		}
	}

	/// <summary>
	/// Unchallenged nodes get no icon. Node positions are 2D with y mapped to world z and offset by
	/// -1.5; for example, (4, 10) becomes (4, 0, 8.5).
	/// </summary>
	private GameObject CreateIcon(GameObject iconNew, GameObject iconClear, GameObject iconComp, bool isOpenNew)
	{
		GameObject retObj = null;

		Soccer.UIScene.QuestWorldNodeData node = null;
		for (int i = 0; i < mQuestWorldNodes.Count; i++)
		{
			node = mQuestWorldNodes[i];

			if (node == null)
			{
				continue;
			}

			GameObject go = null;

			switch (node.progress)
			{
			case Soccer.UIScene.QuestWorldNodeData.Progress.New:
				go = this.InstantiateChild(iconNew, mMapParent.gameObject);
				if(isOpenNew){
					retObj = go;
				}
				break;
			case Soccer.UIScene.QuestWorldNodeData.Progress.Clear:
				go = this.InstantiateChild(iconClear, mMapParent.gameObject);
				break;
			case Soccer.UIScene.QuestWorldNodeData.Progress.Complete:
				go = this.InstantiateChild(iconComp, mMapParent.gameObject);
				break;
			}

			if (go)
			{
				go.transform.position = new Vector3(node.position.x, 0, node.position.y - 1.5f); // Clear,Newのエフェクト表示用にいつも対応しているサイズの-1.5f下に入れる
				var itemCom = go.AddComponent<QuestMapIcon>();
				if (itemCom)
				{
					itemCom.Init(i, mMapCamera.transform, mItemAnim);
					mQuestMapIcons.Add(itemCom);
				}
				RenderQueue.AddQueue(go, 3);
			}
		}
		
		return retObj;
	}
	
	/// <summary>
	/// Each non-Unchallenged node gets an empty placeholder named after its team. The emblem prefab
	/// loads asynchronously and is instantiated under it later, and the last New node's placeholder
	/// is returned when isOpewNew is set.
	/// </summary>
	private GameObject CreateEmblem(bool isOpewNew)
	{
		GameObject retObj = null;
		
		Soccer.UIScene.QuestWorldNodeData node = null;
		for (int i = 0; i < mQuestWorldNodes.Count; i++)
		{
			node = mQuestWorldNodes[i];

			if (node == null)
			{
				continue;
			}
			
			if(node.progress == Soccer.UIScene.QuestWorldNodeData.Progress.Unchallenged){ continue; } // 地面エリアだけ表示してエンブレムは表示しない
			
			GameObject go = new GameObject();
			go.name = "Emblem_Team_" + mQuestWorldNodes[i].teamId;
			go.transform.SetParent(mMapParent);
            go.transform.position = new Vector3(node.position.x, 0, node.position.y);
            var itemCom = go.AddComponent<QuestMapIcon>();
            if (itemCom)
            {
                itemCom.Init(i, mMapCamera.transform, mItemAnim);
                mQuestMapEmblems.Add(itemCom);
            }
			if(isOpewNew && node.progress == Soccer.UIScene.QuestWorldNodeData.Progress.New){
				retObj = go;
			}
			
			string path = ResourceInfo.QuestMap.CreateEmblem(node.teamId).path;
			
			string fileName = Path.GetFileName(path);
			Singleton<AssetBundleManager>.I.LoadAsset(path, fileName, (loaded) =>
			{
				// The asset can arrive after this component or the placeholder is destroyed;
				// either case skips instantiation.
				if(this == null || go == null) return;
				GameObject emblem = this.InstantiateChild((GameObject)loaded, go);
				if(emblem){
					Shader shader = emblem.GetComponent<MeshRenderer>().material.shader;
					emblem.GetComponent<MeshRenderer>().material.shader = Shader.Find(shader.name);	
					RenderQueue.AddQueue(emblem, 3);
				}
			}, "prefab");
		}
		
		return retObj;
	}

	/// <summary>
	/// One grid per non-Unchallenged node, carrying that node's sorted index so taps map back to
	/// mNodeIndex.
	/// </summary>
	private void CreateGrid(GameObject gridWorld)
	{
		Soccer.UIScene.QuestWorldNodeData node = null;
		
		for (int i = 0; i < mQuestWorldNodes.Count; i++)
		{
			node = mQuestWorldNodes[i];

			GameObject go = null;
			switch (node.progress)
			{
			case Soccer.UIScene.QuestWorldNodeData.Progress.Unchallenged:
				break;
			default:
				go = this.InstantiateChild(gridWorld, mMapParent.gameObject);
				break;
			}

			if (go)
			{
				foreach (var s in go.GetComponentsInChildren<MeshRenderer>())
					s.material.shader = Shader.Find(s.material.shader.name);
				
				go.transform.position = new Vector3(node.position.x, 0, node.position.y);
				var area = go.AddComponent<QuestMapArea>();
				if (area)
				{
					area.Init(i, node, mItemAnim);
					mQuestMapAreas.Add(area);
				}
				RenderQueue.AddQueue(go, 2);				
			}
		}
	}

	/// <summary>
	/// Destroys the material instances under areas, icons and emblems, then every map child.
	/// Object.Destroy is deferred to the end of the frame, so GetChild(i) stays valid while this
	/// loop runs.
	/// </summary>
	private void DestroyMapObject()
	{
		for (int i = 0, max = mQuestMapAreas.Count; i < max; i++)
		{
			if (mQuestMapAreas[i] == null)
			{
				continue;
			}
			
			foreach (var renderer in mQuestMapAreas[i].GetComponentsInChildren<Renderer>())
			{
				GameObject.Destroy(renderer.material);
			}
		}

		mQuestMapAreas.Clear();

		for (int i = 0, max = mQuestMapIcons.Count; i < max; i++)
		{
			if (mQuestMapIcons[i] == null)
			{
				continue;
			}
			
			foreach (var renderer in mQuestMapIcons[i].GetComponentsInChildren<Renderer>())
			{
				GameObject.Destroy(renderer.material);
			}
		}
		
		mQuestMapIcons.Clear();
		
		for (int i = 0, max = mQuestMapEmblems.Count; i < max; i++)
		{
			if (mQuestMapEmblems[i] == null)
			{
				continue;
			}
			
			foreach (var renderer in mQuestMapEmblems[i].GetComponentsInChildren<Renderer>())
			{
				GameObject.Destroy(renderer.material);
			}
		}
		
		mQuestMapEmblems.Clear();

		for (int i = 0, max = mMapParent.childCount; i < max; i++)
		{
			GameObject.Destroy(mMapParent.GetChild(i).gameObject);
		}
	}
	
	public void InputEnable()
	{
		mInputEnable = true;
	}

	public void InputDisable()
	{
		mInputEnable = false;
	}

	/// <summary>
	/// Searches by team id in sorted-node order, then runs the character to that area and enters
	/// the area map. Runs to the node's own position, so no area is needed.
	/// </summary>
	public void ForcusTarget(int team_id)
	{
		for (int i = 0, max = mQuestWorldNodes.Count; i < max; i++)
		{
			if (mQuestWorldNodes[i].teamId == team_id)
			{
				SetNodeIndex(i);
				InputDisable();
				Singleton<UIManager>.I.UIFade.SetInputOff();
				
				if(!TutorialProgress.IsTutorialQuest()){
					mMapCamera.SetObjectTarget(true, mQuestMapChr.gameObject);
				}
				
				
				mQuestMapChr.RequestRunVec2(mQuestWorldNodes[i].position, PLAYER_RUN_SPEED, () =>
				{
					mMapCamera.SetObjectTarget(false, null);
					InputEnable();
					Singleton<UIManager>.I.UIFade.SetInputOn();
					SetPhase(Phase.InAreaMap);
				});

				break;
			}
		}
	}

	/// <summary>
	/// The selected node's area, icon and emblem get state 1, other New nodes' icons also get 1,
	/// and everything else gets 0. Example: progress [Clear, New, Clear] with index 0 sets area0,
	/// icon0, emblem0 and icon1 to 1. An index outside the list leaves only New icons at 1.
	/// </summary>
	public void SetNodeIndex(int nodeIndex)
	{
		mNodeIndex = nodeIndex;
		
		for (int i = 0, max = mQuestWorldNodes.Count; i < max; i++)
		{
			int stateArea = 0;
			int stateIcon = 0;
			
			if (mNodeIndex == i)
			{
				stateArea = stateIcon = 1;
			}
			else if (mQuestWorldNodes[i].progress == Soccer.UIScene.QuestWorldNodeData.Progress.New)
			{
				stateIcon = 1;
			}

			QuestMapArea area = mQuestMapAreas.Find((m)=>m.Index == i);
			if (area)
			{
				area.SetAniamtorState(stateArea);
			}
			
			QuestMapIcon icon = mQuestMapIcons.Find((m)=>m.Index == i);
			if (icon)
			{
				icon.SetAniamtorState(stateIcon);
			}
			
			QuestMapIcon emblem = mQuestMapEmblems.Find((m)=>m.Index == i);
			if (emblem)
			{
				emblem.SetAniamtorState(stateArea);
			}
		}
	}

	private Phase mPhase;
	/// <summary>
	/// Sub-step inside the current phase, reset to 0 by SetPhase.
	/// </summary>
	private int mPhase1;
	private float mPhaseTimer;
	/// <summary>
	/// When true, PhaseWait skips drag, inertia and pinch handling.
	/// </summary>
	private bool mIsDragCamera;

	private bool isCheckNearObj = true;

	/// <summary>
	/// Created in CreatePlayer inside the load callback; it is unset until loading completes.
	/// </summary>
	private QuestMapChr mQuestMapChr;
	public float thres = 100f;
}
