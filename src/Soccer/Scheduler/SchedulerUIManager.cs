/*
 * Keeps a list of scheduler entries keyed by SchedulerType and instantiates the scheduler of a
 * requested type under mParentScheduler. It later finds running copies among that parent's
 * children by name, either to destroy them or to report whether one is shown. It also hands out
 * the three depth parent objects that SchedulerUI reads when an item's time to appear comes.
 * Lookups scan the list in order and use the first entry whose type matches.
 */
namespace Soccer.Scheduler{
	using System.Collections.Generic;
	using UnityEngine;
	using Soccer;
	/// <summary>
	/// スケジューラの管理者のサンプルクラス.
	/// 生成したスケジューラの参照をリストで持っているので管理する際はこちらのクラスを使用して下さい.
	/// 全体破棄や指定したスケジューラを破棄することが可能です.
	/// </summary>
	public class SchedulerUIManager : Singleton<SchedulerUIManager> {
		/// <summary>
		/// Parent of every scheduler instance made by RequestDraw; RequestKill, RequestKillAll and
		/// IsDraw only inspect this object's direct children.
		/// </summary>
		[SerializeField]
		private GameObject mParentScheduler		= null;
		/// <summary>
		/// The Front, Center and Back parents are returned unchanged by the getters below, and
		/// SchedulerUI picks one by each item's Depth.
		/// </summary>
		[SerializeField]
		private GameObject mParentFront		= null;
		[SerializeField]
		private GameObject mParentCenter		= null;
		[SerializeField]
		private GameObject mParentBack		= null;

		/// <summary>
		/// 使用できるスケジューラの一覧.
		/// </summary>
		public enum SchedulerType {
			None,
			Test,
			/// <summary>
			/// Num is a count marker, not a real scheduler, and every public request rejects values
			/// at or above it.
			/// </summary>
			Num
		}

		/// <summary>
		/// スケジューラ情報クラス.
		/// 使用できるスケジューラの種類と参照を持つ。
		/// </summary>
		public class SchedulerInfo {
			/// <summary>
			/// スケジューラの種類.
			/// </summary>
			public SchedulerType mSchedulerType;
			/// <summary>
			/// 参照.
			/// </summary>
			public SchedulerUI mScheduler;
		}

		/// <summary>
		/// スケジューラ情報のテーブル.
		/// </summary>
		private List<SchedulerInfo> mSchedulerList = new List<SchedulerInfo>();

		public GameObject GetParentFront(){
			return mParentFront;
		}
		public GameObject GetParentCenter(){
			return mParentCenter;
		}
		public GameObject GetParentBack(){
			return mParentBack;
		}

		/// <summary>
		/// 情報を読み込む.
		/// すでに読んである場合は行わない.
		/// </summary>
		/// <param name="schedulerType">Scheduler type.</param>
		public void LoadInfo(SchedulerType schedulerType) {
			
			// テーブルから情報を探す
			SchedulerInfo info = SearchSchedulerInfo(schedulerType);
			// An entry already exists for this type, so loading again is skipped, which keeps at
			// most one entry per type when entries come only from here.
			if (info != null) {
				return;
			}
			// 対応したオブジェクトを探す
			GameObject schedulerPrefab = null;

			// 見つかったらテーブルに追加する
			if (schedulerPrefab != null) {
				SchedulerInfo information		= new SchedulerInfo();
				information.mSchedulerType	= schedulerType;
				information.mScheduler		= schedulerPrefab.GetComponent<SchedulerUI>();
				mSchedulerList.Add(information);
			}
		}
		/// <summary>
		/// 読み込んだ情報を指定して削除する.
		/// </summary>
		/// <param name="schedulerType">Scheduler type.</param>
		public void ReleaseInfo(SchedulerType schedulerType) {
			// Removes only the first matching entry and stops; later duplicates, if any, stay in
			// the list.
			for (int i = 0;i < mSchedulerList.Count;++i) {
				SchedulerInfo info = mSchedulerList[i];
				if (info.mSchedulerType == schedulerType) {
					mSchedulerList.RemoveAt(i);
					return ;
				}
			}
		}

		/// <summary>
		/// 生成したスケジューラの参照を全て削除する.
		/// </summary>
		public void ReleaseInfoAll() {
			mSchedulerList.Clear();
		}

