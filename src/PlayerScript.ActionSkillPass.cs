/*
 * Aims and triggers a player's action skills: it snaps, checks and randomly picks pass directions,
 * and starts the feint, tackle and defence-boost skills. The direction helpers turn an XZ vector
 * into a compass angle (0° on +z, 90° on +x, wrapped to 0–360). They then compare that angle with
 * windows chosen by skill type, PlayerTm and grid column; the forward windows for PlayerTm 0 sit
 * around 0° and those for other teams sit around 180°. The trigger methods return false on any
 * failed check before setting their own fields, then set phase, voice and fields and call
 * commoninvocationActionSkill.
 */
using DG.Tweening;
using Soccer.Common;
using System;
using UnityEngine;
using UnityEngine.UI;

public partial class PlayerScript : MonoBehaviour
{
	/// <summary>
	/// Snaps a direction into the window allowed by shootAdj and returns it as a unit XZ vector
	/// that keeps the input's y. A shootAdj of 0 returns the input untouched. Values with no case
	/// skip the snapping but still rebuild x and z, so the XZ part comes back unit length.
	/// </summary>
	private Vector3 actionSkillPassAdjust(int shootAdj, Vector3 dirXZNml)
	{
		if (shootAdj == 0)
		{
			return dirXZNml;
		}
		Vector3 result = dirXZNml;
		// Atan2(x, z) measures clockwise from +z. For example, (-0.5, 0, 0.866) gives -30°, and
		// the wrap below turns that into 330°.
		float angle = Mathf.Atan2(dirXZNml.x, dirXZNml.z) * Mathf.Rad2Deg;
		if (angle < 0f)
		{
			angle += 360f;
		}
		angle %= 360f;
		switch (shootAdj)
		{
		case 1:
			// An angle in the 25° band just outside the 345–15 cone is pulled onto the cone edge:
			// 330 becomes 345 and 30 becomes 15. Angles past 40° or before 320° are left as they
			// are. Other teams use the same bands turned by 180°.
			if (PlayerTm == 0)
			{
				if (angle >= 320f && angle <= 345f)
				{
					angle = 345f;
				}
				if (angle <= 40f && angle >= 15f)
				{
					angle = 15f;
				}
			}
			else
			{
				if (angle >= 140f && angle <= 165f)
				{
					angle = 165f;
				}
				if (angle <= 220f && angle >= 195f)
				{
					angle = 195f;
				}
			}
			break;
		case 2:
			if (PlayerTm == 0)
			{
				// Only columns 0 and 4 are adjusted; any other mGridPos.x leaves the angle
				// unchanged. For PlayerTm 0 in column 0, an angle of 60 becomes 75 and 120 becomes
				// 105, narrowing the window to 75–105.
				if (mGridPos.x == 0 && angle >= 50f && angle <= 75f)
				{
					angle = 75f;
				}
				if (mGridPos.x == 0 && angle <= 130f && angle >= 105f)
				{
					angle = 105f;
				}
				if (mGridPos.x == 4 && angle >= 230f && angle <= 255f)
				{
					angle = 255f;
				}
				if (mGridPos.x == 4 && angle <= 310f && angle >= 285f)
				{
					angle = 285f;
				}
			}
			else
			{
				if (mGridPos.x == 4 && angle >= 50f && angle <= 75f)
				{
					angle = 75f;
				}
				if (mGridPos.x == 4 && angle <= 130f && angle >= 105f)
				{
					angle = 105f;
				}
				if (mGridPos.x == 0 && angle >= 230f && angle <= 255f)
				{
					angle = 255f;
				}
				if (mGridPos.x == 0 && angle <= 310f && angle >= 285f)
				{
					angle = 285f;
				}
			}
			break;
		// The bands match case 1 exactly.
		case 3:
			if (PlayerTm == 0)
			{
				if (angle >= 320f && angle <= 345f)
				{
					angle = 345f;
				}
				if (angle <= 40f && angle >= 15f)
				{
					angle = 15f;
				}
			}
			else
			{
				if (angle >= 140f && angle <= 165f)
				{
					angle = 165f;
				}
				if (angle <= 220f && angle >= 195f)
				{
					angle = 195f;
				}
			}
			break;
		case 4:
			if (PlayerTm == 0)
			{
				// These are separate ifs, so the results chain. In column 0 or 1, 350 becomes 30,
				// then 30 passes the next test and stays 30. In column 3 or 4, 10 becomes 330 in
				// the same way.
				if (mGridPos.x == 0 || mGridPos.x == 1)
				{
					if (angle >= 345f)
					{
						angle = 30f;
					}
				}
				if ((mGridPos.x == 0 || mGridPos.x == 1) && angle >= 5f && angle <= 30f)
				{
					angle = 30f;
				}
				if ((mGridPos.x == 0 || mGridPos.x == 1) && angle <= 85f && angle >= 60f)
				{
					angle = 60f;
				}
				if (mGridPos.x == 3 || mGridPos.x == 4)
				{
					if (angle <= 15f)
					{
						angle = 330f;
					}
				}
				if ((mGridPos.x == 3 || mGridPos.x == 4) && angle <= 355f && angle >= 330f)
				{
					angle = 330f;
				}
				if ((mGridPos.x == 3 || mGridPos.x == 4) && angle >= 275f && angle <= 300f)
				{
					angle = 300f;
				}
			}
			else
			{
				if ((mGridPos.x == 0 || mGridPos.x == 1) && angle >= 95f && angle <= 120f)
				{
					angle = 120f;
				}
				if ((mGridPos.x == 0 || mGridPos.x == 1) && angle <= 175f && angle >= 150f)
				{
					angle = 150f;
				}
				if ((mGridPos.x == 3 || mGridPos.x == 4) && angle <= 265f && angle >= 240f)
				{
					angle = 240f;
				}
				if ((mGridPos.x == 3 || mGridPos.x == 4) && angle >= 185f && angle <= 210f)
				{
					angle = 210f;
				}
			}
			break;
		// The bands match case 2 exactly.
		case 5:
			if (PlayerTm == 0)
			{
				if (mGridPos.x == 0 && angle >= 50f && angle <= 75f)
				{
					angle = 75f;
				}
				if (mGridPos.x == 0 && angle <= 130f && angle >= 105f)
				{
					angle = 105f;
				}
				if (mGridPos.x == 4 && angle >= 230f && angle <= 255f)
				{
					angle = 255f;
				}
				if (mGridPos.x == 4 && angle <= 310f && angle >= 285f)
				{
					angle = 285f;
				}
			}
			else
			{
				if (mGridPos.x == 4 && angle >= 50f && angle <= 75f)
				{
					angle = 75f;
				}
				if (mGridPos.x == 4 && angle <= 130f && angle >= 105f)
				{
					angle = 105f;
				}
				if (mGridPos.x == 0 && angle >= 230f && angle <= 255f)
				{
					angle = 255f;
				}
				if (mGridPos.x == 0 && angle <= 310f && angle >= 285f)
				{
					angle = 285f;
				}
			}
			break;
		case 6:
			if (PlayerTm == 0)
			{
				// The windows here are 45–90 for column 0 and 270–315 for column 4; each band of
				// up to 25° outside them is pulled to the nearer edge.
				if (mGridPos.x == 0 && angle >= 20f && angle <= 45f)
				{
					angle = 45f;
				}
				if (mGridPos.x == 0 && angle <= 115f && angle >= 90f)
				{
					angle = 90f;
				}
				if (mGridPos.x == 4 && angle >= 245f && angle <= 270f)
				{
					angle = 270f;
				}
				if (mGridPos.x == 4 && angle <= 340f && angle >= 315f)
				{
					angle = 315f;
				}
			}
			else
			{
				if (mGridPos.x == 0 && angle >= 200f && angle <= 225f)
				{
					angle = 225f;
				}
				if (mGridPos.x == 0 && angle <= 295f && angle >= 270f)
				{
					angle = 270f;
				}
				if (mGridPos.x == 4 && angle >= 65f && angle <= 90f)
				{
					angle = 90f;
				}
				if (mGridPos.x == 4 && angle <= 160f && angle >= 135f)
				{
					angle = 135f;
				}
			}
			break;
		case 7:
			if (PlayerTm == 0)
			{
				// This is an else-if chain, so only the first matching test applies. In columns 0
				// and 1 any angle of 270 or more goes straight to 0. In columns 3 and 4 any angle
				// up to 90 goes to 0, so for example 20 ends at 0, not 330.
				if ((mGridPos.x == 0 || mGridPos.x == 1) && angle >= 270f)
				{
					angle = 0f;
				}
				else if ((mGridPos.x == 0 || mGridPos.x == 1) && angle >= 5f && angle <= 30f)
				{
					angle = 30f;
				}
				else if ((mGridPos.x == 0 || mGridPos.x == 1) && angle <= 85f && angle >= 60f)
				{
					angle = 60f;
				}
				else if ((mGridPos.x == 3 || mGridPos.x == 4) && angle <= 90f)
				{
					angle = 0f;
				}
				else if ((mGridPos.x == 3 || mGridPos.x == 4) && angle <= 355f && angle >= 330f)
				{
					angle = 330f;
				}
				else if ((mGridPos.x == 3 || mGridPos.x == 4) && angle >= 275f && angle <= 300f)
				{
					angle = 300f;
				}
				else if (mGridPos.x == 2 && angle >= 320f && angle <= 345f)
				{
					angle = 345f;
				}
				else if (mGridPos.x == 2 && angle <= 40f && angle >= 15f)
				{
					angle = 15f;
				}
			}
			else if ((mGridPos.x == 0 || mGridPos.x == 1) && angle >= 95f && angle <= 120f)
			{
				angle = 120f;
			}
			else if ((mGridPos.x == 0 || mGridPos.x == 1) && angle <= 175f && angle >= 150f)
			{
				angle = 150f;
			}
			else if ((mGridPos.x == 3 || mGridPos.x == 4) && angle <= 265f && angle >= 240f)
			{
				angle = 240f;
			}
			else if ((mGridPos.x == 3 || mGridPos.x == 4) && angle >= 185f && angle <= 210f)
			{
				angle = 210f;
			}
			else if (mGridPos.x == 2 && angle >= 140f && angle <= 165f)
			{
				angle = 165f;
			}
			else if (mGridPos.x == 2 && angle <= 220f && angle >= 195f)
			{
				angle = 195f;
			}
			break;
		case 8:
			if (PlayerTm == 0)
			{
				// Whole quadrants collapse: 270–360 becomes 345 and 0–90 becomes 15, while 90–270
				// is untouched. An angle of exactly 0 fails the first test and becomes 15.
				if (angle >= 270f && angle <= 360f)
				{
					angle = 345f;
				}
				if (angle <= 90f && angle >= 0f)
				{
					angle = 15f;
				}
			}
			else
			{
				// An angle of exactly 180 matches this test first and becomes 165. The next test
				// then fails for 165, so it does not go on to 195.
				if (angle >= 130f && angle <= 180f)
				{
					angle = 165f;
				}
				if (angle <= 230f && angle >= 180f)
				{
					angle = 195f;
				}
			}
			break;
		}
		// Sin and cos rebuild a unit XZ direction from the snapped angle; the y copied from the
		// input is kept.
		result.x = Mathf.Sin(angle * ((float)Math.PI / 180f));
		result.z = Mathf.Cos(angle * ((float)Math.PI / 180f));
		return result;
	}

