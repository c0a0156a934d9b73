/*
 * Shows the stat bonuses the town grants to one player position. Create stores the position and
 * bonus info in static fields and creates the dialog. Awake uses the position as an index into
 * both the caption table and the bonus array, and writes each of six stats into its named text as
 * a plus sign followed by the value.
 */
using UnityEngine;
using UnityEngine.UI;
using Soccer.Common;

namespace Soccer
{
	namespace UI
	{
		namespace Dialog
		{
			// ---------------------------------------------------------------------------
			public class UI_TownBonusInfoDialog : UI_TownDialog
			{

				static TownObj.TownEffectPosition mPosition = 0;
				static Town.TownBonusInfo			mBonusInfo;
				
//-------------------------------------------------
				readonly string[] CAPTION =
				{
					"ゴールキーパー",
					"ディフェンダー",
					"ミッドフィールダー",
					"フォワード"
				};
				
//-------------------------------------------------
				public override void Open()
				{

				}

//-------------------------------------------------
				public override void Close()
				{
					base.Close();
				}
				
//-------------------------------------------------
				public override void OnBackButton()
				{
					Close();
				}
				

//-------------------------------------------------
				protected override void Awake()
				{
					base.Awake();
					UI_DialogWindowController uiWindow = gameObject.GetComponent<UI_DialogWindowController>();
					// Example: a position whose int value is 1 shows the second caption and the
					// values of bonus[1].
					uiWindow.CaptionText = CAPTION[(int)mPosition]; 

					Town.TownPositionBonus bonus = mBonusInfo.bonus[(int)mPosition];
					
					// Each stat goes into the first Text under its named child of the window
					// contents; an offence of 12 reads "+12".
					uiWindow.Contents.
					transform.
					GetTargetTransformEq("BonusOff").
					GetComponentInChildren<Text>().
					text = "+" + bonus.offence;
					uiWindow.Contents.
					transform.
					GetTargetTransformEq("BonusDef").
					GetComponentInChildren<Text>().
					text = "+" + bonus.deffence;
					uiWindow.Contents.
					transform.
					GetTargetTransformEq("BonusTec").
					GetComponentInChildren<Text>().
					text = "+" + bonus.technique;
					uiWindow.Contents.
					transform.
					GetTargetTransformEq("BonusSpd").
					GetComponentInChildren<Text>().
					text = "+" + bonus.speed;
					uiWindow.Contents.
					transform.
					GetTargetTransformEq("BonusPow").
					GetComponentInChildren<Text>().
					text = "+" + bonus.power;
					uiWindow.Contents.
					transform.
					GetTargetTransformEq("BonusStm").
					GetComponentInChildren<Text>().
					text = "+" + bonus.stamina;
				}
		
					
//-------------------------------------------------
				public static UI_TownBonusInfoDialog Create(TownObj.TownEffectPosition position,Town.TownBonusInfo bonusInfo)
				{
					mBonusInfo = bonusInfo;
					mPosition = position;
					return Singleton<UIManager>.I.CreateDialog<UI_TownBonusInfoDialog>
												(ResourceInfo.UI.TownDialog.CreateTownBonusInfoDialog());
				}
				
			}
		}
	}
}
