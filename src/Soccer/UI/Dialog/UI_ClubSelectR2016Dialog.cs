/*
 * A subclass of UI_ClubSelectDialog whose Awake, Open and Close only call the base versions, so it
 * behaves like its parent.
 */
using Soccer.Common;
using Soccer.UIScene;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace Soccer.UI.Dialog
{
	public class UI_ClubSelectR2016Dialog : UI_ClubSelectDialog
	{
		public UI_ClubSelectR2016Dialog()
		{
		}

		protected override void Awake()
		{
			base.Awake();
		}

		public override void Open()
		{
			base.Open();
		}

		public override void Close()
		{
			base.Close();
		}
	}
}
