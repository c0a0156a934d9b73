/*
 * Placeholder tutorial dialog that shows the name of a Progress step. A tap fades the screen out
 * over 0.12 seconds, then runs the action set by SetNext.
 */
using DG.Tweening;
using Soccer.Common;
using Soccer.UI.Dialog;
using Soccer.UI.Tutorial;
using System;
using UnityEngine.UI;
using UnityEngine;

public class UI_OutGameDummyScene : UI_DialogAbstract {
	private Text mText;
	private System.Action mAction;

	public override void Open()
	{
		Singleton<UIManager>.I.UIFade.In();
	}

	public override void Close()
	{
		Destroy(this.gameObject);
	}

	protected override void Awake()
	{
		base.Awake();
		// Needs a child named Text that has a Text component. SetScene writes through it, so Awake
		// must run first.
		this.mText = this.gameObject.transform.FindChild("Text").GetComponent<Text>();
	}

	public void SetScene(Progress prog)
	{
		// Enum.GetName returns null for a value that has no named member.
		this.mText.text = System.Enum.GetName(typeof(Progress), prog);
	}

	public void SetNext(Action act)
	{
		this.mAction = act;
	}

	public void OnTouch()
	{
		Singleton<UIManager>.I.UIFade.Out(mAction, 0.12f, 0.0f);
	}
}
