/*
 * Shows the town's top build menu, which opens the build selection dialog for one of five
 * categories with a matching caption, or goes back to the town menu. Create closes any open
 * dialogs, creates the menu and then sets the store marker from IsNewBuildingExistInStore. That
 * check runs only in Create, so the marker reflects the state when the menu was created.
 */
using UnityEngine;
using Soccer.Common;

namespace Soccer
{
	namespace UI
	{
		namespace Dialog
		{
			// ------------------
			public class UI_TownBuildMenuDialog : UI_TownDialog
			{
				[SerializeField] GameObject storeNewGo;

				//----------------
				public override void Open()
				{
				}

				//----------------
				public override void Close()
				{
					base.Close();
				}

				/// <summary>
				/// Shows storeNewGo when the town reports a new building in the store and hides it
				/// otherwise; it needs mTownScr, so it runs after the dialog is created.
				/// </summary>
				private void CheckNewState() {
					this.storeNewGo.SetActive(mTownScr.IsNewBuildingExistInStore());
				}
				
				//-------------------------------------------------------------
				public void OnClickButton(Object button)
				{
                    // Each build button plays se_sys_001, opens the selection dialog with its
                    // BuildType and then overwrites the caption of the returned dialog's window.
                    UI_TownBuildSelectDialog dia = null;
					switch (button.name)
					{
					case "Btn_BuildTownObj"://タウン施設
                            Singleton<SoundUtil>.I.CallSound("se_sys_001");
							dia = UI_TownBuildSelectDialog.Create(UI_TownBuildSelectDialog.BuildType.TOWN_OBJ);
							dia.GetComponent<UI_DialogWindowController>().CaptionText = "タウン施設";    
						break;
					case "Btn_BuildStadium":    
                            Singleton<SoundUtil>.I.CallSound("se_sys_001");
							dia = UI_TownBuildSelectDialog.Create(UI_TownBuildSelectDialog.BuildType.STADIUM);
							dia.GetComponent<UI_DialogWindowController>().CaptionText = "スタジアム";   
						break;
                    case "Btn_BuildPracticeObj":
                            Singleton<SoundUtil>.I.CallSound("se_sys_001");
							dia = UI_TownBuildSelectDialog.Create(UI_TownBuildSelectDialog.BuildType.PRACTICE);
							dia.GetComponent<UI_DialogWindowController>().CaptionText = "選手強化施設";    
                        break;
                    case "Btn_BuildStoreObj":
							dia = UI_TownBuildSelectDialog.Create(UI_TownBuildSelectDialog.BuildType.STORE);
							dia.GetComponent<UI_DialogWindowController>().CaptionText = "倉庫"; 
                            Singleton<SoundUtil>.I.CallSound("se_sys_001");
                        break;
                    case "Btn_BuildDecorationObj":
							dia = UI_TownBuildSelectDialog.Create(UI_TownBuildSelectDialog.BuildType.DECORATION);
							dia.GetComponent<UI_DialogWindowController>().CaptionText = "デコレーション"; 
                            Singleton<SoundUtil>.I.CallSound("se_sys_001");
                            break;
						// Close plays sound effect 104 and goes back through OnBackButton to the
						// town menu.
						case "Btn_Close":			
                            Singleton<SoundUtil>.I.CallSE(104);
                            OnBackButton(); 
						break;
					}
				}

				public override void OnBackButton()
				{
					UI_TownMenuDialog.Create ();
				}
				//-------------------------------------------------------------------------
				public static void Create()
				{
					UI_DialogAbstract di =  Singleton<UIManager>.I.GetCurrentDialog();
					if(di != null)
					{
						Singleton<UIManager>.I.CloseAllDialog();
					}
					
					var menu = Singleton<UIManager>.I.CreateDialog<UI_TownBuildMenuDialog>(ResourceInfo.UI.TownDialog.CreateTownBuildMenuDialog());
					menu.CheckNewState();
				}
			}
		}
	}
}
