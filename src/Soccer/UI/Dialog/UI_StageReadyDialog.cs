/*
 * A ready screen whose start and back buttons both just close it, and closing destroys the whole
 * GameObject.
 */
using UnityEngine;
using Soccer.UIScene;
using DG.Tweening;
using Soccer.Common;
using UnityEngine.UI;

namespace Soccer.UI.Dialog
{
	public class UI_StageReadyDialog : UI_DialogAbstract
	{

		public override void Open ()
		{
			
		}
		
		public override void Close()
		{
			
			Destroy(gameObject);
		}
		
		
		#region CallBack
		
		public void OnStartButton()
		{
			
			Close();
		} 

		
		public void OnBackButton()
		{
			Close();
		}
		
		#endregion
	}
	
}