		/// <summary>
		/// 情報を検索する.
		/// </summary>
		/// <returns>情報</returns>
		/// <param name="schedulerType">スケジューラの種類Scheduler type.</param>
		private SchedulerInfo SearchSchedulerInfo(SchedulerType schedulerType) {
			// Linear scan; with an empty list or no match the result is null, which every caller
			// treats as "not loaded".
			for (int i = 0;i < mSchedulerList.Count;++i) {
				if (mSchedulerList[i].mSchedulerType == schedulerType) {
					return mSchedulerList[i];
				}
			}
			return null;
		}

		/// <summary>
		/// スケジューラの発動リクエスト.
		/// </summary>
		/// <param name="schedulerType">Scheduler type.</param>
		public void RequestDraw(SchedulerType schedulerType) {
			// Example: SchedulerType.Num, or any cast value above it, returns here without a
			// lookup.
			if (schedulerType >= SchedulerType.Num) {
				return;
			}
			// 情報を取得
			SchedulerInfo info = SearchSchedulerInfo(schedulerType);

			// 情報があった場合
			if (info != null) {
				// Prefabを生成する.
				this.InstantiateChild(info.mScheduler.gameObject,mParentScheduler);
			}
		}

		/// <summary>
		/// 指定したスケジューラの破棄リクエスト.
		/// </summary>
		/// <param name="effectType">Scheduler type.</param>
		public void RequestKill(SchedulerType effectType) {
			// 対応するタイプが存在しないので処理は行わない
			if (effectType >= SchedulerType.Num) {
				return;
			}
			// スケジューラ内部から対象の一覧を探して
			// 同じものを発見したら破棄できる
			SchedulerInfo info = SearchSchedulerInfo(effectType);

			if (info == null) {
				// 指定したスケジューラの情報が存在しない
				return;
			}

			// Instances are identified by name: a stored scheduler named "Goal" matches only a
			// child named exactly "Goal(Clone)", so a renamed instance is never found.
			Transform parent = mParentScheduler.transform;

			// RequestDestroy uses Destroy, which Unity defers to the end of the frame, so
			// childCount and the child indices stay stable while this loop runs.
			for (int i = 0;i < parent.childCount;++i) {

				// 情報ないのスケジューラを探す
				if (parent.GetChild(i).name != (info.mScheduler.name + "(Clone)")) {
					continue;
				}

				SchedulerUI schedulerUI = parent.GetChild(i).GetComponent<SchedulerUI>();

				// スケジューラが存在しないので
				if (schedulerUI == null) {
					// A child with the right name but no SchedulerUI component is skipped rather
					// than destroyed.
					continue;
				}

				// 指定したスケジューラの破棄処理を呼ぶ
				schedulerUI.RequestDestroy();
			}
		}

		/// <summary>
		/// 全てのスケジューラの破棄リクエスト.
		/// </summary>
		public void RequestKillAll() {
			// すべての子供を取得
			Transform parent = mParentScheduler.transform;

			// Unlike RequestKill, no name check is made: every direct child that has a SchedulerUI
			// is destroyed, whatever its type.
			for (int i = 0;i < parent.childCount;++i) {
				// スケジューラのコンポーネントを取得する
				SchedulerUI schedulerUI = parent.GetChild(i).GetComponent<SchedulerUI>();

				// スケジューラが存在しないので
				if (schedulerUI == null) {
					continue;
				}

				// 破棄処理を行う
				schedulerUI.RequestDestroy();
			}
		}

		/// <summary>
		/// Reports true as soon as one child carries the matching clone name; the item phases
		/// inside that scheduler are not checked.
		/// </summary>
		public bool IsDraw(SchedulerType effectType) {
			// 対応するタイプが存在しないので処理は行わない
			if (effectType >= SchedulerType.Num) {
				return false;
			}

			// スケジューラ内部から対象の一覧を探して
			// 同じものを発見したら発動中と判定する
			SchedulerInfo info = SearchSchedulerInfo(effectType);

			if (info == null) {
				// 指定したスケジューラの情報が存在しない
				return false;
			}

			Transform parent = mParentScheduler.transform;

			for (int i = 0;i < parent.childCount;++i) {

				// 情報ないのスケジューラを検索する
				if (parent.GetChild(i).name != (info.mScheduler.name + "(Clone)")) {
					continue;
				}

				return true;
			}
			return false;
		}
	}
}