	/// <summary>
	/// Reports whether dirXZNml lies in the window for this skill type, team and column. Type 0 and
	/// any type without a case return true.
	/// </summary>
	private bool actionSkillPassDirCheck(int type, Vector3 dirXZNml)
	{
		if (type == 0)
		{
			return true;
		}
		bool result = false;
		// This uses the same compass angle and wrap as actionSkillPassAdjust.
		float angle = Mathf.Atan2(dirXZNml.x, dirXZNml.z) * Mathf.Rad2Deg;
		if (angle < 0f)
		{
			angle += 360f;
		}
		angle %= 360f;
		switch (type)
		{
		case 1:
			if (PlayerTm == 0)
			{
				// The bounds are open, so exactly 320 or 40 is rejected. The window is the one
				// that actionSkillPassAdjust case 1 narrows to 345–15.
				if (angle > 320f || angle < 40f)
				{
					result = true;
				}
			}
			else if (angle > 140f && angle < 220f)
			{
				result = true;
			}
			break;
		case 2:
			if (PlayerTm == 0)
			{
				// Only players in column 0 or 4 can pass this type; other columns always get
				// false.
				if (angle > 50f && angle < 130f && mGridPos.x == 0)
				{
					result = true;
				}
				if (angle > 230f && angle < 310f && mGridPos.x == 4)
				{
					result = true;
				}
			}
			else
			{
				if (angle > 50f && angle < 130f && mGridPos.x == 4)
				{
					result = true;
				}
				if (angle > 230f && angle < 310f && mGridPos.x == 0)
				{
					result = true;
				}
			}
			break;
		case 3:
			if (PlayerTm == 0)
			{
				// Both windows wrap past 0°. Columns 0–1 accept 345 through to 85, and columns 3–4
				// accept 275 through to 15; column 2 is never accepted.
				if ((angle > 345f || angle < 85f) && (mGridPos.x == 0 || mGridPos.x == 1))
				{
					result = true;
				}
				if ((angle > 275f || angle < 15f) && (mGridPos.x == 3 || mGridPos.x == 4))
				{
					result = true;
				}
			}
			else
			{
				if (angle > 185f && angle < 265f && (mGridPos.x == 0 || mGridPos.x == 1))
				{
					result = true;
				}
				if (angle > 95f && angle < 175f && (mGridPos.x == 3 || mGridPos.x == 4))
				{
					result = true;
				}
			}
			break;
		case 4:
			if (PlayerTm == 0)
			{
				if (angle > 20f && angle < 115f && mGridPos.x == 0)
				{
					result = true;
				}
				if (angle > 245f && angle < 340f && mGridPos.x == 4)
				{
					result = true;
				}
			}
			else
			{
				if (angle > 200f && angle < 295f && mGridPos.x == 0)
				{
					result = true;
				}
				if (angle > 65f && angle < 160f && mGridPos.x == 4)
				{
					result = true;
				}
			}
			break;
		case 5:
			if (PlayerTm == 0)
			{
				// This is case 1's cone widened to 305–55 (125–235 for other teams), with no
				// column condition.
				if (angle > 305f || angle < 55f)
				{
					result = true;
				}
			}
			else if (angle > 125f && angle < 235f)
			{
				result = true;
			}
			break;
		case 6:
			if (PlayerTm == 0)
			{
				// This is the union of the case 1 and case 3 windows.
				if (angle > 320f || angle < 40f)
				{
					result = true;
				}
				if ((angle > 345f || angle < 85f) && (mGridPos.x == 0 || mGridPos.x == 1))
				{
					result = true;
				}
				if ((angle > 275f || angle < 15f) && (mGridPos.x == 3 || mGridPos.x == 4))
				{
					result = true;
				}
			}
			else
			{
				if (angle > 140f && angle < 220f)
				{
					result = true;
				}
				if (angle > 185f && angle < 265f && (mGridPos.x == 0 || mGridPos.x == 1))
				{
					result = true;
				}
				if (angle > 95f && angle < 175f && (mGridPos.x == 3 || mGridPos.x == 4))
				{
					result = true;
				}
			}
			break;
		default:
			// Types 7 and above without a case are accepted unconditionally.
			result = true;
			break;
		}
		return result;
	}

