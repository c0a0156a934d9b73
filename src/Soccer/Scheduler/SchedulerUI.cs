namespace Soccer.Scheduler {
	using System;
	using UnityEngine;
	/// <summary>
	/// スケジューラのサンプルクラスです.
	/// Prefabにセットして使用します.
	/// 今回は汎用性のために別クラスにして作ったので別クラスを継承すれば継承クラスで機能を追加することができます.
	/// また、Itemクラスは自由に構造変更することができるので様々な要素の追加が可能です.
	/// </summary>
	public class SchedulerUI : MonoBehaviour {

		/// <summary>
		/// Item
		/// </summary>
		[Serializable]
		public class Item {
			/// <summary>
			/// オブジェクトのPrefab
			/// </summary>
			public GameObject mPrefabObject;
			/// <summary>
			/// オブジェクトの深度
			/// </summary>
			public Depth mDepth; 
			/// <summary>
			/// インで始まるまでの時間.
			/// </summary>
			public float mInTime;
			/// <summary>
			/// インで終わるまでの時間.
			/// </summary>
			public float mOutTime;

			/// <summary>
			/// アイテムの状態.
			/// </summary>
			private Phase mPhase; 
			/// <summary>
			/// 生成したオブジェクト
			/// </summary>
			private GameObject mInObject;

			/// <summary>
			/// アイテムの種類.
			/// </summary>
			public enum Depth {
				/// <summary>
				/// 手前.
				/// </summary>
				Front,             
				/// <summary>
				/// 中間.
				/// </summary>
				Center,             
				/// <summary>
				/// 後ろ.
				/// </summary>
				Back,             
			}


			/// <summary>
			/// フェーズ.
			/// </summary>
			public enum Phase {
				/// <summary>
				/// 待機.
				/// </summary>
				Wait,
				/// <summary>
				/// プレイ.
				/// </summary>
				Play,
				/// <summary>
				/// 終了.
				/// </summary>
				End
			}

			/// <summary>
			/// 状態を取得する
			/// </summary>
			/// <returns>The phase.</returns>
			public Phase GetPhase(){
				return mPhase;
			}

			/// <summary>
			/// 状態を設定する
			/// </summary>
			/// <param name="phase">Phase.</param>
			public void SetPhase(Phase phase){
				mPhase = phase;
			}

			/// <summary>
			/// 生成したオブジェクトの参照を持っておく
			/// </summary>
			/// <param name="inObject">In object.</param>
			public void SetInObject(GameObject inObject){
				mInObject = inObject;
			}

			/// <summary>
			/// Itemの中で生成したオブジェクトを破棄する
			/// </summary>
			public void DestroyInObject(){
				if(mInObject != null){
					UnityEngine.GameObject.Destroy(mInObject);
				}
			}
		}
		[SerializeField]
		private Item[] mItemTable	= null;

		/// <summary>
		/// スケジューラのカウント時間.
		/// </summary>
		private float mTimer;

		// Use this for initialization
		void Start () {
			// 内部カウントのリセット処理
			mTimer	= 0.0f;
		}

		// Update is called once per frame
		private void Update () {

			bool endFlag = true;

			// An empty table leaves endFlag true, so the scheduler destroys itself on its first
			// frame.
			for(int i = 0;i < mItemTable.Length;++i){
				Item item = mItemTable[i];

				// The test reads the phase before this frame's update, so removal happens one
				// frame after the last item reaches End.
				if (item.GetPhase() != Item.Phase.End) {
					endFlag = false;
				}

				switch (item.GetPhase()) {
				case Item.Phase.Wait:
					// INタイミングが来たか調べるチェック
					if (mTimer >= item.mInTime) {
						// INタイミングが来たら
						item.SetPhase(Item.Phase.Play);

						// A Depth value outside the three cases still moves to Play but spawns
						// nothing.
						switch(item.mDepth) {
						case Item.Depth.Front:
							// 手前
							GameObject parentFrontObject = Singleton<SchedulerUIManager>.I.GetParentFront();
							item.SetInObject(this.InstantiateChild(item.mPrefabObject,parentFrontObject));
							break;
						case Item.Depth.Center:
							// 中間
							GameObject parentCenterObject = Singleton<SchedulerUIManager>.I.GetParentCenter();
							item.SetInObject(this.InstantiateChild(item.mPrefabObject,parentCenterObject));
							break;
						case Item.Depth.Back:
							// 後ろ
							GameObject parentBackObject = Singleton<SchedulerUIManager>.I.GetParentBack();
							item.SetInObject(this.InstantiateChild(item.mPrefabObject,parentBackObject));
							break;
						}
					}
					break;
				case Item.Phase.Play:
					// OUTタイミングが来たか調べるチェック
					float endTime = item.mInTime + item.mOutTime;
					if (mTimer >= endTime) {
						// OUTタイミングが来たら

						// 生成していたオブジェクトを破棄する
						item.DestroyInObject();
						item.SetPhase(Item.Phase.End);
					}
					break;
				}
			}
			if (endFlag) {
				UnityEngine.GameObject.Destroy(gameObject);
			}
			// カウント
			mTimer	+= TimeManager.I.DeltaTime3D;		
		}

		/// <summary>
		/// スケジューラの破棄リクエストの処理
		/// </summary>
		public void RequestDestroy() {

			// 生成したエフェクトの破棄処理
			for(int i = 0;i < mItemTable.Length;++i){
				Item item = mItemTable[i];
				// Objects already destroyed at End are skipped by the null check, so calling this
				// in any phase is fine.
				item.DestroyInObject();
			}

			// 自分を破棄する
			UnityEngine.GameObject.Destroy(gameObject);
		}
	}
}
