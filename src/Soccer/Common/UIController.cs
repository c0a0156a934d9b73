/*
 * Base class for scenes whose hooks do nothing by default: Open answers true at once, OnPreFadeIn
 * continues at once, and the back button is allowed, so a subclass overrides only the steps it
 * needs.
 */
using System;
using UnityEngine;

namespace Soccer.Common
{
	/// <summary>
	/// シーン(UIグループ)の基底。SceneManagerがプレハブ生成後に Init → Open → OnPreFadeIn → (フェードイン) → OnAfterFadeIn、破棄前に Close を呼ぶ。
	/// </summary>
	public abstract class UIController : MonoBehaviour
	{
		protected virtual void Awake()
		{
		}

		protected virtual void OnDestroy()
		{
		}

		protected virtual void Update()
		{
		}

		// 初期化
		public virtual void Init()
		{
		}

		// 開始（準備ができたら結果を返す）
		public virtual void Open(Action<bool> onComplete)
		{
			// An override reports its own result through onComplete in place of this immediate
			// true.
			Util.Action.Call(onComplete, true);
		}

		// 終了
		public virtual void Close()
		{
		}

		// 戻るボタン（trueで戻ることを許可する）
		public virtual bool OnBackButton()
		{
			return true;
		}

		// フェードイン前の処理（終わったらonCompleteを呼ぶ）
		public virtual void OnPreFadeIn(Action onComplete)
		{
			Util.Action.Call(onComplete);
		}

		// フェードイン後の処理
		public virtual void OnAfterFadeIn()
		{
		}
	}
}