	/// <summary>
	/// Picks a random unit direction for a computer-controlled pass of the given type, from a
	/// window set by team and grid column.
	/// </summary>
	private Vector3 actionSkillPassAIDirSet(int type)
	{
		Vector3 result = VECTOR3_ZERO;
		float angle = 0f;
		switch (type)
		{
		case 1:
			if (PlayerTm == 0)
			{
				// Range(-15, 15) plus the wrap gives 345–360 or 0–15, the same cone case 1 of the
				// adjuster snaps to.
				angle = UnityEngine.Random.Range(-15f, 15f);
				if (angle < 0f)
				{
					angle += 360f;
				}
				angle %= 360f;
			}
			else
			{
				angle = UnityEngine.Random.Range(165f, 195f);
			}
			break;
		case 2:
			if (PlayerTm == 0)
			{
				// Any column other than 0 takes the 255–285 side, not only column 4.
				if (mGridPos.x == 0)
				{
					angle = UnityEngine.Random.Range(75f, 105f);
				}
				else
				{
					angle = UnityEngine.Random.Range(255f, 285f);
				}
			}
			else if (mGridPos.x == 0)
			{
				angle = UnityEngine.Random.Range(255f, 285f);
			}
			else
			{
				angle = UnityEngine.Random.Range(75f, 105f);
			}
			break;
		case 3:
			if (PlayerTm == 0)
			{
				angle = UnityEngine.Random.Range(-15f, 15f);
				if (angle < 0f)
				{
					angle += 360f;
				}
				angle %= 360f;
			}
			else
			{
				angle = UnityEngine.Random.Range(165f, 195f);
			}
			break;
		case 4:
			if (PlayerTm == 0)
			{
				if (mGridPos.x == 0)
				{
					angle = UnityEngine.Random.Range(30f, 60f);
				}
				else
				{
					angle = UnityEngine.Random.Range(300f, 330f);
				}
			}
			else if (mGridPos.x == 0)
			{
				angle = UnityEngine.Random.Range(210f, 240f);
			}
			else
			{
				angle = UnityEngine.Random.Range(120f, 150f);
			}
			break;
		case 5:
			if (PlayerTm == 0)
			{
				if (mGridPos.x == 0)
				{
					angle = UnityEngine.Random.Range(75f, 105f);
				}
				else
				{
					angle = UnityEngine.Random.Range(255f, 285f);
				}
			}
			else if (mGridPos.x == 0)
			{
				angle = UnityEngine.Random.Range(255f, 285f);
			}
			else
			{
				angle = UnityEngine.Random.Range(75f, 105f);
			}
			break;
		case 6:
			if (PlayerTm == 0)
			{
				if (mGridPos.x == 0)
				{
					angle = UnityEngine.Random.Range(45f, 90f);
				}
				else
				{
					angle = UnityEngine.Random.Range(270f, 315f);
				}
			}
			else if (mGridPos.x == 0)
			{
				angle = UnityEngine.Random.Range(225f, 270f);
			}
			else
			{
				angle = UnityEngine.Random.Range(90f, 135f);
			}
			break;
		case 7:
			// When CheckPlayerGridArea holds for this mask, the forward cone of case 1 is used;
			// otherwise case 6's side windows are used.
			if (CheckPlayerGridArea(1047552))
			{
				if (PlayerTm == 0)
				{
					angle = UnityEngine.Random.Range(-15f, 15f);
					if (angle < 0f)
					{
						angle += 360f;
					}
					angle %= 360f;
				}
				else
				{
					angle = UnityEngine.Random.Range(165f, 195f);
				}
			}
			else if (PlayerTm == 0)
			{
				if (mGridPos.x == 0)
				{
					angle = UnityEngine.Random.Range(45f, 90f);
				}
				else
				{
					angle = UnityEngine.Random.Range(270f, 315f);
				}
			}
			else if (mGridPos.x == 0)
			{
				angle = UnityEngine.Random.Range(225f, 270f);
			}
			else
			{
				angle = UnityEngine.Random.Range(90f, 135f);
			}
			break;
		case 8:
		{
			// Rows are gridPos.z and columns are gridPos.x (not mGridPos), and each entry holds a
			// min and max angle in degrees. Indices outside 0–4 throw IndexOutOfRangeException.
			int[,,] dirRangeTbl4 = new int[5, 5, 2]
			{
				{
					{
						100,
						145
					},
					{
						120,
						180
					},
					{
						-5,
						5
					},
					{
						-180,
						-120
					},
					{
						-145,
						-100
					}
				},
				{
					{
						45,
						90
					},
					{
						20,
						70
					},
					{
						-20,
						20
					},
					{
						-70,
						-20
					},
					{
						-90,
						-45
					}
				},
				{
					{
						25,
						45
					},
					{
						-10,
						45
					},
					{
						-50,
						50
					},
					{
						-45,
						10
					},
					{
						-45,
						-25
					}
				},
				{
					{
						25,
						45
					},
					{
						-20,
						45
					},
					{
						-50,
						50
					},
					{
						-45,
						20
					},
					{
						-45,
						-25
					}
				},
				{
					{
						25,
						45
					},
					{
						-20,
						45
					},
					{
						-50,
						50
					},
					{
						-45,
						20
					},
					{
						-45,
						-25
					}
				}
			};
			// The float overload picks a value within the table's min and max. For example,
			// gridPos (x 3, z 1) gives -70 to -20; a pick of -50 becomes 310 for PlayerTm 0.
			angle = UnityEngine.Random.Range(dirRangeTbl4[gridPos.z, gridPos.x, 0], (float)dirRangeTbl4[gridPos.z, gridPos.x, 1]);
			// Only PlayerTm 1 is turned by 180°: the -50 pick becomes 130, and -180 to -120
			// becomes 0 to 60.
			if (PlayerTm == 1)
			{
				angle += 180f;
			}
			if (angle < 0f)
			{
				angle += 360f;
			}
			angle %= 360f;
			break;
		}
		default:
		{
			// This branch serves type 0, type 9 and every other type not listed. Its table matches
			// case 8 except row 0, column 2, which is 120 to 240 instead of -5 to 5.
			int[,,] dirRangeTbl3 = new int[5, 5, 2]
			{
				{
					{
						100,
						145
					},
					{
						120,
						180
					},
					{
						120,
						240
					},
					{
						-180,
						-120
					},
					{
						-145,
						-100
					}
				},
				{
					{
						45,
						90
					},
					{
						20,
						70
					},
					{
						-20,
						20
					},
					{
						-70,
						-20
					},
					{
						-90,
						-45
					}
				},
				{
					{
						25,
						45
					},
					{
						-10,
						45
					},
					{
						-50,
						50
					},
					{
						-45,
						10
					},
					{
						-45,
						-25
					}
				},
				{
					{
						25,
						45
					},
					{
						-20,
						45
					},
					{
						-50,
						50
					},
					{
						-45,
						20
					},
					{
						-45,
						-25
					}
				},
				{
					{
						25,
						45
					},
					{
						-20,
						45
					},
					{
						-50,
						50
					},
					{
						-45,
						20
					},
					{
						-45,
						-25
					}
				}
			};
			// For example, a pick of 200 for PlayerTm 1 becomes 380, and the modulo turns it into
			// 20.
			angle = UnityEngine.Random.Range(dirRangeTbl3[gridPos.z, gridPos.x, 0], (float)dirRangeTbl3[gridPos.z, gridPos.x, 1]);
			if (PlayerTm == 1)
			{
				angle += 180f;
			}
			if (angle < 0f)
			{
				angle += 360f;
			}
			angle %= 360f;
			break;
		}
		case 10:
		{
			// Every row is identical, so only gridPos.x changes the result, though gridPos.z must
			// still be 0–4.
			int[,,] dirRangeTbl = new int[5, 5, 2]
			{
				{
					{
						0,
						45
					},
					{
						-5,
						10
					},
					{
						-10,
						10
					},
					{
						-10,
						5
					},
					{
						-45,
						0
					}
				},
				{
					{
						0,
						45
					},
					{
						-5,
						10
					},
					{
						-10,
						10
					},
					{
						-10,
						5
					},
					{
						-45,
						0
					}
				},
				{
					{
						0,
						45
					},
					{
						-5,
						10
					},
					{
						-10,
						10
					},
					{
						-10,
						5
					},
					{
						-45,
						0
					}
				},
				{
					{
						0,
						45
					},
					{
						-5,
						10
					},
					{
						-10,
						10
					},
					{
						-10,
						5
					},
					{
						-45,
						0
					}
				},
				{
					{
						0,
						45
					},
					{
						-5,
						10
					},
					{
						-10,
						10
					},
					{
						-10,
						5
					},
					{
						-45,
						0
					}
				}
			};
			angle = UnityEngine.Random.Range(dirRangeTbl[gridPos.z, gridPos.x, 0], (float)dirRangeTbl[gridPos.z, gridPos.x, 1]);
			if (PlayerTm == 1)
			{
				angle += 180f;
			}
			if (angle < 0f)
			{
				angle += 360f;
			}
			angle %= 360f;
			break;
		}
		}
		// Sin and cos are already unit length, so the normalized result keeps the picked heading.
		result.x = Mathf.Sin(angle * ((float)Math.PI / 180f));
		result.z = Mathf.Cos(angle * ((float)Math.PI / 180f));
		return result.normalized;
	}

