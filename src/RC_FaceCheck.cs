/*
 * Drives a face-icon preview screen through a set of selection fields: face number, team, year,
 * body type, rarity and position. Named buttons change one field at a time, and each change is
 * clamped and written to its label at once. Awake clamps every field and then fills the icons.
 * After that, button presses only adjust values, and the icons are redrawn only when btn_load
 * calls LoadAsset. LoadAsset fills ten icon slots with consecutive face numbers, and
 * ChangeFaceIcon reads mTarType and mTarYear from the fields rather than from its parameters.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.IO;
using DG.Tweening;
using Soccer.Common;

// RC_FaceCheck専用コンポーネント.
public class RC_FaceCheck : MonoBehaviour
{
	[SerializeField]
	private GameObject storeGo;
	/// <summary>
	/// Advanced by OnTouchScreen and kept in 0..5.
	/// </summary>
	private int mStep;
	private const int MAX_FACE_INDEX = 10000;
	/// <summary>
	/// Icon slot count, used both to cap the face number and to build the range label.
	/// </summary>
	private int MAX_ICON_SPACE = 10;
	private float mHeadRotY = 180.0f;
	/// <summary>
	/// Indexed by mTarYear, which CheckYearIndex keeps in 0..2.
	/// </summary>
	private string[] mYearFolders = { string.Empty, "16", "17" };
	private int mTarFaceNo = 1;
	private int mTarTeamNo = 1;
	private int mTarYear = 0;
	private int mTarType = 0;
	private int mTarRare = 1;
	private int mTarPos = 1;

	/// <summary>
	/// Maps rarity 1..6 to a frame index; rarity 5 and rarity 6 both use frame 5.
	/// </summary>
	private int [] RARE_TABLE = {0, 1, 2, 3, 4, 5, 5};

	private string[] mRareStr = {
		"", "★", "★★", "★★★", "★★★★", "★★★★★", "レジェンド"
	};

	private string[] mPosStr = {
		"none", "FW", "MF", "DF", "GK"
	};
	
	private static Dictionary<string, int> bsi;
	


	// Use this for initialization
	private void Awake()
	{
		// Each Check call clamps its field and writes its label, so the screen shows valid values
		// before the first load.
		CheckFaceIndex();
		CheckTeamIndex();
		CheckYearIndex();
		CheckTypeIndex();
		CheckRareIndex();
		CheckPosIndex();
		LoadAsset(mTarFaceNo, mTarTeamNo, mTarRare, mTarPos);
	}

	// Update is called once per frame
	private void Update()
	{
	}

	/// <summary>
	/// Dispatches on the clicked object's name; unmatched names change nothing. Every step button
	/// re-clamps its field, so btn_m100 at face 40 gives -60, which is clamped to 0.
	/// </summary>
	public void OnButtonClick(Object btn)
	{
		switch (btn.name)
		{
			case "btn_p1":
				{
					mTarFaceNo += 1;
					CheckFaceIndex();
				}
				break;
			case "btn_m1":
				{
					mTarFaceNo -= 1;
					CheckFaceIndex();
				}
				break;
			case "btn_p10":
				{
					mTarFaceNo += 10;
					CheckFaceIndex();
				}
				break;
			case "btn_m10":
				{
					mTarFaceNo -= 10;
					CheckFaceIndex();
				}
				break;
			case "btn_p100":
				{
					mTarFaceNo += 100;
					CheckFaceIndex();
				}
				break;
			case "btn_m100":
				{
					mTarFaceNo -= 100;
					CheckFaceIndex();
				}
				break;
			case "btn_load":
				{
					LoadAsset(mTarFaceNo, mTarTeamNo, mTarRare, mTarPos);
				}
				break;
			case "btn_uni_p1":
				{
					mTarTeamNo += 1;
					CheckTeamIndex();
				}
				break;
			case "btn_uni_m1":
				{
					mTarTeamNo -= 1;
					CheckTeamIndex();
				}
				break;
			case "btn_uni_p10":
				{
					mTarTeamNo += 10;
					CheckTeamIndex();
				}
				break;
			case "btn_uni_m10":
				{
					mTarTeamNo -= 10;
					CheckTeamIndex();
				}
				break;
			case "btn_uni_p100":
				{
					mTarTeamNo += 100;
					CheckTeamIndex();
				}
				break;
			case "btn_uni_m100":
				{
					mTarTeamNo -= 100;
					CheckTeamIndex();
				}
				break;
			case "btn_uni_year_p1":
				{
					mTarYear += 1;
					CheckYearIndex();
				}
				break;
			case "btn_uni_year_m1":
				{
					mTarYear -= 1;
					CheckYearIndex();
				}
				break;
			case "btn_uni_type_p1":
				{
					mTarType += 1;
					CheckTypeIndex();
				}
				break;
			case "btn_uni_type_m1":
				{
					mTarType -= 1;
					CheckTypeIndex();
				}
				break;
			case "btn_rare_p1":
				{
					mTarRare += 1;
					CheckRareIndex();
				}
				break;
			case "btn_rare_m1":
				{
					mTarRare -= 1;
					CheckRareIndex();
				}
				break;
			case "btn_pos_p1":
				{
					mTarPos += 1;
					CheckPosIndex();
				}
				break;
			case "btn_pos_m1":
				{
					mTarPos -= 1;
					CheckPosIndex();
				}
				break;
		}
	}

	private void ChangeFaceIcon(int storeNo, int faceNo, int teamNo, int rare, int pos)
	{
		// Slots are looked up as icon1..icon10; a missing slot is skipped without error.
		Transform storeTr = transform.FindChild("Canvas/icon_list/icon" + storeNo);

		if (storeTr != null)
		{
			var posPath = AssetBundleManager.PlayerSprite.Position(pos);
			storeTr.FindChild("pos").GetComponent<Image>().SetAssetBundleSprite(posPath);
			// The path labels are shared by all slots, so each of the ten calls rewrites them with
			// the same values.
			ChangeText("text_pos_path", Path.GetFileName(posPath));

			var starPath = AssetBundleManager.PlayerSprite.Frame(RARE_TABLE[rare]);
			storeTr.FindChild("star").GetComponent<Image>().SetAssetBundleSprite(starPath);
			ChangeText("text_rare_path", Path.GetFileName(starPath));

			// Only rarity 6 sets the extra flag passed to the body path; rare 6 gives frame
			// RARE_TABLE[6] = 5 and gk_add 1.
			var gk_add = (rare == 6 ? 1 : 0);
			// Type 0 picks the field-player body and type 1 the goalkeeper body.
			if (mTarType == 0)
			{
				var bodyPath = AssetBundleManager.PlayerSprite.BodyPl(teamNo, rare, gk_add, mYearFolders[mTarYear]);
				storeTr.FindChild("kubi").GetComponent<Image>().SetAssetBundleSprite(bodyPath);
				ChangeText("text_uni_path", Path.GetFileName(bodyPath));
			}
			else
			{
				var bodyPath = AssetBundleManager.PlayerSprite.BodyGk(teamNo, rare, gk_add, mYearFolders[mTarYear]);
				storeTr.FindChild("kubi").GetComponent<Image>().SetAssetBundleSprite(bodyPath);
				ChangeText("text_uni_path", Path.GetFileName(bodyPath));
			}

			var facePath = AssetBundleManager.PlayerSprite.Face(faceNo);
			storeTr.FindChild("face").GetComponent<Image>().SetAssetBundleSprite(facePath);
			// Shows the face number as text on the icon.
			storeTr.FindChild("Text").GetComponent<Text>().text = faceNo + string.Empty;
		}
	}

	public void OnTouchScreen()
	{
		// Cycles 0..5, wrapping back to 0 after 5.
		mStep++;
		mStep %= 6;
	}

	private void CheckFaceIndex()
	{
		// Clamps to 0..9990 so the ten-icon window stays under MAX_FACE_INDEX; 9995 becomes 9990,
		// and the label reads 9990～10000.
		if (mTarFaceNo <= 0)
		{
			mTarFaceNo = 0;
		}
		else if (MAX_FACE_INDEX - MAX_ICON_SPACE < mTarFaceNo)
		{
			mTarFaceNo = MAX_FACE_INDEX - MAX_ICON_SPACE;
		}

		ChangeText("TextNo", string.Empty + mTarFaceNo + "～" + (mTarFaceNo + MAX_ICON_SPACE));
	}

	private void CheckYearIndex()
	{
		if (mTarYear < 0)
		{
			mTarYear = 0;
		}
		else if (mYearFolders.Length <= mTarYear)
		{
			mTarYear = mYearFolders.Length - 1;
		}
		// Labels the index as a year, so index 1 shows 2016 and selects folder "16".
		ChangeText("text_uni_year", string.Empty + (mTarYear + 2015));
	}

	private void CheckTypeIndex()
	{
		if (mTarType < 0)
		{
			mTarType = 0;
		}
		else if (1 < mTarType)
		{
			mTarType = 1;
		}
		ChangeText("text_uni_type", mTarType == 0 ? "FP" : "GK");
	}

	private void CheckRareIndex()
	{
		// Rarity stays in 1..6, the indices used from mRareStr and RARE_TABLE.
		if (mTarRare <= 0)
		{
			mTarRare = 1;
		}
		else if (6 < mTarRare)
		{
			mTarRare = 6;
		}
		ChangeText("text_rare", mRareStr[mTarRare]);
	}

	private void CheckPosIndex()
	{
		// Position stays in 1..4, skipping the "none" entry at index 0.
		if (mTarPos <= 0)
		{
			mTarPos = 1;
		}
		else if (4 < mTarPos)
		{
			mTarPos = 4;
		}
		ChangeText("text_pos", mPosStr[mTarPos]);
	}
	
	/// <summary>
	/// Team number stays in 1..10000.
	/// </summary>
	private void CheckTeamIndex()
	{
		if (mTarTeamNo <= 0)
		{
			mTarTeamNo = 1;
		}
		else if (10000 < mTarTeamNo)
		{
			mTarTeamNo = 10000;
		}
		ChangeText("text_team_no", string.Empty + mTarTeamNo);
	}
	
	public void LoadAsset(int modelNo, int teamNo, int rare, int pos)
	{
		// Slot n shows face modelNo + n - 1; modelNo 20 fills slots 1..10 with faces 20..29.
		ChangeFaceIcon(1, modelNo, teamNo, rare, pos);
		ChangeFaceIcon(2, modelNo + 1, teamNo, rare, pos);
		ChangeFaceIcon(3, modelNo + 2, teamNo, rare, pos);
		ChangeFaceIcon(4, modelNo + 3, teamNo, rare, pos);
		ChangeFaceIcon(5, modelNo + 4, teamNo, rare, pos);
		ChangeFaceIcon(6, modelNo + 5, teamNo, rare, pos);
		ChangeFaceIcon(7, modelNo + 6, teamNo, rare, pos);
		ChangeFaceIcon(8, modelNo + 7, teamNo, rare, pos);
		ChangeFaceIcon(9, modelNo + 8, teamNo, rare, pos);
		ChangeFaceIcon(10, modelNo + 9, teamNo, rare, pos);
	}
	
	private void ChangeText(string tarTextName, string text)
	{
		// Does nothing when no matching transform is found.
		Transform targetTr = transform.GetTargetTransformEq(tarTextName);
		if (targetTr != null)
		{
			Text t = targetTr.GetComponent<Text>();
			t.text = text;
		}
	}
}
