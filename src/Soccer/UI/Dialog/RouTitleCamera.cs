/*
 * Drives a camera that shows one title prefab, loaded by ID through AssetBundleManager.Roulette
 * and placed as a child of titleRoot. Create instantiates the camera prefab from Resources, starts
 * the load and sets the depth. Because the load completes in a callback, position, scale and the
 * last UI fit are all applied again once the title exists. mUiPos and mLastFitGo keep the
 * requested position and the UI object, so later scale changes or reloads can restore them.
 */
namespace Soccer.UI.Dialog {
	using UnityEngine;
	using Soccer.Common;

	[RequireComponent(typeof(Camera))]
	public class RouTitleCamera : MonoBehaviour {
		[SerializeField]
		private GameObject	titleRoot;
		[SerializeField]
		private GameObject	testTitlePrefab;
		[SerializeField]
		private float			baseCameraSize = 15.7f;

		/// <summary>
		/// UI上のタイトルルートの座標
		/// </summary>
		private Vector2 mUiPos;
		/// <summary>
		/// インスタンス化したタイトル
		/// </summary>
		private GameObject mTitleGo;
		/// <summary>
		/// カメラスケール値
		/// </summary>
		private float mCameraScale = 1;
		/// <summary>
		/// ベースカメラ
		/// </summary>
		private Camera mBaseCamera;
		/// <summary>
		/// 最後にフィットさせたUIに設定するのに使用
		/// </summary>
		private GameObject mLastFitGo;

		// Use this for initialization
		void Start() {
		}

		/// <summary>
		/// ベースカメラを取得します
		/// </summary>
		/// <value>The base camera.</value>
		public Camera BaseCamera {
			get {
				if(mBaseCamera == null){
					mBaseCamera = this.GetComponent<Camera>();
				}
				return mBaseCamera;
			}
		}
		/// <summary>
		/// インスタンス化していたタイトルを読み込みます
		/// </summary>
		/// <param name="titleId">読み込むタイトルのID</param>
		/// <param name="uiPos">読み込んだタイトルの座標</param>
		/// <param name="scale">X方向のスケールサイズ</param>
		public void LoadTitle(int titleId,Vector2 uiPos,float scale = 1) {

			// タイトルが生成されていたら破棄する
			if(mTitleGo != null){
				// The reference is cleared at once, so SetPos and ResetPos do nothing until the
				// new title arrives.
				GameObject.Destroy(mTitleGo);
				mTitleGo = null;
			}

			// タイトル読み込み
			AssetBundleManager.Roulette.LoadTitlePrefab(titleId,(prefab)=>{
				if (prefab == null) {
					return;
				}

				// Unity's overloaded equality makes a destroyed component compare equal to null,
				// so a camera destroyed before the load finished ignores the result.
				if (this == null || gameObject == null) {
					return;
				}
				// インスタンスを作成する
				mTitleGo = this.InstantiateChild(prefab,titleRoot);

				// Each material's shader is replaced by the one Shader.Find returns for the same
				// name.
				ResetShader(mTitleGo);

				// 座標を設定する
				mUiPos = uiPos;
				SetPos(uiPos);

				// スケールサイズを設定する
				SetCameraScale(scale);

				// タイトルを作り直したので適用してあったUIの座標を再適用する
				if(mLastFitGo != null){
					SetCommonUIPos(mLastFitGo);
				}
			});
		}

		/// <summary>
		/// カメラの深度を設定する
		/// </summary>
		/// <param name="depth">Depth.</param>
		public void SetDepth(float depth){
			BaseCamera.depth = depth;
		}
		/// <summary>
		/// タイトルの座標を設定する
		/// </summary>
		/// <param name="uiPos">タイトルルートの座標</param>
		public void SetPos(Vector2 uiPos) {

			if(mTitleGo != null){
				mUiPos = uiPos;
				mTitleGo.transform.localPosition = mUiPos;
			}
		}

		/// <summary>
		/// タイトルの座標をリセットします
		/// </summary>
		private void ResetPos(){
			if(mTitleGo != null){
				mTitleGo.transform.localPosition = mUiPos;
			}
		}

		/// <summary>
		/// 指定したUIにタイトルの座標を調整する。
		/// </summary>
		/// <param name="uiObjGo">Ui object go.</param>
		public void SetCommonUIPos(GameObject uiObjGo){
			
			mLastFitGo = uiObjGo;
			Camera baseCamera = Singleton<UI.Common.UI_CameraManager>.I.GetCamera();
			Vector2 targetUiPos = baseCamera.WorldToViewportPoint(uiObjGo.transform.position);
			// Maps the UI object's world point into the UI camera's viewport, then into this
			// camera's world space; only x and y are carried, because the value is a Vector2.
			Vector2 endPos = BaseCamera.ViewportToWorldPoint(targetUiPos);
			SetPos(endPos);
		}


		/// <summary>
		/// カメラスケールを設定する
		/// </summary>
		/// <param name="scale">Size.</param>
		public void SetCameraScale(float scale) {
			
			// 現在指定してあるスケール情報を更新する
			mCameraScale = scale;

			// スケールを0で設定した場合はビューポートを無効にする
			if(Mathf.Approximately(scale,0)){
				// A scale near zero disables the camera instead of reaching the division below.
				BaseCamera.enabled = false;
			} else {
				// スケールが0でない場合はスケール値を反映してカメラサイズを設定する
				BaseCamera.enabled = true;
				// Example: baseCameraSize 15.7 and scale 2 give orthographicSize 7.85, which
				// halves the visible height so the title appears twice as large.
				BaseCamera.orthographicSize = baseCameraSize / scale;
			}

			// タイトルの座標を調整する
			ResetPos();
		}

		private Vector3 Get3DPos(Vector2 pos){

			float orthographicSize = BaseCamera.orthographicSize;
			// The factor is orthographicSize / 568, so an orthographicSize of 568 leaves pos
			// unchanged, and z is always 0.
			float scale = orthographicSize / 568;

			return new Vector3(pos.x * scale,pos.y * scale,0);
		}

		/// <summary>
		/// タイトルカメラを作成する
		/// </summary>
		/// <param name="titleId">読み込むタイトルのID</param>
		/// <param name="pos">タイトルルートの座標</param>
		/// <param name="scale">カメラのスケールサイズ</param>
		public static RouTitleCamera Create(int titleId,Vector2 pos,float scale = 1,float cameraDepth = 32) {

			// カメラのPrefabを読み込む
			GameObject cameraGo = GameObject.Instantiate(Resources.Load<GameObject>("roulette/rouTitleCamera"));

			// UI用のカメラのコンポーネントを取得する
			RouTitleCamera uiTitleCamera = cameraGo.GetComponent<RouTitleCamera>();

			// タイトルをカメラに読み込む
			uiTitleCamera.LoadTitle(titleId,pos,scale);

			// カメラの深度を設定する
			uiTitleCamera.SetDepth(cameraDepth);

			// The title may not exist yet, because LoadTitle finishes in its callback.
			return uiTitleCamera;
		}

		//指定したオブジェクトと、その子のRendererすべてのシェーダを再設定する
		public static void ResetShader(GameObject go){
			Renderer[] rs = go.GetComponentsInChildren<Renderer>(true);
			for( int i=0, iMax = rs.Length; i<iMax; ++i ) {
				Renderer r = rs[i];
				for( int j=0, jMax = r.materials.Length; j<jMax; ++j ) {
					// Materials whose shader name Shader.Find cannot resolve receive its result
					// for that name as it stands.
					r.materials[j].shader = Shader.Find( r.materials[j].shader.name );
				}
			}
		}
	}
}