	/// <summary>
	/// Starts a feint when the player returned for TargetTm at rank 0 is straight ahead within 15°
	/// and no more than 1.7 units away. It returns false, changing nothing, on a pass-cut skill, a
	/// missing target or a failed angle or distance test.
	/// </summary>
	private bool PerformFeintActionSkillCheck(FeintSkillModelAbstract.Param feintSkill)
	{
		if (feintSkill.IsPassCut != 0)
		{
			return false;
		}
		PlayerScript tBallDistXZRankPlScr = PlMgrScr.GetTBallDistXZRankPlScr(TargetTm, 0);
		if (tBallDistXZRankPlScr == null)
		{
			return false;
		}
		Vector3 toTargetDir = (tBallDistXZRankPlScr._transform.position - _transform.position).normalized;
		float angle = Mathf.Atan2(toTargetDir.x, toTargetDir.z) * Mathf.Rad2Deg;
		if (feintSkill.UsePlayerDirection == 1)
		{
			// The angle is taken relative to the player's facing. With the facing at 90°, a target
			// at 80° gives Repeat(-10) = 350 and passes, while a target at 120° gives 30 and
			// fails.
			angle = Mathf.Repeat(angle - plChrDirAngYD, 360f);
			if (angle < 0f)
			{
				angle += 360f;
			}
			angle %= 360f;
			if (angle <= 345f && angle >= 15f)
			{
				return false;
			}
		}
		else
		{
			if (angle < 0f)
			{
				angle += 360f;
			}
			angle %= 360f;
			// Without player facing, the cone is fixed in world space: 345–15 for PlayerTm 0 and
			// 165–195 for other teams.
			if (PlayerTm == 0)
			{
				if (angle <= 345f && angle >= 15f)
				{
					return false;
				}
			}
			else if (angle <= 165f || angle >= 195f)
			{
				return false;
			}
		}
		// This magnitude is the full 3D distance, so height difference counts toward the 1.7
		// limit.
		float targetDist = (tBallDistXZRankPlScr._transform.position - _transform.position).magnitude;
		if (targetDist > 1.7f)
		{
			return false;
		}
		PlSetPhase(PlMovePhase.PLM_FEINT, 0, 0);
		skillVoiceSet(SKILL_VOICE.vic_dribble0000, false, 0f);
		commoninvocationActionSkill();
		if (PlayerTm == 0)
		{
			// The first argument is true for PlayerTm 0 and false otherwise; the event is the
			// same.
			GameMgrScr.AudienceCtrl_Set(true, AudienceControlScript.TRGEVENT.OUR_DRIBBLE_PULLOUT, base.gameObject);
		}
		else
		{
			GameMgrScr.AudienceCtrl_Set(false, AudienceControlScript.TRGEVENT.OUR_DRIBBLE_PULLOUT, base.gameObject);
		}
		return true;
	}

