/*
 * Drives every UI scene change through a single pending-scene slot. ChangeScene stores the target
 * in m_NextScene and fades out, and the fade callback starts ChangeSceneCoroutine. That coroutine
 * destroys the current group, updates the back stack, releases models, sprites, sounds and memory
 * over several frames, and loads the prefab named after the Scene value. It then calls Init and
 * Open on the prefab's UIController, fades in and notifies listeners. While m_NextScene is not
 * None further requests are ignored, and load or open failures go to the Fatal scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using System;
using System.Collections;
using System.Linq;
using System.Collections.Generic;
using Soccer.Common;
using indigo;
using indigo.SoundManager;
using Soccer.UI.Tutorial;

namespace Soccer.Common
{
/// <summary>
/// シーン管理
/// </summary>
public class SceneManager : Singleton<SceneManager> {

	// 共通シーン名
	public const string COMMON_SCENE_NAME = "Common";

	// イベントシステム
	[SerializeField] EventSystem mEvenetSystem;

	// 予定シーン
	SceneManager.Scene m_NextScene = Scene.None;
	/// <summary>
	/// None except while a change is pending; any other value makes ChangeScene ignore new
	/// requests.
	/// </summary>
	public Scene NextScene { get { return m_NextScene; } }

	// 現在シーン
	[SerializeField] Scene m_CurrentScene;
	public Scene CurrentScene { get { return m_CurrentScene; } }

	// 現在のグループ
	UIController	m_CurrentGroup;
	public UIController CurrentGroup { get { return m_CurrentGroup; } }

	// 現在のシーンのトランジション
	Transition		m_CurrentTransition;
	public Transition CurrentTransition { get { return m_CurrentTransition; } }

	// 前回のトランジション
	Transition		m_PrevTransition;
	public Transition PrevTransition { get { return m_PrevTransition; } }

	/// <summary>
	/// UIスタックデータ(要素ポップ迄の順番)。
	/// </summary>
	readonly Stack<SceneManager.Scene> m_SceneStack = new Stack<SceneManager.Scene>();

	/// <summary>
	/// アウトゲーム管理クラス
	/// </summary>
	public Soccer.UIScene.UI_OutGame OutGameManager { get; private set; }

	// 初期化
	protected override void Init() {

		// 基底クラスの初期化
		base.Init();

		// When the app starts directly in the Common scene, Title is opened through the same URL
		// path used for external launches.
		if (Application.loadedLevelName == COMMON_SCENE_NAME) {
			// ユニティエディタ上もインゲームを経由しない共通シーンからの
			// 起動があるため、エディター上でも動作するようにする
			string url = "scene:" + SceneManager.Scene.Title;
			OpenScene (url);
		} 
	}

	// iPhoneだけ、
	// アプリケーションURLスキームを入力値に、シーンをオープンする
	void OpenSceneIPhone(){

		string url = string.Empty;
		// An empty or missing start parameter falls back to the Title URL, so OpenScene always
		// receives a scene: URL.
		url = Native.GetStartParam ();
		if (string.IsNullOrEmpty (url)) {
			url = "scene:" + SceneManager.Scene.Title;
		}

		OpenScene (url);
	}

	void OpenScene(string url){

		// Requests that arrive while InGame or Gacha is current are dropped, not queued.
		if (!IsPushNotificationAllowScene ()) {
			return;
		}

		StartCoroutine ("_OpenScene", url);
	}
	IEnumerator _OpenScene( string url ){

		if(
			!Singleton<ApplicationManager>.IsValid () || 
			!Singleton<DataManager>.IsValid () ||
			!Singleton<DataManager>.I.IsExistsStartData 
		) {
			// Waits a single half second if a manager or the start data is not ready, then
			// continues without checking again.
			yield return new WaitForSeconds (0.5f);
		}
		// The URL must contain a colon. The text after the first colon is compared with the enum
		// name, so scene:SelectServer is handed over before the registration check below.
		if (url.Split (':') [1] == Scene.SelectServer.ToString ()) {
			Singleton<ApplicationManager>.I.OnUrlHandling (url);
			yield break;
		}

		//--------------------
		// プッシュ通知などから呼ばれる場合があるので、
		// ここでアカウントのメモリにゲーム進行情報をロードしているかをチェック。
		// まだロードしていなかったらタイトルシーンに遷移する。
		if (!Singleton<DataManager>.I.Account.IsRegistered ()) {
			// An unregistered account is sent to Title whatever scene the URL asked for.
			url = "scene:" + Scene.Title;
		}

		Singleton<ApplicationManager>.I.OnUrlHandling (url);
	}

	public bool IsPushNotificationAllowScene(){
		switch (m_CurrentScene) {
		case SceneManager.Scene.InGame:
		case SceneManager.Scene.Gacha:
			return false;
		default:
			return true;
		}
	}

	// シーンロード
	GameObject GetScenePrefab( SceneManager.Scene scene ){
		// The resource path is built from the enum name, so renaming a Scene member changes which
		// prefab loads; a missing resource gives null and leads to Fatal.
		return Singleton<ResourceManager>.I.Load<GameObject>(ResourceInfo.UI.Scene.Create(scene.ToString()));
	}

	// シーンを戻す
	public void BackScene(){
		// With no stored scene to return to, going back quits the application.
		if (m_SceneStack.Count == 0) {
			Native.applicationQuit();
		}
		else {
			Singleton<DataManager>.I.SceneData.QuestTopAreaMap = true;
			Singleton<DataManager>.I.SceneData.SelectQuestEventId = 0;
			// forceChange and noStack are both true, so the popped scene opens even if it equals
			// the current one, and the scene being left is not pushed again.
			ChangeScene (m_SceneStack.Pop(),true,true);
		}
	}

	// シーンを変更
	public void ChangeScene ( SceneManager.Scene scene,bool forceChange = false,bool noStack = false ) {
		ChangeScene(scene,null,forceChange,noStack);
	}

	private bool isInitHierarchyUIS;
	/// <summary>
	/// UIの親
	/// </summary>
	public Transform UIs;
	/// <summary>
	/// 初回起動時にHierarchy上にいたUIを記録する為のリスト
	/// </summary>
	private List<Transform> initialUIChildren;
	/// <summary>
	/// 初回は子オブジェクトを記録し、以降は記録外の子オブジェクトをDestroyする
	/// </summary>
	private void PoolInitialObjsAndDestroyOthers() {
		// The first call only records the children present under UIs; each later call destroys
		// every child not in that record.
		if (!isInitHierarchyUIS) {
			initialUIChildren = new List<Transform>();
			foreach(Transform child in UIs) {
				initialUIChildren.Add(child);
			}
			isInitHierarchyUIS = true;
		} else {
			foreach(Transform child in UIs) {
				if (!initialUIChildren.Contains(child)) {
					GameObject.Destroy(child.gameObject);
				}
			}
		}
	}

	// シーンを変更
	public void ChangeScene ( SceneManager.Scene scene,Transition transition,bool forceChange = false,bool noStack = false ) 
	{
		// This footer update and the transition bookkeeping run before the guards below, so they
		// also happen for requests that are then ignored.
		Singleton<UIManager>.I.UIFooter.SetToggleStatusFromSceneManager( scene );

		// トランジションを保存しておく
		m_PrevTransition = m_CurrentTransition;
		m_CurrentTransition = transition;

		// A pending change blocks new ones until ChangeSceneCoroutine resets m_NextScene, so a
		// second request during the fade-out is dropped.
		if (m_NextScene != Scene.None) {
			return;
		}

		// Re-opening the scene that is already current needs forceChange.
		if (!forceChange && m_CurrentScene == scene) {
			return;
		}

		m_NextScene = scene;

		// The swap starts only from the fade-out callback; if CancelChangeScene runs before it
		// fires, m_NextScene is None and the coroutine does nothing.
		Singleton<UIManager>.I.UIFade.Out( () => { StartChangeScene( noStack ); }, 0.12f, 0.0f );
	}

	// シーン変更をキャンセルする（フェードアウト中に呼ばれる前提）
	public void CancelChangeScene()
	{
		// Clearing the pending scene makes ChangeSceneCoroutine skip its whole body and lets new
		// ChangeScene calls through again.
		m_NextScene = SceneManager.Scene.None;
		m_CurrentTransition = m_PrevTransition;
	}

	// シーン変更
	void StartChangeScene( bool noStack ) {
		StartCoroutine( ChangeSceneCoroutine( noStack ) );
	}

	IEnumerator ChangeSceneCoroutine( bool noStack ) {
		if (m_NextScene != Scene.None) {


			Native.SetFabricKey ("cScene", (int)m_CurrentScene);
			Native.SetFabricKey ("nScene", (int)m_NextScene);
			// Cleanup is skipped going to InGameResult, from a training scene (300 to 399) into
			// InGame, when leaving InGameResult, from InGameTuto to OutGameTuto, or from
			// OutGameTuto to InGame. Since && binds tighter than ||, each pair is its own case:
			// Town to InGameResult skips, Town to InGame does not.
			bool skipDataClean = (
				m_NextScene == Scene.InGameResult ||
				(
					(300 <= (int)m_CurrentScene && (int)m_CurrentScene < 400) 
					&& m_NextScene == Scene.InGame
					) ||
				m_CurrentScene == Scene.InGameResult ||
				(m_CurrentScene == Scene.InGameTuto) &&
				m_NextScene == Scene.OutGameTuto ||
				m_CurrentScene == Scene.OutGameTuto &&
				m_NextScene == Scene.InGame
			);

			if ( skipDataClean == false ) {
				// ダウンロードを停止
				SceneManager.StopDownloads();
			}

			// Scenes listed here show the tips display during the transition; Team is handled
			// separately below, and only outside the tutorial.
			switch (m_NextScene) {
				case Scene.InGameTrnPassA:
				case Scene.InGameTrnPassB:
				case Scene.InGameTrnPassC:
				case Scene.InGameTrnShootA:
				case Scene.InGameTrnShootB:
				case Scene.InGameTrnShootC:
				case Scene.InGameTrnDribbleA:
				case Scene.InGameTrnDribbleB:
				case Scene.InGameTrnDribbleC:
				case Scene.InGameTrnDribbleD:
				case Scene.InGameTrnDribbleE:
				case Scene.InGameTrnVolleyA:
				case Scene.InGameTrnVolleyB:
				case Scene.InGameTrnVolleyC:
				case Scene.InGameTrnDefenseA:
				case Scene.InGameTrnDefenseB:
				case Scene.InGameTrnDefenseC:
				case Scene.InGameTrnSetPlayA:
				case Scene.InGameTrnSetPlayB:
				case Scene.InGameTrnSetPlayC:
				case Scene.InGameTrnFormationA:
				case Scene.InGameTrnFormationB:
				case Scene.InGameTrnFormationC:
				case Scene.InGameTrnCampaignA:
				case Scene.InGameTrnNewShootA:
				case Scene.InGameTrnMovingShootA:
				case Scene.InGameTrnBaseballA:
				case Scene.Town:
				case Scene.Gacha:
				case Scene.InGame:
				case Scene.OutGame:
				case Scene.Roulette:
				case Scene.InGameTuto:
					Singleton<UIManager>.I.ShowDisplayTips();
					break;
			}
			// チーム編集ではすべてのタブでトリビアの星を表示させたい
			if (m_NextScene == Scene.Team 
				&& !TutorialProgress.IsTutorial ()) {
					Singleton<UIManager>.I.ShowDisplayTips ();
			}

			// 現在のグループを破棄
			if (m_CurrentGroup != null) {
				// Close runs before Destroy so the group can act while its object still exists;
				// the reference is then cleared so later steps see no group.
				m_CurrentGroup.Close();
				Destroy( m_CurrentGroup.gameObject );
				m_CurrentGroup = null;
			}

			// インゲームに遷移する場合
			if (m_NextScene == Scene.InGame || m_NextScene == Scene.InGameTuto) {
				// アウトゲーム遷移管理クラスを破棄する
				if (OutGameManager != null) {
					Destroy (OutGameManager.gameObject);
					OutGameManager = null;
				}
			}

            // タイトルに遷移した時にスタックを消去する
            if (m_NextScene == Scene.Quest || m_NextScene == Scene.Title) {
				// Going to Quest or Title empties the back stack, and in that case the current
				// scene is not pushed either.
				m_SceneStack.Clear();
			}
            else
			// シーンスタックを更新する
			if (!noStack && m_NextScene != m_CurrentScene) {
				// Only Quest, Town, Team, League and Gacha are pushed, and only for a stacked
				// change that leaves the scene. Town to Team pushes Town, and BackScene from Team
				// then pops Town without pushing Team.
				switch (m_CurrentScene) {
				case SceneManager.Scene.Quest:
				case SceneManager.Scene.Town:
				case SceneManager.Scene.Team:
				case SceneManager.Scene.League:
				case SceneManager.Scene.Gacha:
					m_SceneStack.Push(m_CurrentScene);
					break;
				}
			}

			// シーンを更新
			m_CurrentScene = m_NextScene;
			// From here m_NextScene is None again, so a later ChangeScene call, including the
			// Fatal fallback below, is accepted.
			m_NextScene = Scene.None;

			Native.SetFabricKey ("cScene", (int)m_CurrentScene);
			Native.SetFabricKey ("nScene", (int)m_NextScene);

			ClearSceneObjects ();


			FreeSoundMemory ();
			// オブジェクトが強制的にDestroyされ、破棄されないまま、
			// アセットバンドル(リソース)が破棄される結果、
			// NewTextureのみ、Failureメッセージが表示されて
			// メモリリークの原因となっていたので、
			// 小休憩を挟む。
			if( skipDataClean == false ) {
				// A full clean unloads scene bundles, cached materials and the texture pool;
				// transitions that skip cleanup only release bundles still being loaded.
				CleanMemory ();
			} else {
				CleanLoadingMemory ();
			}

			// Six empty frames here, three more inside FreeMemory and one after it, so at least
			// ten frames pass between teardown and loading the next prefab.
			for (int i = 0; i < 6; ++i) {
				yield return null;
			}

			yield return StartCoroutine (FreeMemory ());

			yield return null;


			// 次のシーンを生成
			GameObject scenePrefab = GetScenePrefab(m_CurrentScene);
			// m_CurrentScene already names the scene that failed, so the Fatal request passes the
			// same-scene guard.
			if (scenePrefab == null) {
				// シーンの生成に失敗したためファタール画面に遷移
				ChangeScene( SceneManager.Scene.Fatal );
			} else {
				//プレハブPlay
				GameObject sceneObj = this.InstantiateChild( scenePrefab,Singleton<UIManager>.I.UIParent );
				// グループのコンポーネントを取得
				m_CurrentGroup = sceneObj.GetComponent<UIController>();

				// The prefab root must carry a UIController, or the scene counts as failed even
				// though it was instantiated.
				if ( m_CurrentGroup == null ) {
					// グループのコンポーネントの取得に失敗したためファタール画面に遷移
					ChangeScene( SceneManager.Scene.Fatal );
				} else {
					// シーン変了リスナーのイベントを呼び出す。
					foreach (ISceneChangeListener listener in mSceneChangeListenerList) {
						// Null entries in the listener list are skipped rather than removed.
						if (listener != null) {
							listener.OnStartChangeScene(m_CurrentScene);	
						}
					}
					// イベントを動作させるように変更
					mEvenetSystem.enabled = true;
					// 初期化
					m_CurrentGroup.Init();
					// 開始
					m_CurrentGroup.Open ((success) => {

						// Loading and tips displays are hidden whether Open succeeded or not.
						Singleton<UIManager>.I.HideDisplayLoading();
						Singleton<UIManager>.I.HideDisplayTips();

						// ガベージコレクション
						GC.Collect();
						// リソース解放に時間がかかる機種の対策
						Resources.UnloadUnusedAssets();
						// 再度ガベージコレクション
						GC.Collect();

						// On success the fade-in waits for the group's OnPreFadeIn callback, and
						// listeners get OnCompleteChangeScene only after the fade-in ends; on
						// failure Fatal is requested instead.
						if ( success ) {
							m_CurrentGroup.OnPreFadeIn( () =>
							{
								Singleton<UIManager>.I.UIFade.In( () =>
								{
									m_CurrentGroup.OnAfterFadeIn();

									// シーン変了リスナーのイベントを呼び出す。
									foreach (ISceneChangeListener listener in mSceneChangeListenerList) {
										if (listener != null) {
											listener.OnCompleteChangeScene(m_CurrentScene);	
										}
									}
								}, 0.12f, 0.1f );
							} );
						} else {
							ChangeScene( SceneManager.Scene.Fatal );
						}
						
					} );
				}
			}
		}
		yield break;
	}

	/// <summary>
	/// シーン遷移時にダウンロードを停止する
	/// </summary>
	public static void StopDownloads() {
        DownloadManager.I.Clean();
	
		if (Singleton<AssetBundleManager>.IsValid())
		{
			// Bundle downloads are stopped only when that manager exists; DownloadManager is
			// cleaned unconditionally.
			Singleton<AssetBundleManager>.I.StopAllDownloads();
		}
	}

	/// <summary>
	/// モデルと演出を解放する
	/// </summary>
	static void ClearSceneObjects () {
		// Reached through the singleton instance because this method is static; on the first scene
		// change this only records the existing UI children.
		Singleton<SceneManager>.I.PoolInitialObjsAndDestroyOthers();
		if ( Singleton<ResourceManager>.IsValid() ) {
			Singleton<ResourceManager>.I.ClearCardSprite();
		}
		if (Singleton<UIManager>.IsValid()) {
			Singleton<UIManager>.I.OnChangeScene();
		}
		if (Singleton<ChrModelManager>.IsValid() ){
			// Animator.Rebind()でstateが正常に戻らないバグの暫定対応のため修正・・・
			Singleton<ChrModelManager>.I.ClearAnimatorCache();
		}
		if (Singleton<ModelUIManager>.IsValid()) {
			Singleton<ModelUIManager>.I.ReleaseObjectAll();
		}
		// 演出を解放する。
		if (Singleton<EffectUIManager>.IsValid()) {
			Singleton<EffectUIManager>.I.ReleaseObjectAll();
		}
	}
	/// <summary>
	/// Each step runs only when its manager exists, so a transition before those managers are
	/// created skips it quietly.
	/// </summary>
	static void CleanMemory () {
		// マテリアルのキャッシュをクリア
		if (Singleton<ModelUIManager>.IsValid()) {
			Singleton<ModelUIManager>.I.ClearCachedMaterials();
		}
		if (Singleton<AssetBundleManager>.IsValid()) {
			Singleton<AssetBundleManager>.I.UnloadByScene ();
		}
		// テクスチャプールの解放
		if (TextureManager.I != null) {
			TextureManager.I.Clean ();
		}
	}

	/// <summary>
	/// ロード中のアセットバンドルを解放する。
	/// </summary>
	static void CleanLoadingMemory () {
		if (Singleton<AssetBundleManager>.IsValid()) {
			// Used on transitions that skip the full clean, so assets shared between those scenes
			// stay loaded.
			Singleton<AssetBundleManager>.I.UnloadLoadingPointers ();
		}
	}

	/// <summary>
	/// 遷移に伴う不要なサウンドリソース等をメモリ解放する。
	/// </summary>
	static void FreeSoundMemory () {
		if( Singleton<global::indigo.SoundManager.SoundManager>.IsValid() ) {
			Singleton<indigo.SoundManager.SoundManager>.I.Clean();
		}
	}

	/// <summary>
	/// Alternates collection and unloading with a frame between each step, so each stage gets its
	/// own frame before the next begins.
	/// </summary>
	IEnumerator FreeMemory() {
		//xperiaだと、miniとの混合シーン時に、clean後で一気に画面遷移シーンする場合に
		//resources.UnloadなどでNewTexture::　falureのエラーが出てくるようになるので、
		//ガベージコレクションから明示的に動かして待ってもらった方が安全だと思われるので、措置を講ずる
		GC.Collect();
		//画面遷移時のメモリ開放 
		yield return null;
		//リソース解放処理を明示的に処理
		Resources.UnloadUnusedAssets ();
		//画面遷移時のメモリ開放 
		yield return null;
		//ガベージコレクション
		GC.Collect();
		//もう一枚クッションを挟む
		yield return null;
	}
	#region シーンチェンジリスナーのイベント
	private List<ISceneChangeListener> mSceneChangeListenerList = new List<ISceneChangeListener>();
	/// <summary>
	/// シーン遷移リスナー登録 
	/// </summary>
	/// <param name="eventListener">シーン遷移イベント</param>
	public void AddSceneChangeListener(ISceneChangeListener eventListener) {
		// Duplicates are not checked, so a listener added twice is notified twice; Remove takes
		// out one occurrence per call.
		mSceneChangeListenerList.Add(eventListener);
	}
	/// <summary>
	/// シーン遷移リスナー破棄。
	/// </summary>
	/// <param name="eventListener">シーン遷移イベント</param>
	public void RemoveSceneChangeListener(ISceneChangeListener eventListener) {
		mSceneChangeListenerList.Remove(eventListener);
	}
	#endregion

	/// <summary>
	/// シーン
	/// </summary>
	public enum Scene {
		/// <summary>
		/// The numeric values matter: ChangeSceneCoroutine treats 300 to 399 as training scenes,
		/// and the numbers are passed to Native.SetFabricKey.
		/// </summary>
		None = 0,
		InGame = 1,
		OutGame = 9,
		Title = 10,
		Opening = 11,
		Login = 15,
		Settings = 16,
		Resume = 18,
		Friend = 21,
		Message = 22,
		InGameResult = 29,
		Story = 30,
		Quest = 100,
		Town = 101,
		Team = 102,
		League = 103,
		Gacha = 104,
		Adv = 105,
		LoginBonus = 106,
		Roulette = 107,
		Registration = 108,
		Registration2016 = 109,
		ClubChange2016 = 110,
		InGameMini00 = 200,
		/// <summary>
		/// New training scenes must stay between 300 and 399 for the cleanup check in
		/// ChangeSceneCoroutine to treat them as training.
		/// </summary>
		InGameTrnPassA = 300,
		InGameTrnPassB = 301,
		InGameTrnPassC = 302,
		InGameTrnShootA = 303,
		InGameTrnShootB = 304,
		InGameTrnShootC = 305,
		InGameTrnDribbleA = 306,
		InGameTrnDribbleB = 307,
		InGameTrnDribbleC = 308,
		InGameTrnDribbleD = 309,
		InGameTrnDribbleE = 310,
		InGameTrnVolleyA = 311,
		InGameTrnVolleyB = 312,
		InGameTrnVolleyC = 313,
		InGameTrnDefenseA = 314,
		InGameTrnDefenseB = 315,
		InGameTrnDefenseC = 316,
		InGameTrnSetPlayA = 317,
		InGameTrnSetPlayB = 318,
		InGameTrnSetPlayC = 319,
		InGameTrnFormationA = 320,
		InGameTrnFormationB = 321,
		InGameTrnFormationC = 322,
		InGameTrnCampaignA = 323,
		InGameTrnNewShootA = 324,
		InGameTrnMovingShootA = 325,
		InGameTrnBaseballA = 326,
		InGameTuto = 400,
		OutGameTuto = 600,
		OutGameTutoRegist = 601,
		OutGameTutoTeam = 602,
		ResourceCheck = 900,
		InGameParamSet = 995,
		Skeleton = 996,
		SelectServer = 997,
		Debug = 998,
		Fatal = 999,
	}
}
}