	/// <summary>
	/// Maps the equipped tackle skill id to a tackle power, a sliding type and possibly the no-foul
	/// flag, then starts the skill. It returns false for ids without a case.
	/// </summary>
	private bool actionSkillChargeCheck()
	{
		if (!ActionSkillInvocationCheck(ACT_SKILL_TYPE.TACKLE, false))
		{
			return false;
		}
		int type = 0;
		// actionSkillNoFoul is only ever set to true here. Ids 75–78 and every typed id except 210
		// leave whatever value it already had. Ids 171 and 234 both give type 2.
		switch (Param.actionSkill)
		{
		case 71:
			actionSkillNoFoul = true;
			actionSkillTacklePower = ACTION_LV1;
			break;
		case 72:
			actionSkillNoFoul = true;
			actionSkillTacklePower = ACTION_LV2;
			break;
		case 73:
			actionSkillNoFoul = true;
			actionSkillTacklePower = ACTION_LV3;
			break;
		case 74:
			actionSkillNoFoul = true;
			actionSkillTacklePower = ACTION_LV4;
			break;
		case 75:
			actionSkillTacklePower = ACTION_LV1;
			break;
		case 76:
			actionSkillTacklePower = ACTION_LV2;
			break;
		case 77:
			actionSkillTacklePower = ACTION_LV3;
			break;
		case 78:
			actionSkillTacklePower = ACTION_LV4;
			break;
		case 170:
			type = 1;
			actionSkillTacklePower = ACTION_LV4;
			break;
		case 171:
			type = 2;
			actionSkillTacklePower = ACTION_LV4;
			break;
		case 177:
			type = 4;
			actionSkillTacklePower = ACTION_LV4;
			break;
		case 197:
			type = 5;
			actionSkillTacklePower = ACTION_LV4;
			break;
		case 202:
			type = 7;
			actionSkillTacklePower = ACTION_LV4;
			break;
		case 210:
			type = 9;
			actionSkillNoFoul = true;
			actionSkillTacklePower = ACTION_LV4;
			break;
		case 234:
			type = 2;
			actionSkillTacklePower = ACTION_LV4;
			break;
		case 230:
			type = 12;
			actionSkillTacklePower = ACTION_LV4;
			break;
		case 232:
			type = 13;
			actionSkillTacklePower = ACTION_LV4;
			break;
		default:
			return false;
		}
		// The lookups index by skill id and by Param.actionSkillLevel, so a level outside
		// SubStaminaByLevel throws.
		overrideAnimationName = GameManagerScript.I.ActionSkills[Param.actionSkill].AnimationAssetName;
		ActionSkillModel.Param param = GameMgrScr.GameMatchModel.actionSkills[Param.actionSkill];
		actionStamina = param.SubStaminaByLevel[Param.actionSkillLevel];
		// Ids 71–78 reach this call with type 0.
		SetPlToSlidingActSklType(type);
		skillVoiceSet(SKILL_VOICE.vic_defense0000, false, 0f);
		commoninvocationActionSkill();
		return true;
	}

	/// <summary>
	/// Applies a defence boost that scales fight, top speed and charge by the same factor taken
	/// from the skill id.
	/// </summary>
	private bool actionSkillChargeCheck2()
	{
		if (!ActionSkillInvocationCheck(ACT_SKILL_TYPE.TACKLE, false))
		{
			return false;
		}
		// While a boost timer is still running, a new boost cannot start, so the multipliers are
		// not overwritten mid-boost.
		if (actionDEFUpTimer > 0f)
		{
			return false;
		}
		switch (Param.actionSkill)
		{
		// All three multipliers rise together, from 1.02 up to 1.2 with the id.
		case 79:
			actionDEFDogFightPower = 1.02f;
			actionDEFSpeedMax = 1.02f;
			actionDEFChargePower = 1.02f;
			break;
		case 80:
			actionDEFDogFightPower = 1.04f;
			actionDEFSpeedMax = 1.04f;
			actionDEFChargePower = 1.04f;
			break;
		case 81:
			actionDEFDogFightPower = 1.06f;
			actionDEFSpeedMax = 1.06f;
			actionDEFChargePower = 1.06f;
			break;
		case 82:
			actionDEFDogFightPower = 1.08f;
			actionDEFSpeedMax = 1.08f;
			actionDEFChargePower = 1.08f;
			break;
		case 83:
			actionDEFDogFightPower = 1.1f;
			actionDEFSpeedMax = 1.1f;
			actionDEFChargePower = 1.1f;
			break;
		case 84:
			actionDEFDogFightPower = 1.14f;
			actionDEFSpeedMax = 1.14f;
			actionDEFChargePower = 1.14f;
			break;
		case 85:
			actionDEFDogFightPower = 1.17f;
			actionDEFSpeedMax = 1.17f;
			actionDEFChargePower = 1.17f;
			break;
		case 86:
			actionDEFDogFightPower = 1.2f;
			actionDEFSpeedMax = 1.2f;
			actionDEFChargePower = 1.2f;
			break;
		default:
			return false;
		}
		// The phase is set before the shared invocation and the effect, as in the other triggers.
		PlSetPhase(PlMovePhase.PLM_DEFUP, 0, 0);
		commoninvocationActionSkill();
		actionDEFUPEffectSet();
		return true;
	}

	/// <summary>
	/// A convenience overload that discards the out value of the two-argument check.
	/// </summary>
	public int actionSkillExCheck(int skillId)
	{
		return actionSkillExCheck(skillId, out var _);
	}
}
